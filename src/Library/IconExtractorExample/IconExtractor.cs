using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace IconExtractorExample
{
	public class IconExtractor
	{
		/// <summary>
		/// Field order and fixed string sizes follow the shell's SHFILEINFO layout. Marshal.SizeOf
		/// of this struct is passed to the call as its size.
		/// </summary>
		private struct ShFileInfo
		{
			public IntPtr hIcon;
			public IntPtr iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
		static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes,
		ref ShFileInfo psfi, uint cbfileInfo, uint uFlags);

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "DestroyIcon")]
		static extern bool DestroyIcon(IntPtr hIcon);

		static uint SHGFI_ICON = 0x000000100;     // get icon
		static uint SHGFI_LARGEICON = 0x000000000; // get large icon
		/// <summary>
		/// SHGFI_LARGEICON is zero, so the large-icon request is just SHGFI_ICON.
		/// </summary>
		static uint SHGFI_SMALLICON = 0x000000001; // get small icon


		/// <summary>
		/// Returns the icon that the shell associates with the given file
		/// </summary>
		/// <param name="File">File object must point to an existing one</param>
		/// <param name="Size">Size choose between IconSize.Small (default) and IconSize.Large</param>
		/// <returns>if no exceptions returns a valid icon associated with the file</returns>

		public static Icon Extract(String File, IconSize Size)
		{
			ShFileInfo shinfo = new ShFileInfo();

			if (Size == IconSize.Large)
			{
				IntPtr r = SHGetFileInfo(File, 0, ref shinfo,
				(uint)Marshal.SizeOf(shinfo), SHGFI_ICON | SHGFI_LARGEICON);
			}
			else
			{
				IntPtr r = SHGetFileInfo(File, 0, ref shinfo,
				(uint)Marshal.SizeOf(shinfo), SHGFI_ICON | SHGFI_SMALLICON);
			}

			// Copies the native icon handle that the shell wrote into hIcon, then frees it.
			Icon icon = (Icon)
			System.Drawing.Icon.FromHandle(shinfo.hIcon).Clone();
			DestroyIcon(shinfo.hIcon);

			return icon;


		}

		/// <summary>
		/// Uses the small icon by default.
		/// </summary>
		public static Icon Extract(String File)
		{

			return Extract(File, IconSize.Small);

		}



	}
}
