/*
 * Provides chart-drawing helpers: a shader that turns a facet's normal into a screen-space linear
 * lighting gradient, a builder that joins loose edges into polylines and draws them, a small
 * contour point record, and a row store that fills template tokens. PolygonSet is filled through
 * AddEdge and then read by either draw method, with Clear resetting it for reuse. Its PointDeque
 * chains are shared between the polyline list and the endpoint map, so the two must stay in step.
 * DataSeries rows are appended first and later looked up by index when WriteValue handles a token
 * key.
 */
using System;

namespace Charting
{
	internal class LinearLightingShader : IChartLayer
	{
		private Vector3 start;

		private Vector3 end;

		private int[] colors;

		internal LinearLightingShader(Vector3 start, Vector3 end, int[] colors)
		{
			this.start = start;
			this.end = end;
			this.colors = colors;
		}

		/// <summary>
		/// The gradient axis is the X/Y part of end minus start, (a,b), projected onto (f,-e),
		/// where (e,f) holds the X and Y parts of the cross product of that direction with the
		/// facet normal. Algebraically (m,n) = i*(f,-e)/(e²+f²), with i = (a,b)·(f,-e). For
		/// example, start (0,0,0), end (1,0,0) and normal (0,0,1) give e=0, f=-1, i=-1, so (m,n) =
		/// (1,0). The gradient then runs between the screen images of start and start+(m,n).
		/// </summary>
		public int Draw(Mesh mesh, ChartDirector.DrawArea area, Facet facet)
		{
			double a = end.X - start.X;
			double b = end.Y - start.Y;
			double c = end.Z - start.Z;
			Vector3 d = facet.GetNormal();
			double e = b * d.Z - c * d.Y;
			double f = c * d.X - a * d.Z;
			double h = a * e + b * f;
			double i = a * f - b * e;
			double l = i / ((a * a + b * b) * (e * e + f * f));
			double m = (a * i + b * h) * l;
			double n = (- a * h + b * i) * l;
			return area.linearLightingColor(colors, null, facet.BaseColor, (int)mesh.MapToScreenX(start.X), (int)mesh.MapToScreenY(start.Y), (int)mesh.MapToScreenX(start.X + m), (int)mesh.MapToScreenY(start.Y + n));
		}

		public void Draw(ChartDirector.DrawArea area, int color)
		{
			area.ApplyShading(color);
		}
	}

	internal class PolygonSet
	{
		private class PointDeque
		{
			/// <summary>
			/// Points are stored from head up to tail-1, starting in the middle of the array so
			/// that both ends can grow without shifting.
			/// </summary>
			internal long[] items = new long[100];

			internal int head = 50;

			internal int tail = 50;

			public PointDeque()
			{
			}

			internal void PushFront(long value)
			{
				if (head <= 0)
				{
					Grow();
				}
				items[--head] = value;
			}

			internal void PushBack(long value)
			{
				if (tail >= items.Length)
				{
					Grow();
				}
				items[tail++] = value;
			}

			internal long Front()
			{
				return items[head];
			}

			internal long Back()
			{
				return items[tail - 1];
			}

			internal int Count()
			{
				return tail - head;
			}

			/// <summary>
			/// Doubles the array and re-centres the live range. For example, 100 full slots become
			/// 200 slots with the items placed at 50..149, leaving 50 free slots at each end.
			/// </summary>
			private void Grow()
			{
				long[] array = new long[items.Length * 2];
				int newHead = (array.Length - Count()) / 2;
				Array.Copy(items, head, array, newHead, Count());
				tail = newHead + Count();
				head = newHead;
				items = array;
			}
		}

		/// <summary>
		/// Every PointDeque built by AddEdge, in creation order; chains that get merged into
		/// another are removed.
		/// </summary>
		private System.Collections.ArrayList polylines = new System.Collections.ArrayList();

		/// <summary>
		/// Maps each open chain end key to its chain. A closed loop has no entries, and a one-point
		/// chain is registered once under its only key.
		/// </summary>
		private System.Collections.Hashtable endpoints = new System.Collections.Hashtable();

		internal PolygonSet()
		{
		}

		internal void Clear()
		{
			polylines.Clear();
			endpoints.Clear();
		}

		internal void AddEdge(double x1, double y1, double x2, double y2)
		{
			// Points are keyed in sixteenths of a unit, with X in the high 32 bits and Y in the
			// low bits, so nearby coordinates that round alike are treated as the same point. For
			// example, (2.5, 3) gives X part 40 and Y part 48.
			long startKey = ((long)Math.Round(x1 * 16.0) << 32) + (long)Math.Round(y1 * 16.0);
			long endKey = ((long)Math.Round(x2 * 16.0) << 32) + (long)Math.Round(y2 * 16.0);
			PolygonSet.PointDeque startChain = (PolygonSet.PointDeque)(endpoints.Contains(startKey) ? endpoints[startKey] : null);
			PolygonSet.PointDeque endChain = (PolygonSet.PointDeque)(endpoints.Contains(endKey) ? endpoints[endKey] : null);
			// Both ends are removed from the map up front. Only the keys that remain open ends are
			// registered again below.
			if (startChain != null)
			{
				endpoints.Remove(startKey);
			}
			if (endChain != null)
			{
				endpoints.Remove(endKey);
				// After the swap, startChain is the longer of the two chains, or the only one
				// found, so fewer points are copied when they merge.
				if (startChain == null || startChain.Count() < endChain.Count())
				{
					long tempKey = startKey;
					startKey = endKey;
					endKey = tempKey;
					PolygonSet.PointDeque tempChain = startChain;
					startChain = endChain;
					endChain = tempChain;
				}
			}
			// A zero-length edge adds no segment. It only makes sure a one-point chain exists and
			// is registered.
			if (startKey == endKey)
			{
				if (startChain == null)
				{
					startChain = new PolygonSet.PointDeque();
					startChain.PushBack(startKey);
					polylines.Add(startChain);
				}
				endpoints.Add(startKey, startChain);
				return;
			}
			if (startChain == null)
			{
				startChain = new PolygonSet.PointDeque();
				startChain.PushBack(startKey);
				startChain.PushBack(endKey);
				polylines.Add(startChain);
				endpoints.Add(startKey, startChain);
				endpoints.Add(endKey, startChain);
				return;
			}
			// Extends the chain at whichever end matches. A chain of one point has startKey at
			// both ends, so when it grows to two, startKey stays open and is registered again.
			if (endChain == null)
			{
				endpoints.Add(endKey, startChain);
				if (startChain.Front() == startKey)
				{
					startChain.PushFront(endKey);
				}
				else
				{
					startChain.PushBack(endKey);
				}
				if (startChain.Count() == 2)
				{
					endpoints.Add(startKey, startChain);
					return;
				}
			}
			else
			{
				// Both ends belong to the same chain, so the edge closes it into a loop. The
				// repeated first point marks it as closed, and neither key is registered again.
				if (startChain == endChain)
				{
					if (startChain.Front() == startKey)
					{
						startChain.PushFront(endKey);
						return;
					}
					startChain.PushBack(endKey);
					return;
				}
				else
				{
					// A one-point chain still ends in startKey at its other side after the merge,
					// so that key must stay registered.
					if (startChain.Count() == 1)
					{
						endpoints.Add(startKey, startChain);
					}
					if (startChain.Front() == startKey)
					{
						// Copies endChain in the order that puts endKey next to startKey.
						// endChain's far end becomes this chain's new outer end and is remapped
						// from endChain to startChain.
						if (endChain.Front() == endKey)
						{
							for (int i = endChain.head; i < endChain.tail; i++)
							{
								startChain.PushFront(endChain.items[i]);
							}
						}
						else
						{
							for (int j = endChain.tail - 1; j >= endChain.head; j--)
							{
								startChain.PushFront(endChain.items[j]);
							}
						}
						endpoints[startChain.Front()] = startChain;
					}
					else
					{
						if (endChain.Front() == endKey)
						{
							for (int k = endChain.head; k < endChain.tail; k++)
							{
								startChain.PushBack(endChain.items[k]);
							}
						}
						else
						{
							for (int l = endChain.tail - 1; l >= endChain.head; l--)
							{
								startChain.PushBack(endChain.items[l]);
							}
						}
						endpoints[startChain.Back()] = startChain;
					}
					// endChain's points now live in startChain, so it is dropped from the list.
					polylines.Remove(endChain);
				}
			}
		}

		internal void DrawPolygons(ChartDirector.DrawArea area, double offsetX, double offsetY, int edgeColor, int fillColor, double tolerance, bool swapXY, bool reverse)
		{
			// Offsets are swapped together with the coordinate arrays so that each offset still
			// applies to the same axis after the swap.
			if (swapXY)
			{
				MathUtil.Swap(ref offsetX, ref offsetY);
			}
			for (int i = 0; i < polylines.Count; i++)
			{
				PolygonSet.PointDeque chain = (PolygonSet.PointDeque)polylines[i];
				if (chain.Count() >= 2)
				{
					double[] xs = new double[chain.Count()];
					double[] ys = new double[xs.Length];
					for (int j = chain.Count() - 1; j >= 0; j--)
					{
						long key = chain.items[j + chain.head];
						// Decodes the key back to unit coordinates by reversing the sixteenths
						// scaling used in AddEdge.
						xs[j] = (int)(key >> 32 & 4294967295L) / 16.0;
						ys[j] = (int)(key & 4294967295L) / 16.0;
					}
					if (swapXY)
					{
						double[] temp = xs;
						xs = ys;
						ys = temp;
					}
					if (reverse)
					{
						Array.Reverse(xs);
						Array.Reverse(ys);
					}
					int count = ys.Length;
					if (tolerance > 0.0)
					{
						GeoHelpers.SimplifyPolyline(xs, ys, 0, xs.Length - 1, tolerance);
						// After simplification, count is the number of points that remain at the
						// front of the arrays.
						count = GeoHelpers.RemoveMarkedPoints(xs, ys, 0, xs.Length - 1);
					}
					// A chain whose first and last points match is a closed loop. Its closing
					// segment, from the second-to-last point to the first, is issued before the
					// loop through the segments.
					if (count > 2 && xs[0] == xs[count - 1] && ys[0] == ys[count - 1])
					{
						area.DrawRectangle(offsetX + xs[count - 2], offsetY + ys[count - 2], offsetX + xs[0], offsetY + ys[0], fillColor);
					}
					else
					{
						area.Refresh();
					}
					for (int k = 1; k < count; k++)
					{
						area.DrawRectangle(offsetX + xs[k - 1], offsetY + ys[k - 1], offsetX + xs[k], offsetY + ys[k], edgeColor, fillColor);
					}
				}
			}
		}

		/// <summary>
		/// Works like DrawPolygons without offsets, swapping or simplification. Chains that start
		/// at or right of splitX use altColor and are moved left by shiftX.
		/// </summary>
		internal void DrawIntegerPolygons(ChartDirector.DrawArea area, int color, int altColor, int edgeColor, int splitX, int shiftX)
		{
			for (int i = 0; i < polylines.Count; i++)
			{
				PolygonSet.PointDeque chain = (PolygonSet.PointDeque)polylines[i];
				if (chain.Count() >= 2)
				{
					double[] xs = new double[chain.Count()];
					double[] ys = new double[xs.Length];
					for (int j = chain.Count() - 1; j >= 0; j--)
					{
						long key = chain.items[j + chain.head];
						xs[j] = (int)(key >> 32 & 4294967295L) / 16.0;
						ys[j] = (int)(key & 4294967295L) / 16.0;
					}
					int lineColor = color;
					if (xs[0] >= splitX)
					{
						lineColor = altColor;
						for (int k = 0; k < xs.Length; k++)
						{
							xs[k] -= shiftX;
						}
					}
					int count = ys.Length;
					if (count > 2 && xs[0] == xs[count - 1] && ys[0] == ys[count - 1])
					{
						area.DrawRectangle(xs[count - 2], ys[count - 2], xs[0], ys[0], edgeColor);
					}
					else
					{
						area.Refresh();
					}
					for (int l = 1; l < count; l++)
					{
						area.DrawRectangle(xs[l - 1], ys[l - 1], xs[l], ys[l], lineColor, edgeColor);
					}
				}
			}
		}
	}

	internal class ContourPoint
	{
		internal double X;

		internal double Y;

		internal bool IsEdge;

		internal ContourPoint(double x, double y, bool isEdge)
		{
			X = x;
			Y = y;
			IsEdge = isEdge;
		}

		internal ContourPoint(double x, double y) : this(x, y, false)
		{
		}
	}

	internal class DataSeries
	{
		private System.Collections.ArrayList rows;

		public DataSeries()
		{
		}

		/// <summary>
		/// Null or empty input is stored as a null row, so later rows keep their indexes. Other
		/// input is stored as a copy of the array.
		/// </summary>
		internal virtual void AddStringRow(string[] values)
		{
			if (rows == null)
			{
				rows = new System.Collections.ArrayList();
			}
			if (values == null || values.Length == 0)
			{
				rows.Add(null);
				return;
			}
			rows.Add(values.Clone());
		}

		internal virtual void AddNumericRow(double[] values)
		{
			if (rows == null)
			{
				rows = new System.Collections.ArrayList();
			}
			if (values == null || values.Length == 0)
			{
				rows.Add(null);
				return;
			}
			rows.Add(values.Clone());
		}

		internal virtual int RowCount()
		{
			return rows == null ? 0 : rows.Count;
		}

		/// <summary>
		/// The key's prefix picks which index and column to read. The first prefix reads the row
		/// from the key's suffix at column current. The next two read the suffix row at column
		/// field. The last reads the suffix offset by current at column field. The method returns
		/// false only when no prefix matches or the row index is out of range.
		/// </summary>
		internal virtual bool WriteValue(TemplateParser parser, ValueFormatter formatter, int current, int field, string key)
		{
			int index;
			int column;
			if ((index = GeoHelpers.FindNumericSuffix(key, StringTable.GetMessage(34338))) >= 0)
			{
				column = current;
			}
			else if ((index = GeoHelpers.FindNumericSuffix(key, StringTable.GetMessage(34353))) >= 0)
			{
				column = field;
			}
			else if ((index = GeoHelpers.FindNumericSuffix(key, StringTable.GetMessage(34368))) >= 0)
			{
				column = field;
			}
			else
			{
				if ((index = GeoHelpers.FindNumericSuffix(key, StringTable.GetMessage(34379))) < 0)
				{
					return false;
				}
				index += current;
				column = field;
			}
			if (index < 0 || rows == null || index >= rows.Count)
			{
				return false;
			}
			object row = rows[index];
			if (row is string[])
			{
				string[] texts = (string[])row;
				if (column >= 0 && texts.Length > column)
				{
					parser.ReplaceRemainder(texts[column]);
				}
				else
				{
					parser.ReplaceRemainder(null);
				}
			}
			else if (row is double[])
			{
				double[] values = (double[])row;
				if (column >= 0 && values.Length > column)
				{
					double value = values[column];
					string text = parser.GetTokenValue();
					// When the token has no format of its own and the value lies in the date
					// range, one of two stored formats is used, chosen by whether the value is an
					// exact multiple of 86400.
					if (MathUtil.IsEmpty(text) && GeoHelpers.IsInDateRange(value))
					{
						text = ((value % 86400.0 != 0.0) ? StringTable.GetMessage(34398) : StringTable.GetMessage(34441));
					}
					parser.ReplaceRemainder(formatter.Format(text, value));
				}
			}
			// Null rows, and numeric rows whose column is out of range, replace nothing yet still
			// count as handled.
			return true;
		}
	}
}
