/*
 * Defines the brush for a numeric id in one of three ways: some methods only store a brush object
 * in Zones under that id, some remove the id from Zones and write an opcode command carrying the
 * brush parameters, and some do both. Convenience methods build a four-entry stop array and pass
 * it to SetGradientStops or SetRadialGradient. Relative variants turn fractional coordinates into
 * absolute ones using pathCount and scaleY when both are positive; otherwise they write a relative
 * opcode with the raw values.
 */
using System.Collections.Generic;



namespace Charting
{
	internal partial class CommandInterpreter
	{
		internal void EmitStream(byte[] data, int offset, int length, int format)
		{
			// The command refers to the bytes by the freshly allocated id rather than carrying
			// them, so the data is stored under that same id.
			int num = this.AllocateId();
			this.StoreObject(num, data);
			this.WriteCommand(OpCode.LoadStream).Write(num, offset, length, format);
		}

		internal void SetSolidBrush(int id, int color, double opacity)
		{
			this.Zones[id] = new SolidBrush2(id, color, opacity);
		}

		internal void SetHatchBrush(int id, int style, int color)
		{
			this.Zones[id] = new HatchBrush(id, style, color);
		}

		internal void SetGradientBrush(int id, int[] colors, double angle, double length, double x, double y, bool cyclic)
		{
			// The end point is the start point moved by length times 255 along the negated angle,
			// using MathUtil.Cos and MathUtil.Sin of -angle for the x and y offsets.
			this.SetGradientStops(id, x, y, x + length * 255.0 * MathUtil.Cos(-angle), y + length * 255.0 * MathUtil.Sin(-angle), colors, cyclic);
		}

		internal void SetLinearGradient(int id, double x1, double y1, double x2, double y2, int startColor, int endColor)
		{
			// Stops are laid out as position, color, position, color, so this two-stop gradient
			// runs from startColor at position 0 to endColor at position 256.
			this.SetGradientStops(id, x1, y1, x2, y2, new int[]
			{
				0,
				startColor,
				256,
				endColor
			}, false);
		}

		internal void SetTexturedBrush(int id, int[] colors, double scale, double offsetX, double offsetY)
		{
			// Colors are normalized before being kept in the PatternBrush, unlike SetColorBrush,
			// which stores its colors unchanged.
			colors = this.NormalizeColors(colors);
			this.Zones[id] = new PatternBrush(id, colors, scale, offsetX, offsetY);
		}

		internal void SetGradientStops(int id, double x1, double y1, double x2, double y2, int[] stops, bool cyclic)
		{
			// Dropping any brush object stored for this id means the id is defined only by the
			// command written below.
			bool flag = this.Zones.Remove(id);
			stops = this.NormalizeColors(stops);
			this.WriteCommand(OpCode.LinearGradientColor).Remaining(id).Write(x1, y1, x2, y2).Write(cyclic).Write(stops);
		}

		internal void SetRelativeGradient(int id, double x1, double y1, double x2, double y2, int[] stops, bool cyclic)
		{
			// Both pathCount and scaleY must be positive to convert; for example, with pathCount
			// 200 and scaleY 100, x1 0.5 becomes 100 and y1 0.25 becomes 25, written as an
			// absolute gradient.
			if (this.pathCount > 0 && this.scaleY > 0)
			{
				this.SetGradientStops(id, x1 * (double)this.pathCount, y1 * (double)this.scaleY, x2 * (double)this.pathCount, y2 * (double)this.scaleY, stops, cyclic);
				return;
			}
			// Without usable dimensions, the fractions go out unscaled under the relative opcode.
			bool flag = this.Zones.Remove(id);
			stops = this.NormalizeColors(stops);
			BitReader reader = this.WriteCommand(OpCode.RelativeLinearGradientColor).Remaining(id).Write(x1, y1, x2, y2).Write(cyclic).Write(stops);
		}

		internal void SetLinearGradientStops(int id, double x1, double y1, double x2, double y2, int startColor, int endColor, bool cyclic)
		{
			this.SetGradientStops(id, x1, y1, x2, y2, new int[]
			{
				0,
				startColor,
				256,
				endColor
			}, cyclic);
		}

		internal void SetRadialGradient(int id, int centerX, int centerY, int radiusX, int radiusY, int[] stops, bool cyclic)
		{
			bool flag = this.Zones.Remove(id);
			stops = this.NormalizeColors(stops);
			BitReader reader = this.WriteCommand(OpCode.RadialGradientColor).Remaining(id).Write(centerX, centerY, radiusX, radiusY).Write(cyclic).Write(stops);
		}

		internal void SetRadialGradientStops(int id, int centerX, int centerY, int radiusX, int radiusY, int startColor, int endColor, bool cyclic)
		{
			this.SetRadialGradient(id, centerX, centerY, radiusX, radiusY, new int[]
			{
				0,
				startColor,
				256,
				endColor
			}, cyclic);
		}

		internal void SetAngleBrush(int id, double x1, double y1, double x2, double y2, double startAngle, double endAngle, int[] stops)
		{
			bool flag = this.Zones.Remove(id);
			stops = this.NormalizeColors(stops);
			this.WriteCommand(OpCode.AngleGradientColor).Remaining(id).Write(x1, y1, x2, y2).Write(startAngle, endAngle).Write(stops);
		}

		internal void SetTransformedColor(int id, int color, double m11, double m12, double m21, double m22, double dx, double dy)
		{
			// Zones keeps a plain ColorBrush for the id, while the transform matrix travels only
			// in the command.
			this.Zones[id] = new ColorBrush(color);
			this.WriteTransformedColor(id, color, m11, m12, m21, m22, dx, dy);
		}

		internal void WriteTransformedColor(int id, int color, double m11, double m12, double m21, double m22, double dx, double dy)
		{
			// The six values follow id and color as two groups of three: m11, m12, m21, then m22,
			// dx, dy.
			BitReader reader = this.WriteCommand(OpCode.TransformedColor).Seek(id, color).Write(m11, m12, m21).Write(m22, dx, dy);
		}

		internal void SetPatternBrush(int id, int[] pattern, int foreColor, int backColor, int width, int height)
		{
			bool flag = this.Zones.Remove(id);
			// Only the pattern array goes through ConvertPattern; foreColor and backColor are
			// written as given.
			pattern = this.ConvertPattern(pattern);
			BitReader reader = this.WriteCommand(OpCode.PatternColor).Write(id, width, height).Seek(foreColor, backColor).Write(pattern);
		}

		internal void SetPatternColor(int id, string pattern, int width, int height)
		{
			bool flag = this.Zones.Remove(id);
			// The string pattern is written without conversion.
			BitReader reader = this.WriteCommand(OpCode.PatternColor2).Write(id, width, height).Write(pattern);
		}

		internal void SetLightingBrush(int id, int[] colors, int color, double x1, double y1, double x2, double y2, bool cyclic)
		{
			this.Zones[id] = new ColorBrush(color);
			// The colors array is written as given, without NormalizeColors, unlike the gradient
			// methods.
			BitReader reader = this.WriteCommand(OpCode.LightingColor).Seek(id, color).Write(x1, y1, x2, y2).Write(cyclic).Write(colors);
		}

		internal void SetLinearLightingBrush(int id, int[] colors, int color, double x1, double y1, double x2, double y2, bool cyclic)
		{
			this.Zones[id] = new ColorBrush(color);
			BitReader reader = this.WriteCommand(OpCode.LinearLightingColor).Seek(id, color).Write(x1, y1, x2, y2).Write(cyclic).Write(colors);
		}

		internal void SetColorBrush(int id, int[] colors, int color, double scale, double offsetX, double offsetY)
		{
			// Only a brush object is stored; no command is written.
			this.Zones[id] = new ImageBrush(id, colors, color, scale, offsetX, offsetY);
		}

		internal void SetRelativeLightingBrush(int id, int[] colors, int color, double x1, double y1, double x2, double y2, bool cyclic)
		{
			// Scaling works as in SetRelativeGradient, but the scaled call also replaces the Zones
			// entry and writes the linear lighting command.
			if (this.pathCount > 0 && this.scaleY > 0)
			{
				this.SetLinearLightingBrush(id, colors, color, x1 * (double)this.pathCount, y1 * (double)this.scaleY, x2 * (double)this.pathCount, y2 * (double)this.scaleY, cyclic);
				return;
			}
			this.Zones[id] = new ColorBrush(color);
			BitReader reader = this.WriteCommand(OpCode.RelativeLinearLightingColor).Seek(id, color).Write(x1, y1, x2, y2).Write(cyclic).Write(colors);
		}

		internal void SetRadialLightingBrush(int id, int[] colors, int color, int centerX, int centerY, int radiusX, int radiusY)
		{
			this.Zones[id] = new ColorBrush(color);
			BitReader reader = this.WriteCommand(OpCode.RadialLightingColor).Seek(id, color).Write(centerX, centerY, radiusX, radiusY).Write(colors);
		}

		internal void SetBrushedTexture(int id, int color, int texture)
		{
			// The converted color decides the Zones entry: a valid color stores a ColorBrush,
			// otherwise the id is removed, and the command is written in both cases with the
			// converted value.
			color = this.ConvertColor(color);
			if (this.IsValidColor(color))
			{
				this.Zones[id] = new ColorBrush(color);
			}
			else
			{
				bool flag = this.Zones.Remove(id);
			}
			BitReader reader = this.WriteCommand(OpCode.BrushedTextureColor).Write(id, color, texture);
		}
	}
}
