/*
 * Collects drawing output as an ordered list of text parts for one writer and tracks the writer's
 * current width and height. Most methods that emit output call FlushPendingText first, so a
 * section opened by AppendMatrix is closed before other output follows. WriteLine also flushes the
 * current path before it appends a line. A writer built with a parent forwards AddObject up to the
 * root, so nested writers share one block list and one numbering. Other writers are drawn into
 * this one by reference, and the number for each source writer is cached by its objectId.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace Charting {
	internal partial class PathWriter {
		private const bool EnableDebug = false;
		private const bool EnableCompression = true;
		private const int SentinelLow = -65552;
		private const int SentinelHigh = -65537;
		/// <summary>
		/// Unique per instance, taken from AllocateId; other writers use it as the key into their
		/// objectNumbers cache.
		/// </summary>
		private long objectId;
		private CommandInterpreter fontMetrics;
		private PathWriter parent;
		private List<string> Parts = new System.Collections.Generic.List<string>();
		private bool hasParent;
		private int Width;
		private int Height;
		/// <summary>
		/// True while a section opened by AppendMatrix is still open; FlushPendingText writes the
		/// closing line and clears it.
		/// </summary>
		private bool HasOutline;
		private double lastX;
		private double lastY;
		private int StrokeWidth;
		private int lastColor;
		private int dashPhase;
		private bool hasForeground;
		private bool colorsEqual;
		internal EdgeRenderer CurrentTextState = new EdgeRenderer();
		private List<ContentBlock> blocks = new System.Collections.Generic.List<ContentBlock>();
		private List<int> intPool = new System.Collections.Generic.List<int>();
		private List<int> kidIds = new System.Collections.Generic.List<int>();
		private List<int> binaryPool = new System.Collections.Generic.List<int>();
		private Dictionary<int, string> glyphNames = new System.Collections.Generic.Dictionary<int, string>();
		private Dictionary<long, int> objectOffsets = new System.Collections.Generic.Dictionary<long, int>();
		/// <summary>
		/// Maps a source writer's objectId to the number obtained for it, so each source is
		/// numbered once per target writer.
		/// </summary>
		private Dictionary<long, int> objectNumbers = new System.Collections.Generic.Dictionary<long, int>();
		private Dictionary<string, CmapFormat> fileCache = new System.Collections.Generic.Dictionary<string, CmapFormat>();
		private Dictionary<int, int> codeMap = new System.Collections.Generic.Dictionary<int, int>();
		private List<SavedState> nodes = new System.Collections.Generic.List<SavedState>();
		private static int[] Cp1252Codes = new int[] {
			0x20AC, 0x2022, 0x201A, 0x0192, 0x201E, 0x2026, 0x2020, 0x2021, 0x02C6, 0x2030, 0x0160, 0x2039, 0x0152, 0x2022, 0x017D, 0x2022,
			0x2022, 0x2018, 0x2019, 0x201C, 0x201D, 0x2022, 0x2013, 0x2014, 0x02DC, 0x2122, 0x0161, 0x203A, 0x0153, 0x2022, 0x017E, 0x0178
		};
		/// <summary>
		/// Shared by all instances; it is only read and incremented inside the lock in AllocateId.
		/// </summary>
		private static long nextObjectId = 0;
		private List<double> Points = new System.Collections.Generic.List<System.Double>();
		internal PathWriter(CommandInterpreter interpreter, PathWriter parentWriter) {
			this.objectId = AllocateId();
			this.fontMetrics = interpreter;
			this.parent = parentWriter;
			this.hasParent = false;
			this.Width = 1;
			this.Height = 1;
			this.HasOutline = false;
			// The two null entries mean the first real block added by AddObject gets index 2.
			this.blocks.Add(null);
			this.blocks.Add(null);
			this.lastX = 1.7e+308;
			this.lastY = 1.7e+308;
			this.dashPhase = 0x00000000;
			this.hasForeground = false;
			this.colorsEqual = false;
		}
		internal static long AllocateId() {
			// The lock makes the read and increment one step, so two writers created on different
			// threads cannot get the same id.
			lock (typeof(PathWriter)) {
				return PathWriter.nextObjectId++;
			}
		}
		/// <summary>
		/// Only sets hasParent; it writes nothing.
		/// </summary>
		internal void Close() {
			this.hasParent = true;
		}
		/// <summary>
		/// Walks the parent chain to the root writer, so the returned index always points into the
		/// root's blocks list.
		/// </summary>
		private int AddObject(string name, byte[] data) {
			if (this.parent != null) {
				return this.parent.AddObject(name, data);
			}
			this.blocks.Add(new ContentBlock(name, data));
			return (this.blocks.Count - 1);
		}
		private int AddTextObject(string name, string text) {
			string key = name;
			byte[] bytes;
			// When MathUtil.IsNullOrEmpty reports the text as empty, the block is stored with null
			// data rather than a zero-length array.
			if (!MathUtil.IsNullOrEmpty(text)) {
				bytes = System.Text.Encoding.UTF8.GetBytes(text);
			}
			else { bytes = null; }
			return this.AddObject(key, bytes);
		}
		private int AddStringObject(string name) {
			return this.AddObject(name, null);
		}
		private void WriteLine(string line) {
			// The pending path is flushed first, so its output comes before the new line.
			this.FlushPath();
			this.Parts.Add(line);
		}
		private void ResetContents() {
			// Flushing first clears HasOutline; the closing line this writes is removed by the
			// Clear that follows.
			this.FlushPendingText();
			this.Parts.Clear();
		}
		internal void WriteColoredLine(int width, int height, int color) {
			this.FlushPendingText();
			this.Width = width;
			this.Height = height;
			// For any colour except -16777216, a filled edge over the whole area is inserted at
			// index 0, ahead of all existing parts.
			if (color != -16777216) {
				TextBuilder builder = new TextBuilder();
				this.TraceEdge(builder, 0.0, 0.0, this.GetWidth(), this.GetHeight(), 0, 0, 0, 0);
				this.Parts.Insert(0x00000000, this.Render(builder.ToString(), -16777216, color));
			}
		}
		internal void WriteCell(int color) {
			this.ResetContents();
			this.WriteColoredLine(this.Width, this.Height, color);
		}
		internal void WriteImageData(byte[] data, int format, int width, int height) {
			this.ResetContents();
			this.Width = width;
			this.Height = height;
			int stride;
			// If there are fewer pixels than one row, or stride is not positive, the method
			// returns with the parts cleared and the size taken from the arguments. Otherwise the
			// height is derived from the pixels: stride 4 with 10 pixels gives Width 4 and Height
			// 2, and the spare 2 pixels are left out.
			int[] pixels = this.fontMetrics.DecodePixels(data, format, out stride);
			if (MathUtil.GetLength(pixels) < stride || stride <= 0x00000000) {
				return;
			}
			this.Width = stride;
			this.Height = pixels.Length / this.Width;
			this.WriteGrid(pixels, stride, 0x00000000, 0x00000000);
		}
		internal void AppendMatrix(int left, int top, int right, int bottom) {
			this.FlushPendingText();
			// Right and bottom arrive inclusive and are made exclusive here. On a 10x10 writer,
			// (0,0,9,9) becomes (0,0,10,10), so nothing is written.
			right++;
			bottom++;
			this.HasOutline = (((left > 0x00000000 || top > 0x00000000 || right < this.Width) || bottom < this.Height));
			if (this.HasOutline) {
				CultureInfo culture = CultureInfo.InvariantCulture;
				string format = StringTable.GetMessage(31991);
				// The arguments are x, the negated bottom as y, then the width and the height.
				object[] args = new object[] {
					this.FormatNumber((double)left),
					this.NegateNumber((double)bottom),
					this.RoundNumber((double)(right - left)),
					this.CopyNumber((double)(bottom - top))
				};
				this.WriteLine(string.Format((IFormatProvider)culture, format, args));
			}
		}
		private void FlushPendingText() {
			if (this.HasOutline) {
				this.WriteLine(StringTable.GetMessage(32042));
			}
			this.HasOutline = false;
		}
		internal void WriteTextAt(int left, int top, int right, int bottom, int color) {
			this.FlushPendingText();
			TextBuilder builder = new TextBuilder();
			builder.Append(StringTable.GetMessage(32047));
			// The edge runs around the full area with the given rectangle inside it. It is
			// inserted at the front, and the closing line goes at the end, so all existing content
			// sits between them.
			this.TraceEdge(builder, 0, 0, this.GetWidth(), this.GetHeight(), left, top, right, bottom);
			builder.Append(StringTable.GetMessage(32050));
			this.Parts.Insert(0x00000000, builder.ToString());
			this.WriteLine(StringTable.GetMessage(32042));
		}
		internal void AdjustBounds(int style, int offsetX, int offsetY, int spread, int color) {
			// With spread 5, offsetX 2 and offsetY -3, this gives left 3, top 8, right 7 and
			// bottom 2. Width then grows by 10, Height grows by 10, and the contents are shifted
			// by (3,8).
			int left = Math.Max(0, spread - offsetX);
			int top = Math.Max(0, spread - offsetY);
			int right = Math.Max(0, spread + offsetX);
			int bottom = Math.Max(0, spread + offsetY);
			this.Width += left + right;
			this.Height += top + bottom;
			if (left != 0 || top != 0) {
				this.WriteTransform(1.0, 0.0, left, 0.0, 1.0, top, -16777216, 1, 1.0);
			}
		}
		internal int GetWidth() {
			return this.Width;
		}
		internal int GetHeight() {
			return this.Height;
		}
		internal void WriteScaled(int width, int height) {
			// Returns before dividing when the current size is zero or negative.
			if (this.Width <= 0x00000000 || this.Height <= 0x00000000) {
				return;
			}
			this.FlushPendingText();
			// The number is taken before ResetContents clears the parts. The scale is new size
			// over old size, so going from width 200 to 100 gives 0.5.
			int id = this.FormatNumber();
			this.ResetContents();
			double scaleX = ((double)width) / ((double)this.Width);
			double scaleY = ((double)height) / ((double)this.Height);
			CultureInfo culture = CultureInfo.InvariantCulture;
			string format = StringTable.GetMessage(32057);
			object[] args = new object[] { scaleX, scaleY, id };
			this.WriteLine(string.Format((IFormatProvider)culture, format, args));
			this.Width = width;
			this.Height = height;
		}
		internal void WriteTransform(double m11, double m12, double offsetX, double m21, double m22, double offsetY, int color, int mode, double opacity) {
			this.FlushPendingText();
			// Negating m12, m21 and offsetY flips the y axis. For the identity matrix the offset
			// corrections are zero: 0.5*(1+0-1) = 0.
			m12 = -m12;
			offsetX -= 0.5 * (m11 + m12 - 1.0);
			m21 = -m21;
			offsetY = -offsetY + 0.5 * (m21 + m22 - 1.0);
			int id = this.FormatNumber();
			this.ResetContents();
			// The colour fill is added after the reset and before the transform line, so it comes
			// first in the new contents.
			this.WriteColoredLine(this.Width, this.Height, color);
			TextBuilder builder = new TextBuilder();
			builder.Append('q').Append(m11).Append(m21).Append(m12).Append(m22).AppendCoordinate(offsetX).AppendCoordinate(offsetY).Append(StringTable.GetMessage(32120) + id).Append(StringTable.GetMessage(32131));
			this.WriteLine(builder.ToString());
		}
		internal void WriteObjectReference(PathWriter source, int x, int y, int width, int height, int alpha) {
			// Nothing is drawn for a missing or empty source, a non-positive target size, or alpha
			// of 255 or more.
			if (source == null || width <= 0x00000000 || height <= 0x00000000 || source.Width <= 0x00000000 || source.Height <= 0x00000000 || alpha >= 255) {
				return;
			}
			int id;
			if (!this.objectNumbers.TryGetValue(source.objectId, out id)) {
				this.objectNumbers[source.objectId] = id = source.FormatNumber();
			}
			this.WriteLine(StringTable.GetMessage(32140));
			if (alpha > 0x00000000) {
				this.WriteLine(this.BuildColorStyle(alpha, true, true));
			}
			TextBuilder builder = new TextBuilder();
			// Each scale factor is target size over source size, so a source 50 wide drawn at
			// width 100 gives 2.
			builder.Append(StringTable.GetMessage(32145)).AppendCoordinate(this.FormatNumber((double)x)).AppendCoordinate(this.NegateNumber((double)y)).Append(StringTable.GetMessage(32160)).Append((double)width / (double)source.Width).Append(StringTable.GetMessage(32165)).Append((double)height / (double)source.Height).Append(StringTable.GetMessage(32172)).Append(StringTable.GetMessage(32185) + id).Append(StringTable.GetMessage(32131));
			this.WriteLine(builder.ToString());
		}
		internal void WriteRotatedObject(PathWriter source, double x, double y, double angle) {
			if (source == null || source.Width <= 0x00000000 || source.Height <= 0x00000000) {
				return;
			}
			int id;
			if (!this.objectNumbers.TryGetValue(source.objectId, out id)) {
				this.objectNumbers[source.objectId] = id = source.FormatNumber();
			}
			// The matrix is cos, sin, -sin, cos; an angle of 90 gives 0, 1, -1, 0.
			angle = MathUtil.ToRadians(angle);
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			TextBuilder builder = new TextBuilder();
			builder.Append(StringTable.GetMessage(32047)).Append(cos).Append(sin).Append(-sin).Append(cos).AppendCoordinate(this.FormatNumber(x)).AppendCoordinate(this.NegateNumber(y)).Append(StringTable.GetMessage(32160)).Append(StringTable.GetMessage(32185) + id).Append(StringTable.GetMessage(32131));
			this.WriteLine(builder.ToString());
		}
		private double FormatNumber(double value) {
			return this.RoundNumber(value);
		}
		/// <summary>
		/// The only helper here that changes its value: it flips the sign so y grows in the
		/// opposite direction; the others return their input unchanged.
		/// </summary>
		private double NegateNumber(double value) {
			return this.CopyNumber(-value);
		}
		private double RoundNumber(double value) {
			return value;
		}
		private double CopyNumber(double value) {
			return value;
		}
	}
}
