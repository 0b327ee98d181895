/*
 * Holds one recorded window operation: which operation ran, when and on which thread, its stack
 * site, and the window's class, name, text, styles, position, size, parent, menu, module, handle
 * and result. Every member except OperationName is a stored field behind a plain getter and
 * setter, so the object carries only what the filling code puts in it. OperationName turns the
 * numeric Operation code into a display name.
 */
using System;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis {
	internal sealed class WindowEvent {
		private uint version;
		private uint operation;
		private long relativeTime;

		private uint threadId;
		private long duration;
		private SiteInfo stackSite;
		private string className;
		private string windowName;
		private uint style;
		private uint styleEx;
		private int locationX;
		private int locationY;
		private int sizeX;
		private long sizeY;
		private uint parent;
		private uint menu;
		private long module;
		private uint lpParam;
		private uint handle;
		private string windowText;
		private uint insertAfter;
		private uint flags;
		private bool boolResult;
		private DateTime absoluteTime;

		public WindowEvent ()
		{
		}

		public uint Version {
			get {
				return version;
			}
			set {
				version = value;
			}
		}

		public uint Operation {
			get {
				return operation;
			}
			set {
				operation = value;
			}
		}

		public long RelativeTime {
			get {
				return relativeTime;
			}
			set {
				relativeTime = value;
			}
		}

		public uint ThreadId {
			get {
				return threadId;
			}
			set {
				threadId = value;
			}
		}

		/// <summary>
		/// Unlike the computed durations on the GC and lock events, this value is stored directly
		/// and is never derived from RelativeTime.
		/// </summary>
		public long Duration {
			get {
				return duration;
			}
			set {
				duration = value;
			}
		}

		public SiteInfo StackSite {
			get {
				return stackSite;
			}
			set {
				stackSite = value;
			}
		}

		/// <summary>
		/// The property is named ClasseName while its backing field is className; callers must use
		/// ClasseName.
		/// </summary>
		public string ClasseName {
			get {
				return className;
			}
			set {
				className = value;
			}
		}

		public string WindowName {
			get {
				return windowName;
			}
			set {
				windowName = value;
			}
		}

		public uint Style {
			get {
				return style;
			}
			set {
				style = value;
			}
		}

		public uint StyleEx {
			get {
				return styleEx;
			}
			set {
				styleEx = value;
			}
		}

		public int LocationX {
			get {
				return locationX;
			}
			set {
				locationX = value;
			}
		}

		public int LocationY {
			get {
				return locationY;
			}
			set {
				locationY = value;
			}
		}

		public int SizeX {
			get {
				return sizeX;
			}
			set {
				sizeX = value;
			}
		}

		public long SizeY {
			get {
				return sizeY;
			}
			set {
				sizeY = value;
			}
		}

		public uint Parent {
			get {
				return parent;
			}
			set {
				parent = value;
			}
		}

		public uint Menu {
			get {
				return menu;
			}
			set {
				menu = value;
			}
		}

		public long Module {
			get {
				return module;
			}
			set {
				module = value;
			}
		}

		public uint LpParam {
			get {
				return lpParam;
			}
			set {
				lpParam = value;
			}
		}

		public uint Handle {
			get {
				return handle;
			}
			set {
				handle = value;
			}
		}

		public string WindowText {
			get {
				return windowText;
			}
			set {
				windowText = value;
			}
		}

		/// <summary>
		/// Only the seven listed codes have names; every other code, including 0, returns "N/A" in
		/// upper case, unlike the "n/a" used for lock operations.
		/// </summary>
		public string OperationName {
			get {
				switch (Operation) {
				case 16u:
					return "CreateWindow";
				case 32u:
					return "ShowWindow";
				case 48u:
					return "CloseWindow";
				case 49u:
					return "DestroyWindow";
				case 64u:
					return "MoveWindow";
				case 65u:
					return "SetWindowPos";
				case 80u:
					return "SetWindowText";
				default:
					return "N/A";
				}
			}
		}

		public uint InsertAfter {
			get {
				return insertAfter;
			}
			set {
				insertAfter = value;
			}
		}

		public uint Flags {
			get {
				return flags;
			}
			set {
				flags = value;
			}
		}

		/// <summary>
		/// Stored as set; no member here reads it or ties it to a particular Operation code.
		/// </summary>
		public bool BoolResult {
			get {
				return boolResult;
			}
			set {
				boolResult = value;
			}
		}

		/// <summary>
		/// Only the AbsoluteTime setter is internal; all other setters in this class are public.
		/// </summary>
		public DateTime AbsoluteTime {
			get {
				return absoluteTime;
			}
			internal set {
				absoluteTime = value;
			}
		}
	}
}
