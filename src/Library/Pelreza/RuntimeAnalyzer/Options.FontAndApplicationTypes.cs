/*
 * Reads the presentation font and namespace display style from stored settings, and applies the
 * chosen application type to the Options form. Setting ApplicationTypes calls
 * ApplyApplicationTypes, which writes a capture bit mask and native memory defaults into settings.
 * On the first call, before mainTabs exists, it builds the form's components. On later calls it
 * swaps tabs and refreshes dependent controls. HandleFormLoad resets the tabs, reapplies the
 * current type, then strips tabs for features that are unavailable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Analysis;
using Pelreza.RuntimeAnalyzer.Controls.InstrumentationFilter;
using Pelreza.RuntimeAnalyzer.Forms;
using Pelreza.RuntimeAnalyzer.Properties;

namespace Pelreza.RuntimeAnalyzer
{
	public partial class Options : Form	{
		/// <summary>
		/// Falls back to DefaultFontText when the stored text parses to null or anything throws;
		/// the result is still null if the default text cannot be parsed either.
		/// </summary>
		public Font PresentationFont {
			get {
				try {
					return ParseFont(PresentationFontName) ?? ParseFont(DefaultFontText);
				} catch {
					return ParseFont(DefaultFontText);
				}
			}
		}

		/// <summary>
		/// Reads text shaped like Font.ToString output, for example "[Font: Name=Arial, Size=9,
		/// Units=3, GdiCharSet=0, GdiVerticalFont=False]". Keys it does not recognise are ignored
		/// and missing keys keep the defaults below. Any parse error returns null instead of
		/// throwing.
		/// </summary>
		private static Font ParseFont (string text) {
			try {
				// The example above becomes "Name=Arial", " Size=9" and so on; each piece is
				// trimmed and split on '=' in the loop.
				string[] fs = text.Replace ("[Font: ", "").TrimEnd (']').Split (',');
				string name = "";
				float emSize = 10f;
				float units = 3;
				byte charSet = 0;
				bool vertical = false;

				foreach (string s in fs) {
					string[] pair = s.Trim ().Split ('=');
					switch (pair[0].ToLower ()) {
						case "name":
							name = pair[1];
							break;
						case "size":
							emSize = Single.Parse (pair[1]);
							break;
						case "units":
							units = Int32.Parse (pair[1]);
							break;
						case "gdicharset":
							charSet = Byte.Parse (pair[1]);
							break;
						case "gdiverticalfont":
							vertical = Boolean.Parse (pair[1]);
							break;
					}
				}

				// The style is always Regular, because style is never read from the text; the
				// default units value 3 is GraphicsUnit.Point.
				return new Font (name, emSize, FontStyle.Regular, (GraphicsUnit)(int)units, charSet, vertical);
			} catch {
				return null;
			}
		}

		public NamespaceDisplayStyles NamespaceDisplay {
			get {
				try {
					// A missing or non-numeric setting lands in the catch and yields Full.
					return (NamespaceDisplayStyles)	Convert.ToInt32 (settings["PresentationNamespaceDisplay"]);
				} catch  {
				}
				return NamespaceDisplayStyles.Full;
			}
		}

		private void RefreshViews () {
			SwitchToExceptionsMode (null, null);
			SwitchToSystemMode (null, null);
			SwitchToMemoryMode (null, null);
			SwitchToPerformanceMode (null, null);
		}

		public ApplicationTypes ApplicationTypes { get { return applicationType; } set { ApplyApplicationTypes (value, true); } }

		/// <summary>
		/// With changed false, only the mask and default settings are written and applicationType
		/// is stored; tabs are left alone.
		/// </summary>
		private void ApplyApplicationTypes (ApplicationTypes value, bool changed = false) {
			int cs = (((int)value & (int)ApplicationTypes.System) > 0 && HasSystemEvents) ? 1 : 0;

			int nm = (((int)value & (int)ApplicationTypes.Memory) > 0 ? 1 : 0) & (HasMemory ? 1 : 0);
			int pm = (((int)value & (int)ApplicationTypes.Performance) > 0 ? 1 : 0) & (HasPerformance ? 1 : 0);

			int np = (((int)value & (int)ApplicationTypes.NativePerformance) > 0 && HasPerformance) ? 1 : 0;
			int ex = (((int)value & (int)ApplicationTypes.Exceptions) > 0) ? 1 : 0;
			
			// Bits: 1 system, 2 memory, 4 performance, 8 native performance, 16 exceptions. Only
			// the exceptions bit ignores capability. For example, Memory|Performance with
			// HasPerformance false gives nm=1, pm=0, so the mask is 2.
			int PTR = cs | (nm << 1) | (pm << 2) | (np << 3) | (ex << 4);
			settings["CaptureMask"] = PTR.ToString ();

			// Defaults are added only when a key is missing, so values the user already stored
			// survive.
			if (nm > 0) {
				if (!settings.ContainsKey ("GetNativeMemoryAPIs")) settings["GetNativeMemoryAPIs"] = "False";
				if (!settings.ContainsKey ("GetNativeMemoryTriggerStacks")) settings["GetNativeMemoryTriggerStacks"] = "False";
				if (!settings.ContainsKey ("GetNativeMemoryTriggerStacksLowerLimit")) settings["GetNativeMemoryTriggerStacksLowerLimit"] = "512";
			}

			if (!changed) {
				applicationType = value;
				return;
			}

			// Skips the work when the type is unchanged and tabs beyond the general tab already
			// exist.
			if (value == applicationType && (mainTabs == null || mainTabs.TabPages.Count > 1)) return;

			if (mainTabs == null) {
				InitializeComponent ();
				excludeEntriesControl.SearchImage = includeEntriesControl.SearchImage = ImageResources.Search;
				excludeEntriesControl.DeleteImage = includeEntriesControl.DeleteImage = ImageResources.DeleteIcon1;
				applicationType = value;
				return;
			}

			// Each single type inserts its tab at index 1, right after the general tab.
			// Performance|System and unlisted combinations leave the tabs unchanged.
			switch (value) {
				case ApplicationTypes.Performance:
					if (mainTabs.TabPages.Contains (memoryTab)) mainTabs.TabPages.Remove (memoryTab);
					if (mainTabs.TabPages.Contains (outputTab)) mainTabs.TabPages.Remove (outputTab);
					if (!mainTabs.TabPages.Contains (performanceTab)) mainTabs.TabPages.Insert (1, performanceTab);
					break;
				case ApplicationTypes.Memory:
					if (mainTabs.TabPages.Contains (performanceTab)) mainTabs.TabPages.Remove (performanceTab);
					if (mainTabs.TabPages.Contains (outputTab)) mainTabs.TabPages.Remove (outputTab);
					if (!mainTabs.TabPages.Contains (memoryTab)) mainTabs.TabPages.Insert (1, memoryTab);
					break;
				case ApplicationTypes.System:
					if (mainTabs.TabPages.Contains (performanceTab)) mainTabs.TabPages.Remove (performanceTab);
					if (mainTabs.TabPages.Contains (memoryTab)) mainTabs.TabPages.Remove (memoryTab);
					if (!mainTabs.TabPages.Contains (outputTab)) mainTabs.TabPages.Insert (1, outputTab);
					break;
				case ApplicationTypes.Exceptions:
					if (mainTabs.TabPages.Contains (performanceTab)) mainTabs.TabPages.Remove (performanceTab);
					if (mainTabs.TabPages.Contains (memoryTab)) mainTabs.TabPages.Remove (memoryTab);
					if (mainTabs.TabPages.Contains (outputTab)) mainTabs.TabPages.Remove (outputTab);
					break;
				case ApplicationTypes.Performance | ApplicationTypes.System:
					break;
			}
			// applicationType is updated before the handlers below run.
			AdjustPanels ();
			applicationType = value;

			AdjustCaptureOptions ();
			OnExclusiveCheckChanged (null, null);
			OnTabToggleChanged (null, null);
			SwitchToExceptionsMode (null, null);
			OnMutualSecondChanged (null, null);
			OnMutualFirstChanged (null, null);
			adjustLinkLabel ();
		}

		private void HandleFormLoad (object sender, EventArgs e) {
			// With only the general tab left, Count is 1, so the early return in
			// ApplyApplicationTypes cannot fire and the tabs are rebuilt.
			mainTabs.TabPages.Clear ();
			mainTabs.TabPages.Add (generalTab);
			ApplyApplicationTypes (applicationType, true);

			// This runs after ApplyApplicationTypes because its switch may have inserted a tab for
			// a feature that is unavailable.
			if (!HasPerformance) {
				if (mainTabs.TabPages.Contains (performanceTab)) mainTabs.TabPages.Remove (performanceTab);
				performanceInstrumentationRadioButton.Enabled = false;
				docsLink.Visible = false;
			}

			if (!HasMemory) {
				if (mainTabs.TabPages.Contains (memoryTab)) mainTabs.TabPages.Remove (memoryTab);
				memoryRadio.Enabled = false;
				memoryLink.Visible = false; ;
			}
			
			if (!HasSystemEvents) {
				if (mainTabs.TabPages.Contains (outputTab)) mainTabs.TabPages.Remove (outputTab);
				systemEventsRadioButton.Enabled = false;
				supportLink.Visible = false; ;
			}

			mainTabs.Controls.Add (displayTab);
			mainTabs.Controls.Add (legacyTab);
		}
	}
}
