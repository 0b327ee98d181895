using System;
using System.IO;
using System.Text;
using Charting;

namespace ChartDirector
{
	public partial class DrawArea
	{
		/// <summary>
		/// Returns the first four digest bytes in the high 32 bits and a result code in the low 32
		/// bits. Text is read line by line, with tabs, spaces, CR, LF and '-' removed from each
		/// line.
		/// </summary>
		private static long ReadLicenseCode(string data)
		{
			MathUtil.Crc32 sigCRC = new MathUtil.Crc32();
			// userProvided is fed both before the lines and after the last fragment. Changing
			// either position or the order changes every digest.
			sigCRC.update(userProvided);

			byte[] fragment = null;
			int fragmentLen = 0;
			while ((data != null) && (data.Length != 0))
			{
				int i = data.IndexOf('\n');
				byte[] rawData;
				if (-1 == i)
				{
					rawData = MathUtil.toUTF8(data);
					data = null;
				}
				else
				{
					rawData = MathUtil.toUTF8(data.Substring(0, i));
					data = data.Substring(i + 1);
				}

				// remove tabs, spaces, new lines and '-'
				int j = 0;
				for (int k = 0; k < rawData.Length; ++k)
				{
					byte ch = rawData[k];
					switch (ch)
					{
						case 9: continue;
						case 32: continue;
						case 10: continue;
						case 13: continue;
						case 45: continue;
					}

					rawData[j++] = ch;
				}

				if (j > 0)
				{
					// special commands @name=value or $name=value are added to the specialMap
					if (('@' == rawData[0]) || ('$' == rawData[0]))
					{
						string s = MathUtil.toCString(rawData, 0, j);
						int ii = s.IndexOf('=');
						if (-1 != ii)
							specialMap[s.Substring(0, ii)] = s.Substring(ii + 1);
					}

					// A line starting with '@' is kept out of the digest. Each other line is held
					// back and only folded into the CRC when a later one arrives. So the last such
					// line is the one whose final 8 characters are checked as the signature.
					if ('@' != rawData[0])
					{
						if (null != fragment)
							sigCRC.update(fragment, 0, fragmentLen);

						fragment = rawData;
						fragmentLen = j;
					}
				}
			}

			if (fragmentLen < 8)
				// incomplete fragment, not signed
				return (0x78000001L);

			int sigFragmentLen = fragmentLen - 8;
			sigCRC.update(fragment, 0, sigFragmentLen);
			sigCRC.update(userProvided);
			byte[] digested = sigCRC.value();

			// Each digest byte must equal two hex characters from the tail. For example, "1A"
			// gives (1 << 4) | 10 = 26.
			for (int i = 0; i < 4; i++)
				if ((digested[i] & 0xff) != ((hexChar2Num((char)fragment[sigFragmentLen + i * 2]) << 4) |
					hexChar2Num((char)fragment[sigFragmentLen + i * 2 + 1])))
					// Signature error
					return (0x78000001L);

			if (fragmentLen < 20)
				// incomplete fragment
				return (0x78000004L);
			long rData = ((digested[0] & 0xff) << 24) | ((digested[1] & 0xff) << ChannelShift) |
				((digested[2] & 0xff) << 8) | (digested[3] & 0xff);

			// A fragment of exactly 20 characters goes to checkShortCert; a longer one goes to
			// checkCert.
			if (fragmentLen == 20)
				return (rData << 32) | ((long)(checkShortCert(fragment, fragmentLen)) & 0xffffffffL);
			else
				return (rData << 32) | ((long)(checkCert(fragment, fragmentLen)) & 0xffffffffL);
		}

		/// <summary>
		/// Returns 0 and sets isLicenseOK once the fragments cover the current major version. A
		/// code with any of the top 16 bits set is an error. Otherwise it returns ValidLicenseBase
		/// plus the length accumulated so far.
		/// </summary>
		private static int CheckLicenseText(string data)
		{
			// the current major version
			int majorVer = (Chart.getVersion() >> 24) & 0xff;

			bool newPreventLeftOver = true;
			int allFragsAccumulatedLen = 0;
			bool preventLeftOver = false, hiddenFeaturesPolicy = false;
			int[] signedChk = new int[4];
			int signedChkLen = 0;

			while (!MathUtil.isEmpty(data))
			{
				int breakPos = -1;
				if (data.Length >= 44)
				{
					// The search starts at index 1 so that a marker at the very start does not
					// split off an empty fragment. Text shorter than 44 characters is never split.
					breakPos = data.IndexOf(StringTable.GetMessage(17779), 1);
					int besPos2 = data.IndexOf(StringTable.GetMessage(17788), 1);
					if ((-1 == breakPos) || ((-1 != besPos2) && (besPos2 < breakPos)))
						breakPos = besPos2;
				}

				string frag;
				if (-1 != breakPos)
				{
					// split at break
					frag = data.Substring(0, breakPos);
					data = data.Substring(breakPos);
				}
				else
				{
					// just eat it all
					frag = data;
					data = "";
				}

				long res = ReadLicenseCode(frag);
				int fragData = (int)(res >> 32);
				int fragResCode = (int)(res & 0xffffffffL);

				if (0 != (fragResCode & 0xffff0000))
					return fragResCode;

				allFragsAccumulatedLen += (fragResCode & 0xff);
				bool thisPreventLeftOver = (0 != (fragResCode & GradientMidpoint));
				bool thisHiddenFeaturesPolicy = (0 != (fragResCode & DefaultBufferSize));
				// The first fragment fixes both policy flags and the version checks. Later
				// fragments are only tested for duplicates and for compatible flags.
				if (newPreventLeftOver)
				{
					newPreventLeftOver = false;
					preventLeftOver = thisPreventLeftOver;
					hiddenFeaturesPolicy = thisHiddenFeaturesPolicy;

					if (0 != (fragResCode & OldVersionFlag))
						return ErrorFlagMask;

					if ((0 != (fragResCode & NewerVersionFlag)) && (allFragsAccumulatedLen + 1 < majorVer))
						return NewerVersionError;
				}
				else
				{
					for (int i = 0; i < signedChkLen; ++i)
					{
						if (fragData == signedChk[i])
							// frag duplicated
							return DuplicateFragmentError;
					}

					// This keeps only the signatures of the last four later fragments, overwriting
					// them in rotation.
					signedChkLen = signedChkLen % signedChk.Length;
					signedChk[signedChkLen++] = fragData;

					// Bits 3 and 2 hold the first fragment's flags and bits 1 and 0 hold this
					// fragment's. For example, the first with both flags and this one with neither
					// gives 12. GetErrorMessage splits it with (n & 12) >> 2 and n & 3.
					int flagsCombination = (hiddenFeaturesPolicy ? 8 : 0) + (preventLeftOver ? 4 : 0) +
						(thisHiddenFeaturesPolicy ? 2 : 0) + (thisPreventLeftOver ? 1 : 0);
					if (hiddenFeaturesPolicy)
					{
						if (preventLeftOver)
						{
							if (!thisHiddenFeaturesPolicy || !thisPreventLeftOver)
								return ErrorFlagLimit + flagsCombination;
						}
						else if (!thisHiddenFeaturesPolicy)
						{
							return ErrorFlagLimit + flagsCombination;
						}
					}
					else if (preventLeftOver && !thisPreventLeftOver && !thisHiddenFeaturesPolicy)
					{
						return ErrorFlagLimit + flagsCombination;
					}
				}

				if (allFragsAccumulatedLen + 1 >= majorVer)
				{
					isLicenseOK = true;
					return 0;
				}
			}

			if (allFragsAccumulatedLen == 0)
				// empty data certificate
				return EmptyLicenseError;

			return ValidLicenseBase + allFragsAccumulatedLen;
		}

		private static bool CheckLicenseExpiry(StringBuilder output)
		{
			lock (typeof(DrawArea))
			{
				if (isLicenseOK)
				{
					return true;
				}

				if (checkNecessaryDrawableObjects())
				{
					return isLicenseOK;
				}

				// A silent check, with no output, is skipped for 10 seconds after the last load.
				// Math.Abs also covers a clock set backwards.
				if ((null == output) && (Math.Abs(DateTime.Now.Subtract(lastLicenseCheckTime).TotalSeconds) < 10))
					// It just checked very recently.
					return false;

				if (null == output)
				{
					output = new StringBuilder();
				}

				if (LoadLicenseFiles(null, output))
				{
					AppendLicenseLog(output.ToString());
				}

				return isLicenseOK;
			}
		}

		internal static bool CheckTrialStatus()
		{
			return CheckLicenseExpiry(null);
		}

		internal static string GetSetting(string property)
		{
			// This check runs first because it can load the licence files that fill specialMap.
			bool ignoredResult = CheckTrialStatus();

			lock (typeof(DrawArea))
			{
				if (null == property)
					return null;

				return (string)specialMap[property];
			}
		}

		private static bool LoadLicenseFiles(string extraLicense, StringBuilder output)
		{
			lock (typeof(DrawArea))
			{
				lastLicenseCheckTime = DateTime.Now;

				// An empty argument reuses the previous path list, or the default list on first
				// use. A non-empty argument replaces the stored list.
				if ((null == extraLicense) || (0 == extraLicense.Length))
					if ((null == previousExtraLicense) || (previousExtraLicense.Length == 0))
						previousExtraLicense = extraLicense = StringTable.GetMessage(17681);
					else
						extraLicense = previousExtraLicense;
				else
					previousExtraLicense = extraLicense;

				MathUtil.PathTokenizer lic = new MathUtil.PathTokenizer(extraLicense);
				string frag;
				while ((frag = lic.next(';')) != null)
				{
					try
					{
						if (!File.Exists(frag))
						{
							if (null != output)
							{
								if (output.Length > 0) output.Append('\n');
								output.Append(StringTable.GetMessage(17797) + frag + StringTable.GetMessage(17848));
							}

							continue;
						}

						Stream s = new FileStream(frag, FileMode.Open, FileAccess.Read);
						// A single Read of at most NewerVersionFlag bytes is made. Anything beyond
						// what it returns is not checked.
						byte[] b = new byte[NewerVersionFlag];
						int read = s.Read(b, 0, b.Length);
						s.Close();

						int n = 0;
						if (read > 0)
							n = CheckLicenseText(MathUtil.toCString(b, 0, read));

						if (null != output)
						{
							if (output.Length > 0) output.Append('\n');

							if (read <= 0)
							{
								output.Append(StringTable.GetMessage(17883) + frag + StringTable.GetMessage(17910));
							}
							else
							{
								output.Append(StringTable.GetMessage(17883) + frag + StringTable.GetMessage(13567) +
									GetErrorMessage(n));
							}
						}

						// The first file that validates ends the search, so later paths are not
						// opened.
						if (0 == n)
						{
							return true;
						}
					}
					catch (Exception e)
					{
						if (null != output)
						{
							if (output.Length > 0) output.Append('\n');
							output.Append(StringTable.GetMessage(17797) + frag + StringTable.GetMessage(17674) +
								MathUtil.getCString(e));
						}
					}
				}

				return false;
			}
		}

		internal static bool ValidateLicenseString(string extraLicense, StringBuilder output)
		{
			if (null != extraLicense)
			{
				// With this prefix, the first 8 characters are dropped and the raw numeric code is
				// appended instead of a message. The result is always false.
				if (extraLicense.StartsWith(StringTable.GetMessage(17929)))
				{
					if (null != output)
						output.Append(CheckLicenseText(extraLicense.Substring(8)));
					return false;
				}
			}

			lock (typeof(DrawArea))
			{
				int n = CheckLicenseText(extraLicense);
				if (null != output)
					output.Append(GetErrorMessage(n));
				return (0 == n);
			}
		}

		internal static string GetErrorMessage(int n)
		{
			if (0 == (n & 0xffff0000))
				return StringTable.GetMessage(17946);

			int major, minor;
			// Masking with -256 clears the low byte, which carries the accumulated length. The
			// message shows length + 1 against the current major version.
			if ((n & -256) == ValidLicenseBase)
			{
				major = n & 0xff;
				minor = (Chart.getVersion() >> 24) & 0xff;
				return string.Concat(StringTable.GetMessage(18015), major + 1, StringTable.GetMessage(18205), minor,
					StringTable.GetMessage(18284));
			}

			if ((n & -256) == ErrorFlagLimit)
			{
				major = (n & 12) >> 2;
				minor = n & 3;
				string[] strings = {StringTable.GetMessage(18319), StringTable.GetMessage(18434),
					StringTable.GetMessage(18533), StringTable.GetMessage(18654)};
				return StringTable.GetMessage(18759) + strings[major] + StringTable.GetMessage(18870) +
					strings[minor] + StringTable.GetMessage(18933);
			}

			switch (n)
			{
				case 0x78000001: return StringTable.GetMessage(18938);
				case 0x78000002: return StringTable.GetMessage(18995) + Environment.OSVersion.ToString();
				case 0x78000004: return StringTable.GetMessage(19139);
				case 0x78000006: return StringTable.GetMessage(19208);
				case 0x78000007: return StringTable.GetMessage(19267);
				case 0x78000009: return StringTable.GetMessage(19399);
				case 0x7800000A: return StringTable.GetMessage(19659);
				default: return StringTable.GetMessage(19793) + n + StringTable.GetMessage(19902);
			}
		}

		internal static string BuildErrorReport()
		{
			lock (typeof(DrawArea))
			{
				StringBuilder sb = new StringBuilder();
				bool an = CheckLicenseExpiry(sb);
				string m = licenseErrorMsg;
				ValueFormatter formatter = new ValueFormatter();

				if (!an && (sb.Length > 0))
				{
					m = string.Concat(new string[] {m, StringTable.GetMessage(19905),
						formatter.format(StringTable.GetMessage(19956), Chart.CTime(DateTime.Now)),
						StringTable.GetMessage(19995), sb.ToString(), StringTable.GetMessage(4994)});
				}

				return m;
			}
		}

		internal static void AppendLicenseLog(string info)
		{
			lock (typeof(DrawArea))
			{
				if (null == info || (0 == info.Length))
					return;

				// Once the log would pass 2016 characters, new entries are dropped whole rather
				// than truncated.
				if ((licenseErrorMsg.Length + info.Length) > 2016)
					// already full, don't write anything.
					return;

				ValueFormatter formatter = new ValueFormatter();
				licenseErrorMsg = string.Concat(new string[] {licenseErrorMsg,
					formatter.format(StringTable.GetMessage(19956), Chart.CTime(DateTime.Now)),
					StringTable.GetMessage(19995), info, StringTable.GetMessage(4994)});
			}
		}

		public virtual void enableVectorOutput()
		{
		}

		private bool HasSetting()
		{
			return Renderer.unrecoverableErrorOccurred();
		}

		/// <summary>
		/// The canvas is created on first use and reused afterwards.
		/// </summary>
		internal virtual Canvas GetRenderer()
		{
			if (instanceDrawObj == null)
			{
				instanceDrawObj = new Canvas(Renderer, null);
			}

			return instanceDrawObj;
		}

		internal Canvas InitRenderer()
		{
			Canvas rslt = GetRenderer();
			// The settings are reapplied on every call because the canvas is cached. attachCanvas
			// returns the layer id that is kept for the next call.
			instanceDrawObj.SetAnimation(animated, textQuality);
			instanceDrawObj.SetInterlaced(interlaced);
			instanceDrawObj.SetTransparentIndex(transparentIndex);
			instanceDrawObj.SetBackgroundIndex(backgroundIndex);
			instanceDrawObj.SetRepeatCount(repeatCount);
			dynamicLayerId = Renderer.attachCanvas(instanceDrawObj, dynamicLayerId);
			return instanceDrawObj;
		}

		/// <summary>
		/// change the size of the drawing area and the background color.
		/// </summary>
		/// <param name="newWidth">the new width of the drawing area.</param>
		/// <param name="newHeight">the new height of the drawing area.</param>
		/// <param name="bgColor">the new background color of the drawing area. </param>
		public virtual void setSize(int newWidth, int newHeight, int bgColor)
		{
			// Clamping to 1 keeps the clip rectangle's right and bottom at 0 or more.
			if (newWidth <= 0)
			{
				newWidth = 1;
			}

			if (newHeight <= 0)
			{
				newHeight = 1;
			}

			Renderer.setSize(newWidth, newHeight, bgColor);
			SetClampedSize(newWidth, newHeight, bgColor);
		}

		/// <summary>
		/// change the size of the drawing area.
		/// </summary>
		/// <param name="newWidth">the new width of the drawing area.</param>
		/// <param name="newHeight">the new height of the drawing area.</param>
		public virtual void setSize(int newWidth, int newHeight)
		{
			setSize(newWidth, newHeight, 0xffffff);
		}

		private void SetClampedSize(int newWidth, int newHeight, int bgColor)
		{
			if (newWidth <= 0)
			{
				newWidth = 1;
			}

			if (newHeight <= 0)
			{
				newHeight = 1;
			}

			SetBackingSize(newWidth, newHeight);
		}

		private void SetBackingSize(int newWidth, int newHeight)
		{
			// Width and Height must be set before setClipRect, because it clamps against them. For
			// example, 200x100 gives a clip of (0, 0, 199, 99).
			Width = newWidth;
			Height = newHeight;
			setClipRect(0, 0, newWidth - 1, newHeight - 1);
		}

		public virtual void resize(int newWidth, int newHeight, int f, double blur)
		{
			newWidth = Math.Max(1, newWidth);
			newHeight = Math.Max(1, newHeight);
			Renderer.resize(newWidth, newHeight);
			SetBackingSize(newWidth, newHeight);
		}

		/// <summary>
		/// resize the drawing area to the given size.
		/// </summary>
		/// <param name="newWidth">the new width of the drawing area.</param>
		/// <param name="newHeight">the new height of the drawing area.</param>
		public virtual void resize(int newWidth, int newHeight, int f)
		{
			resize(newWidth, newHeight, f, 1.0);
		}

		/// <summary>
		/// resize the drawing area to the given size.
		/// </summary>
		/// <param name="newWidth">the new width of the drawing area.</param>
		/// <param name="newHeight">the new height of the drawing area.</param>
		public virtual void resize(int newWidth, int newHeight)
		{
			resize(newWidth, newHeight, 1, 1.0);
		}

		/// <summary>
		/// get the width of the drawing area
		/// </summary>
		/// <returns>width of the drawing area.</returns>
		public virtual int getWidth()
		{
			return Width;
		}

		/// <summary>
		/// get the height of the drawing area
		/// </summary>
		/// <returns>height of the drawing area.</returns>
		public virtual int getHeight()
		{
			return Height;
		}

		/// <summary>
		/// Sets the clipping rectangle, limited to the bounds of the drawing area.
		/// </summary>
		public virtual void setClipRect(int left, int top, int right, int bottom)
		{
			clipLeft2 = Math.Max(0, left);
			clipTop2 = Math.Max(0, top);
			clipRight = Math.Min(Width - 1, right);
			clipBottom2 = Math.Min(Height - 1, bottom);
			Renderer.setClipRect(clipLeft2, clipTop2, clipRight, clipBottom2);
		}

		internal int[] GetClipRect()
		{
			return new int[] {clipLeft2, clipTop2, clipRight, clipBottom2};
		}

		/// <summary>
		/// set the background color.
		/// </summary>
		/// <param name="c">the background color of the drawing area.</param>
		public virtual void setBgColor(int c)
		{
			Renderer.setBgColor(c);
		}

		public virtual void move(double xOffset, double yOffset, int bgColor, int ft, double blur)
		{
			Renderer.@transform(1.0, 0.0, xOffset,
				0.0, 1.0, yOffset,
				bgColor, ft, blur);
		}

		/// <summary>
		/// move the drawing area horizontally and vertically.
		/// </summary>
		/// <param name="xOffset">the horizontal offset to shift the drawing area.</param>
		/// <param name="yOffset">the vertical offset to shift the drawing area.</param>
		/// <param name="bgColor">the color to fill the area newly exposed by the shift.</param>
		public virtual void move(double xOffset, double yOffset, int bgColor, int ft)
		{
			move(xOffset, yOffset, bgColor, ft, 1.0);
		}

		/// <summary>
		/// move the drawing area horizontally and vertically.
		/// </summary>
		/// <param name="xOffset">the horizontal offset to shift the drawing area.</param>
		/// <param name="yOffset">the vertical offset to shift the drawing area.</param>
		/// <param name="bgColor">the color to fill the area newly exposed by the shift.</param>
		public virtual void move(double xOffset, double yOffset, int bgColor)
		{
			move(xOffset, yOffset, bgColor, 1, 1.0);
		}

		/// <summary>
		/// move the drawing area horizontally and vertically.
		/// </summary>
		/// <param name="xOffset">the horizontal offset to shift the drawing area.</param>
		/// <param name="yOffset">the vertical offset to shift the drawing area.</param>
		public virtual void move(double xOffset, double yOffset)
		{
			move(xOffset, yOffset, 0xffffff, 1, 1.0);
		}

		public virtual void rotate(double angle, int bgColor, double cx, double cy, int ft, double blur)
		{
			// A value of -1 means the centre. A width of 200 gives cx = 99.5.
			if (cx == -1)
			{
				cx = (Width - 1) / 2.0;
			}

			if (cy == -1)
			{
				cy = (Height - 1) / 2.0;
			}

			double cos = MathUtil.cos(angle);
			double sin = MathUtil.sin(angle);
			double a = cos;
			double b = sin;
			// c and f2 are chosen so that (cx, cy) maps onto itself, making this a rotation about
			// that point.
			double c = cx - cx * cos - cy * sin;
			double d = - sin;
			double e = cos;
			double f2 = cy - cy * cos + cx * sin;
			Renderer.@transform(a, b, c, d, e, f2, bgColor, ft, blur);
		}
	}
}
