/*
 * Fetches a Windows shell icon for a file, a folder or a bare extension through SHGetFileInfo. It
 * copies the icon into a managed Icon and then destroys the native handle the shell handed out.
 * The one-argument overload forwards SwitchState.Off, so callers get the small icon unless they
 * ask for the large one. When the path is not on disk, the use-file-attributes flag is added so
 * the shell can answer from the name alone.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace TraceViewer
{
	public class FileIconLoader
	{
		#region Unmanaged Code

		/// <summary>
		/// Sequential layout mirrors the native SHFILEINFO structure, so the fixed string sizes of
		/// 260 and 80 characters have to match it for the marshaller to copy the shell's output
		/// correctly.
		/// </summary>
		[StructLayout( LayoutKind.Sequential )]
		private struct ShellFileInfo
		{
			public IntPtr IconHandle;
			public IntPtr IconIndex;
			public uint Attributes;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string DisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string TypeName;
		}

		private const uint IconFlag = 0x100;
		private const uint LargeIconFlag = 0x000000000;
		private const uint SmallIconFlag = 0x000000001;
		/// <summary>
		/// Lets the shell work from the name alone, so a bare extension still yields an icon.
		/// </summary>
		private const uint UseFileAttributesFlag = 0x000000010;

		[DllImport("user32.dll", EntryPoint = "DestroyIcon")]
		private extern static bool DestroyIcon( IntPtr iconHandle );

		[DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
		private extern static IntPtr ShGetFileInfo(string path,
			uint fileAttributes, ref FileIconLoader.ShellFileInfo fileInfo,
			uint fileInfoSize, uint flags );

		#endregion

		/// <summary>
		/// 返回图标，path为路径名或扩展名
		/// </summary>
		public static Icon GetFileIcon( string path,
			SwitchState largeIcon )
		{
			//存储有关文件的信息的结构。
			FileIconLoader.ShellFileInfo fileInfo;
			fileInfo = new FileIconLoader.ShellFileInfo();

			IntPtr result;
			// An existing file or directory is queried as it is; anything else, such as ".log",
			// gets UseFileAttributesFlag added.
			uint nameFlag = ( System.IO.File.Exists( path ) || System.IO.Directory.Exists( path ) )
				? 0 : FileIconLoader.UseFileAttributesFlag;
			// Both branches pass LargeIconFlag, which is zero, as the file-attributes argument;
			// the icon size is chosen only by adding SmallIconFlag in the else branch.
			if ( largeIcon == SwitchState.On )
			{
				//获取文件图标.
				result = FileIconLoader.ShGetFileInfo(
					path,
					FileIconLoader.LargeIconFlag,
					ref fileInfo,
					( uint ) Marshal.SizeOf( fileInfo ),
					FileIconLoader.IconFlag | nameFlag
					);
			}
			else
			{
				//获取文件图标.
				result = FileIconLoader.ShGetFileInfo(
					path,
					FileIconLoader.LargeIconFlag,
					ref fileInfo,
					( uint ) Marshal.SizeOf( fileInfo ),
					FileIconLoader.IconFlag | FileIconLoader.SmallIconFlag | nameFlag
					);
			}

			// Clone gives the returned Icon its own copy, so the shell's handle can be released on
			// the next line without affecting the result.
			Icon icon = ( Icon ) System.Drawing.Icon.FromHandle( fileInfo.IconHandle ).Clone();
			// DestroyIcon frees the handle SHGetFileInfo allocated; it has to run after the clone,
			// because an Icon made by FromHandle does not own that handle.
			FileIconLoader.DestroyIcon( fileInfo.IconHandle );
			return icon;
		}

		/// <summary>
		/// 返回图标，path为路径、扩展名
		/// </summary>
		public static Icon GetFileIcon( string path )
		{
			return GetFileIcon( path,
				SwitchState.Off );
		}
	}
}
