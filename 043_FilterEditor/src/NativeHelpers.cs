/*
 * Routes a raw window message to the managed Control that owns a handle, splits a pointer-sized
 * value into 16-bit halves, copies a structure into unmanaged memory, and defines
 * sequential-layout types for passing rectangles and records to native code. The class cannot be
 * instantiated, and its members share no state.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FilterEditor
{
	internal sealed class NativeHelpers
	{
		/// <summary>
		/// Pack=4 and the 32-byte inline IconData array give the record a fixed marshaled size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=4)]
		public struct NotifyData
		{
			public IntPtr Handle;
			public int Kind;
			public NativeRect Bounds;
			public int Priority;
			public int Serial;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
			public byte[] IconData;
		}

		public const int MessageCodeAlpha = 4874;

		public const int SmallFlag = 32;

		public const int MaskFlag = 48;

		public const int PadValue = 29;

		public const int ExtendedCode = 276;

		public const int MessageCodeBeta = 4877;

		public const int ShortValue = 15;

		public const int LargeFlag = 4194304;

		public const int MegaFlag = 1048576;

		/// <summary>
		/// These groups let a single ContentAlignment be tested against a whole column or row with
		/// a bitwise AND.
		/// </summary>
		public static readonly ContentAlignment RightColumnAlignment = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;

		public static readonly ContentAlignment LeftColumnAlignment = ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft;

		public static readonly ContentAlignment TopRowAlignment = ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;

		public static readonly ContentAlignment BottomRowAlignment = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;

		public static readonly ContentAlignment MiddleRowAlignment = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;

		public static readonly ContentAlignment CenterColumnAlignment = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;

		private NativeHelpers()
		{
		}

		/// <summary>
		/// Returns zero when no Control wraps the handle. Otherwise it looks up a non-public
		/// instance method by a name read from StringPool at runtime, invokes it with a Message
		/// built from the arguments, and returns that Message's Result. If the method takes the
		/// Message by ref, Invoke copies the updated struct back into args, which is why Result is
		/// read from args[0].
		/// </summary>
		public static IntPtr DispatchWindowMessage(IntPtr handle, int msg, IntPtr wParam, IntPtr lParam)
		{
			Control value = Control.FromHandle(handle);
			IntPtr zero;
			if (value == null)
			{
				zero = IntPtr.Zero;
			}
			else
			{
				var message = default(Message);
				message.HWnd = handle;
				message.LParam = lParam;
				message.WParam = wParam;
				message.Msg = msg;
				object[] args = new object[1];
				args[0] = message;
				value.GetType().GetMethod(StringPool.ReadString(73), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod).Invoke(value, args);
				zero = ((Message)args[0]).Result;
			}
			return zero;
		}

		public static int LowWord(IntPtr value)
		{
			// Keeps bits 0 to 15; for example, 0x00050003 gives 3.
			return value.ToInt32() & 65535;
		}

		/// <summary>
		/// When bit 31 is set, the arithmetic shift keeps the sign, so 0xFFFE0003 gives -2.
		/// Otherwise the value is masked, so 0x00050003 gives 5.
		/// </summary>
		public static int HighWord(IntPtr value)
		{
			int result;
			if ((uint)(value.ToInt32() & int.MinValue) == 2147483648u)
			{
				result = value.ToInt32() >> 16;
			}
			else
			{
				result = (value.ToInt32() >> 16 & 65535);
			}
			return result;
		}

		/// <summary>
		/// The caller owns the returned block and must release it with Marshal.FreeCoTaskMem. The
		/// fDeleteOld argument is false because the memory is freshly allocated.
		/// </summary>
		public static IntPtr AllocateStructure(object structure)
		{
			IntPtr intPtr = IntPtr.Zero;
			intPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(structure));
			Marshal.StructureToPtr(structure, intPtr, false);
			return intPtr;
		}

		public struct PointInfo
		{
			public Point Location;

			public AccessFlags Flags;

			public PointInfo(Point location)
			{
				Location = location;
				Flags = NativeHelpers.AccessFlags.ReadWrite;
			}
		}

		public struct NativeRect
		{
			public int Left;

			public int Top;

			public int Right;

			public int Bottom;

			public NativeRect(int left, int top, int right, int bottom)
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
			}

			public NativeRect(Rectangle rectangle)
			{
				Left = rectangle.Left;
				Top = rectangle.Top;
				Right = rectangle.Right;
				Bottom = rectangle.Bottom;
			}

			/// <summary>
			/// For example, (10, 20, 30, 40) gives Right 40 and Bottom 60.
			/// </summary>
			public static NativeRect FromLTWH(int left, int top, int width, int height)
			{
				return new NativeRect(left, top, left + width, top + height);
			}

			/// <summary>
			/// The pointer must address four consecutive ints in Left, Top, Right, Bottom order.
			/// </summary>
			public static NativeRect FromPointer(IntPtr pointer)
			{
				return (NativeRect)Marshal.PtrToStructure(pointer, typeof(NativeRect));
			}

			public Size Size
			{
				get
				{
					// Width or height is negative when Right is less than Left or Bottom is less
					// than Top.
					return new Size(Right - Left, Bottom - Top);
				}
			}
		}

		[Flags]
		public enum AccessFlags
		{

			Read = 1,

			Write = 2,

			Execute = 4,

			ReadWrite = Read | Write
		}
	}
}
