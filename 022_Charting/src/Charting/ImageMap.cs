/*
 * Hit-tests points against areas parsed from map text split on '>'. Each area's integer coordinate
 * list is read from one attribute in the constructor: three values form a circle (center, radius),
 * four form a rectangle from two corners in either order, and longer lists form a polygon of x,y
 * pairs. An area's other attributes are parsed only on its first hit and then cached. DrawAreas
 * outlines the same shapes on an image.
 */
using System;
using System.Drawing;
using System.Collections;
namespace Charting
{
	internal class ImageMap
	{
		public Hashtable GetAreaAttributes(int x, int y)
		{
			if (areaCoords == null)
				return null;
			// With more than 200 areas, the area hit last time is tried before the full scan.
			if (lastHit >= 0 && areaCoords.Length > 200 && IsInside(areaCoords[lastHit], x, y))
				return areaAttributes[lastHit];
			for (int index = 0; index < areaCoords.Length; ++index)
			{
				if (areaCoords[index] != null && IsInside(areaCoords[index], x, y))
				{
					if (areaAttributes[index] == null)
						areaAttributes[index] = ParseArea(areaTexts[index]);
					string url = (string)areaAttributes[index][StringTable.GetMessage(23177)];
					// A value starting with '!' or "~!" clears lastHit, so that area is never
					// served from the fast path.
					if (url != null && (url.Length > 0 && url[0] == '!' || url.Length > 1 && url[0] == '~' && url[1] == '!'))
						lastHit = -1;
					else
						lastHit = index;
					return areaAttributes[index];
				}
			}
			lastHit = -1;
			return null;
		}
		private bool IsInside(int[] coords, int x, int y)
		{
			if (coords.Length == 3)
				return (x - coords[0]) * (x - coords[0]) + (y - coords[1]) * (y - coords[1]) <= coords[2] * coords[2];
			if (coords.Length == 4)
				return (x >= coords[0] && x <= coords[2] || x >= coords[2] && x <= coords[0]) && (y >= coords[1] && y <= coords[3] || y >= coords[3] && y <= coords[1]);
			// This is an even-odd ray test. prev starts at the last vertex so the closing edge is
			// also checked, and each edge that crosses the point's row to the right of x flips
			// inside.
			int prev = coords.Length - 2;
			bool inside = false;
			for (int i = 0; i < coords.Length; i += 2)
			{
				if (y >= coords[i + 1] && y < coords[prev + 1] || y >= coords[prev + 1] && y < coords[i + 1])
				{
					double crossX = (double)(coords[i] - coords[prev]) * (y - coords[prev + 1]) / (coords[i + 1] - coords[prev + 1]) + coords[prev];
					// A point within 0.01 of an edge counts as inside.
					if (Math.Abs(x - crossX) < 0.01)
						return true;
					if (x < crossX)
						inside = !inside;
				}
				prev = i;
			}
			return inside;
		}
		private string GetAttribute(string text, string name)
		{
			// Searches case-insensitively for the name followed by a separator string and returns
			// "" when it is absent.
			int pos = text.ToUpper().IndexOf(name.ToUpper() + StringTable.GetMessage(23186));
			if (pos < 0)
				return "";
			string quote = text.Substring(pos + name.Length + 1, 1);
			// An unquoted value starts right after the separator and ends at a different
			// terminator. A quoted value ends at the matching quote, or at the end of the text
			// when none follows.
			if (quote != StringTable.GetMessage(23189) && quote != StringTable.GetMessage(23192))
			{
				--pos;
				quote = StringTable.GetMessage(17476);
			}
			pos += name.Length + 2;
			int end = text.IndexOf(quote, pos);
			if (end >= pos)
				return text.Substring(pos, end - pos);
			return text.Substring(pos);
		}
		private Hashtable ParseArea(string text)
		{
			Hashtable hashtable = ParseUrl(GetAttribute(text, StringTable.GetMessage(23195)));
			hashtable[StringTable.GetMessage(23204)] = GetAttribute(text, StringTable.GetMessage(23204));
			hashtable[StringTable.GetMessage(23217)] = DecodeHtmlEntities(GetAttribute(text, StringTable.GetMessage(23217)));
			return hashtable;
		}
		private Hashtable ParseUrl(string url)
		{
			Hashtable hashtable = new Hashtable();
			// Only the first '?' splits, so the base part keeps any later ones.
			string[] parts = DecodeHtmlEntities(url).Split(new char[] { '?' }, 2);
			hashtable.Add((object)StringTable.GetMessage(23177), (object)parts[0]);
			if (parts.Length > 1)
			{
				foreach (string pair in parts[1].Split('&'))
				{
					parts = pair.Split(StringTable.GetMessage(23186).ToCharArray() , 2);
					string key = parts[0];
					string value = "";
					if (parts.Length > 1)
						value = DecodeUrl(parts[1]);
					// Repeated query keys are joined into one value with a joining string instead
					// of overwriting.
					if (hashtable.ContainsKey((object)key))
						hashtable[(object)key] = hashtable[(object)key] + StringTable.GetMessage(23228) + value;
					else
						hashtable[(object)key] = value;
				}
			}
			return hashtable;
		}
		private string DecodeHtmlEntities(string text)
		{
			for (int i = text.IndexOf(StringTable.GetMessage(23231)); i >= 0; i = text.IndexOf(StringTable.GetMessage(23231), i + 1))
			{
				int end = text.IndexOf(StringTable.GetMessage(17706), i);
				try
				{
					// The digits between marker+2 and the terminator are read as a decimal code. A
					// bad number or a missing terminator throws, the catch swallows it, and that
					// spot is left unchanged.
					text = text.Substring(0, i) + Convert.ToChar(Convert.ToInt32(text.Substring(i + 2, end - i - 2))) + text.Substring(end + 1);
				}
				catch
				{
				}
			}
			return text;
		}
		private string DecodeUrl(string text)
		{
			for (int i = text.IndexOf(StringTable.GetMessage(23236)); i >= 0 && i < text.Length - 1; i = text.IndexOf(StringTable.GetMessage(23236), i + 1))
			{
				try
				{
					// Two hex digits after the marker become one character, e.g. "41" gives 65,
					// 'A'.
					text = text.Substring(0, i) + Convert.ToChar(Convert.ToInt32(text.Substring(i + 1, 2), 16)) + text.Substring(i + 3);
				}
				catch
				{
				}
			}
			return text;
		}
		public void DrawAreas(Image image, int color)
		{
			if (areaCoords == null || image == null)
				return;
			Graphics g = Graphics.FromImage(image);
			Pen pen = new Pen(ChartDirector.Chart.NColor(color));
			for (int index = 0; index < areaCoords.Length; ++index)
			{
				int[] coords = areaCoords[index];
				if (coords != null)
				{
					if (coords.Length == 3)
						g.DrawEllipse(pen, coords[0] - coords[2], coords[1] - coords[2], coords[2] * 2, coords[2] * 2);
					else if (coords.Length == 4)
						g.DrawRectangle(pen, Math.Min(coords[0], coords[2]), Math.Min(coords[1], coords[3]), Math.Abs(coords[2] - coords[0]), Math.Abs(coords[3] - coords[1]));
					else
					{
						Point[] points = new Point[coords.Length / 2];
						for (int i = 0; i < points.Length; ++i)
							points[i] = new Point(coords[i * 2], coords[i * 2 + 1]);
						g.DrawPolygon(pen, points);
					}
				}
			}
		}
		public ImageMap(string map)
		{
			lastHit = -1;
			areaTexts = map.Split('>');
			areaCoords = new int[areaTexts.Length][];
			areaAttributes = new Hashtable[areaTexts.Length];
			char[] separator = new char[] {
				','
			};
			string[] values;
			for (int i = 0; i < areaTexts.Length; i++)
			{
				// A fragment with fewer than three values gets null coordinates and is skipped by
				// hit-testing and drawing. A non-numeric value makes Convert.ToInt32 throw out of
				// the constructor.
				values = GetAttribute(areaTexts[i], StringTable.GetMessage(23204)).Split(separator);
				if (values.Length >= 3)
				{
					int[] coords = new int[values.Length];
					for (int j = 0; j < values.Length; j++)
						coords[j] = Convert.ToInt32(values[j]);
					areaCoords[i] = coords;
				}
				else
				{
					areaCoords[i] = null;
				}
			}
		}
		private string[] areaTexts;
		private Hashtable[] areaAttributes;
		private int[][] areaCoords;
		/// <summary>
		/// Index of the area returned last, or -1 when no area may be reused.
		/// </summary>
		private int lastHit;
	}
}
