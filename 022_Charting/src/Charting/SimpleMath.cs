/*
 * Resolves font requests, including semicolon-separated fallback lists, through CachedFont. It
 * also provides point projections that map a destination pixel back to a source position.
 * ResourceLoader.Open normalizes the family name and the height; for a list it builds a
 * ResourceChain, which opens the first family at once and later ones only when the families
 * already opened give no entry. Every projection writes into the shared Result field of
 * PointProjection: Left and Top hold the source position, Right and Bottom hold scale factors, and
 * a negative Left or Top marks a pixel with no source. The conic and azimuthal projections cache
 * per-row values, so they do least work when called row by row.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Threading;

namespace Charting
{
	internal abstract class ResourceNode
	{

		internal int Tag;

		internal int Rank;

		internal int Weight;

		internal abstract ResourceEntry Find(string family, int style);
	}

	internal class ResourceEntry
	{

		internal Font TextFont;

		internal double OffsetX;

		internal double OffsetY;

		internal int FrameCount;

		internal int Stride;

		internal int Flags;

		internal int Version;

		internal byte[] Payload;

		internal int Checksum;
	}

	internal class ResourceLoader
	{

		/// <summary>
		/// Composite node over a semicolon-separated family list. remainingFamilies holds the names
		/// not yet opened, and nodes holds every family that opened successfully, in list order.
		/// </summary>
		private class ResourceChain : ResourceNode
		{													// Composite
			private string remainingFamilies;

			internal int SearchLevel;

			internal double ScaleX;
			
			internal double ScaleY;
			
			internal double Spread;

			private ArrayList nodes = new ArrayList();

			internal ResourceChain(string families, int style, double scaleX,
				double scaleY, double spread)
			{
				if (MathUtil.IsEmpty(families))
				{
					families = "Arial";
				}
				this.remainingFamilies = families;
				this.SearchLevel = style;
				this.ScaleX = scaleX;
				this.ScaleY = scaleY;
				this.Spread = spread;
				// Only the first family that opens is loaded here, and its Tag, Rank and Weight
				// become the chain's own. If none opens, the fields stay zero and HasLoaded
				// reports false.
				ResourceNode node = this.LoadNext();
				if (node != null)
				{
					this.Tag = node.Tag;
					this.Rank = node.Rank;
					this.Weight = node.Weight;
				}
			}

			internal virtual bool HasLoaded()
			{
				return this.nodes.Count > 0;
			}

			/// <summary>
			/// Searches the nodes already opened first, then opens further families one at a time
			/// until one yields an entry. A null result therefore means the whole list has been
			/// consumed.
			/// </summary>
			internal override ResourceEntry Find(string family, int style)
			{
				for (int i = 0; i < this.nodes.Count; i++)
				{
					ResourceEntry entry = ((ResourceNode)this.nodes[i]).Find(family, style);
					if (entry != null)
					{
						return entry;
					}
				}
				ResourceNode node;
				while ((node = this.LoadNext()) != null)
				{
					ResourceEntry entry2 = node.Find(family, style);
					if (entry2 != null)
					{
						return entry2;
					}
				}
				return null;
			}

			private ResourceNode LoadNext()
			{
				// Pops names from the front of the list. For "A;B", the first pass opens "A" and
				// leaves "B"; the second opens "B" and leaves null. Names that fail to open are
				// dropped and the loop moves on.
				while (!MathUtil.IsEmpty(this.remainingFamilies))
				{
					int num = this.remainingFamilies.IndexOf(';');
					string name = (num < 0) ? this.remainingFamilies : this.remainingFamilies.Substring(0, num);
					this.remainingFamilies = ((num < 0) ? null : this.remainingFamilies.Substring(num + 1));
					ResourceNode node = ResourceLoader.Open(name, this.SearchLevel, this.ScaleX, this.ScaleY, this.Spread, null);
					if (node != null)
					{
						this.nodes.Add(node);
						return node;
					}
				}
				return null;
			}
		}

		public ResourceLoader()
		{
		}

		/// <summary>
		/// Runs a single, non-chain lookup only for its log text; the node it finds is discarded.
		/// </summary>
		internal static string Describe(string family, int style, double scaleX, 
			double scaleY, double spread)
		{
			StringBuilder log = new StringBuilder();
			ResourceNode node = ResourceLoader.Open(family, style, scaleX, scaleY, spread, log);
			return log.ToString();
		}


		internal static ResourceNode Open(string family, int style, double scaleX, 
			double scaleY, double spread)
		{
			// The whole lookup, including building a chain and loading its first family, runs
			// under a lock on the ResourceLoader type.
			Monitor.Enter(typeof(ResourceLoader));
			try
			{
				if (family.IndexOf(';') >= 0)
				{
					ResourceLoader.ResourceChain chain = new ResourceLoader.ResourceChain(family, style, scaleX, scaleY, spread);
					ResourceLoader.ResourceChain result;
					// A list in which no family opens gives null rather than an empty chain.
					if (!chain.HasLoaded())
					{
						result = null;
					}
					else
					{
						result = chain;
					}
					return result;
				}
				return ResourceLoader.Open(family, style, scaleX, scaleY, spread, null);
			}
			finally
			{
				Monitor.Exit(typeof(ResourceLoader));
			}
		}

		private static ResourceNode Open(string family, int style, double scaleX, 
			double scaleY, double spread, StringBuilder log)
		{
			if (MathUtil.IsEmpty(family))
			{
				family = "Arial";
			}
			else
			{
				family = family.Trim();
			}
			// The height is scaleX when positive, otherwise scaleY, and 8 when both are zero or
			// negative. For example, scaleX 0 and scaleY 12 give 12.
			double num = (scaleX <= 0.0) ? scaleY : scaleX;
			if (num <= 0.0)
			{
				num = 8.0;
			}
			if (log != null)
			{
				log.Append("<Request family=\"" + family + "\" height=\"" + num + "\" ");
			}
			// A negative style adds the cache counters to the log.
			if (log != null && style < 0)
			{
				log.Append("weight=\"" + CachedFont.CountCachedChars() + "\" type=\"" + CachedFont.CountCachedFonts() + "\" ");
			}
			// Any exception from the font cache is written to the log and turned into a null
			// result.
			try
			{
				return CachedFont.GetFont(family, style, num, log);
			}
			catch (Exception ex)
			{
				if (log != null)
				{
					log.Append("fail=\"1\" error=\"True Type exception: " + MathUtil.DescribeError(ex));
				}
			}
			return null;
		}
	}

	/// <summary>
	/// class used to calculate the (source) coordinates for a given (destination) coordinate
	/// </summary>
	internal class AffineProjection : PointProjection
	{
		private double m11;

		private double m12;

		private double offsetX;

		private double m21;

		private double m22;

		private double offsetY;

		internal AffineProjection(double m11, double m12, double offsetX, 
			double m21, double m22, double offsetY)
		{
			this.m11 = m11;
			this.m12 = m12;
			this.offsetX = offsetX;
			this.m21 = m21;
			this.m22 = m22;
			this.offsetY = offsetY;
			// Right and Bottom are the lengths of the two matrix rows, which are the scale factors
			// of the mapping. For m11 3 and m12 4, Right is 5. They do not depend on the pixel, so
			// they are computed once.
			this.Result.Right = Math.Sqrt(m11 * m11 + m12 * m12);
			this.Result.Bottom = Math.Sqrt(m21 * m21 + m22 * m22);
		}

		internal override Bounds Transform(int x, int y)
		{
			this.Result.Left = this.m11 * (double)x + this.m12 * (double)y + this.offsetX;
			this.Result.Top = this.m21 * (double)x + this.m22 * (double)y + this.offsetY;
			return this.Result;
		}
	}

	/// <summary>
	/// class used to calculate the (source) coordinates for a given (destination) coordinate
	/// </summary>
	internal abstract class PointProjection
	{				

		internal abstract Bounds Transform(int x, int y);

		/// <summary>
		/// Reused by every call to Transform. Fields a call does not assign keep the values from
		/// earlier calls.
		/// </summary>
		internal Bounds Result = default(Bounds);
	}


	internal class ConicProjection : PointProjection
	{
		private double radiusX;

		private double radiusY;
				
		private double centerX;
		
		private double centerY;

		private double scaleY;
		
		private double scaleX;
		
		private int lastY;
		
		private double rowRadius;

		private double rowSourceY;

		internal ConicProjection(double sourceWidth, double sourceHeight, int width, int height)
		{
			this.radiusX = sourceWidth / 2.0;
			this.radiusY = sourceHeight / 2.0;
			this.centerX = (double)width / 2.0;
			this.centerY = (double)height / 2.0;
			// When the source half-height exceeds the destination half-height, the scale makes the
			// destination edge (y 0) map to source row 0. Otherwise 2*center/π makes the row where
			// the arcsine argument reaches 1 map to row 0.
			if (this.radiusY > this.centerY)
			{
				this.scaleY = this.centerY / Math.Asin(this.centerY / this.radiusY);
			}
			else
			{
				this.scaleY = (2.0 * this.centerY / 3.1415926535897931);
			}
			if (this.radiusX > this.centerX)
			{
				this.scaleX = this.centerX / Math.Asin(this.centerX / this.radiusX);
			}
			else
			{
				this.scaleX = (2.0 * this.centerX / 3.1415926535897931);
			}
			this.lastY = -1;
			this.Result.Right = 1.0;
			this.Result.Bottom = 1.0;
		}

		internal override Bounds Transform(int x, int y)
		{
			// lastY starts at -1 so the first call computes the row values. Later calls within the
			// same row reuse the arcsine, the source row and the row's half-width.
			if (y != this.lastY)
			{
				this.lastY = y;
				double num = (this.centerY - (double)y) / this.radiusY;
				if (num < -1.0 || num > 1.0)
				{
					this.rowSourceY = -1.0;
				}
				else
				{
					double num2 = Math.Asin(num);
					this.rowSourceY = this.centerY - this.scaleY * num2;
					// rowRadius is the half-width of the ellipse at this row. It shrinks toward
					// the top and bottom, so fewer columns have a source there.
					this.rowRadius = this.radiusX * Math.Cos(num2);
				}
			}
			// A row outside the ellipse stores -1 in Top and returns without touching Left.
			if ((this.Result.Top = this.rowSourceY) < 0.0)
			{
				return this.Result;
			}
			this.Result.Left = -1.0;
			double num3 = ((double)centerX - (double)x) / this.rowRadius;
			if (num3 < -1.0 || num3 > 1.0)
			{
				return this.Result;
			}
			// Example with width 100, source width 100 and y 50: scaleX is 100/π, about 31.83, and
			// rowRadius is 50. At x 75 the argument is -0.5, and Left is 50 + 31.83*0.5236, about
			// 66.67.
			this.Result.Left = (double)centerX - this.scaleX * Math.Asin(num3);
			return this.Result;
		}
	}

	internal class AzimuthalProjection : PointProjection
	{		

		private double radius;

		private double center;
	
		private double scale;
	
		private int lastY;
	
		private double rowSourceY;
	
		internal AzimuthalProjection(double sourceSize, int size)
		{
			this.radius = sourceSize / 2.0;
			this.center = (double)size / 2.0;
			if (this.radius > this.center)
			{
				this.scale = this.center / Math.Asin(this.center / this.radius);
			}
			else
			{
				this.scale = (2.0 * this.center / 3.1415926535897931);
			}
			this.lastY = -1;
			this.Result.Right = 1.0;
			this.Result.Bottom = 1.0;
		}

		internal override Bounds Transform(int x, int y)
		{
			if (y != this.lastY)
			{
				this.lastY = y;
				double num = (this.center - (double)y) / this.radius;
				if (num < -1.0 || num > 1.0)
				{
					this.rowSourceY = -1.0;
				}
				else
				{
					// Only the vertical axis is bent, using the same arcsine rule as
					// ConicProjection; Left passes x through unchanged.
					this.rowSourceY = this.center - this.scale * Math.Asin(num);
				}
			}
			if ((this.Result.Top = this.rowSourceY) < 0.0)
			{
				return this.Result;
			}
			this.Result.Left = (double)x;
			return this.Result;
		}
	}

	internal class TableProjection : PointProjection
	{			

		private double[] columnMap;

		internal TableProjection(double sourceSize, int size)
		{
			double num = sourceSize / 2.0;
			double num2 = (double)size / 2.0;
			double num3;
			if (num > num2)
			{
				num3 = num2 / Math.Asin(num2 / num);
			}
			else
			{
				num3 = (double)(2.0 * num2 / 3.1415926535897931);
			}
			// The horizontal arcsine mapping is precomputed once per column, with -1 for columns
			// outside the source radius. x must therefore lie in [0, size).
			this.columnMap = new double[size];
			for (int i = 0; i < size; i++)
			{
				double num4 = (num2 - (double)i) / num;
				if (num4 < -1.0 || num4 > 1.0)
				{
					this.columnMap[i] = -1.0;
				}
				else
				{
					this.columnMap[i] = num2 - num3 * Math.Asin(num4);
				}
			}
			this.Result.Right = 1.0;
			this.Result.Bottom = 1.0;
		}

		internal override Bounds Transform(int x, int y)
		{
			if ((this.Result.Left = this.columnMap[x]) < 0.0)
			{
				return this.Result;
			}
			this.Result.Top = (double)y;
			return this.Result;
		}
	}

	internal class LinearProjection : PointProjection
	{
		private double distance;

		private int width;

		private int height;

		internal LinearProjection(double distance, int width, int height)
		{
			this.distance = distance;
			this.height = height;
			this.width = width;
		}

		internal override Bounds Transform(int x, int y)
		{
			double num;
			if (this.distance > 0.0)
			{
				// With a positive distance, num is 1 on the bottom row (y equal to height) and
				// falls toward the top. It reaches 0 at y = height - distance. Rows above that get
				// a negative num and Left -1.
				num = (this.distance - (double)this.height + (double)y) / this.distance;
			}
			else
			{
				// With a negative distance the taper is reversed: num is 1 at y 0 and shrinks
				// downward. For distance -200, y 100 gives 0.5.
				num = (this.distance + (double)y) / this.distance;
			}
			if (num < 0.0)
			{
				this.Result.Left = -1.0;
			}
			else if (num == 0.0)
			{
				this.Result.Left = (double)(this.width / 2);
				this.Result.Right = (double)this.width;
			}
			else
			{
				this.Result.Right = 1.0 / num;
				// The centered span of width num*width is stretched across the full row. Example:
				// width 100, height 100, distance 200, y 0 gives num 0.5 and Right 2, so x 25 maps
				// to 0 and x 75 maps to 100.
				this.Result.Left = ((double)x - (double)this.width * (1.0 - num) / 2.0) * this.Result.Right;
			}
			this.Result.Top = (double)y;
			this.Result.Bottom = 1.0;
			return this.Result;
		}
	}

	internal class LinearTransposedProjection : PointProjection
	{	
		private double distance;

		private int width;

		private int height;


		internal LinearTransposedProjection(double distance, int width, int height)
		{
			this.distance = distance;
			this.height = height;
			this.width = width;
		}

		internal override Bounds Transform(int x, int y)
		{
			double num;
			if (this.distance > 0.0)
			{
				// This is LinearProjection with the axes swapped. With a positive distance, num is
				// 1 at column 0 and shrinks to the right; otherwise num is 1 at x equal to width.
				num = (this.distance - (double)x) / this.distance;
			}
			else
			{
				num = (this.distance + (double)this.width - (double)x) / this.distance;
			}
			if (num < 0.0)
			{
				this.Result.Top = -1.0;
			}
			else if (num == 0.0)
			{
				this.Result.Top = (double)(this.height / 2);
				this.Result.Bottom = (double)this.height;
			}
			else
			{
				this.Result.Bottom = 1.0 / num;
				// Vertical counterpart of the taper: the centered span of height num*height is
				// stretched by Bottom, 1/num, across the full column.
				this.Result.Top = ((double)y - (double)this.height * (1.0 - num) / 2.0) * this.Result.Bottom;
			}
			this.Result.Left = (double)x;
			this.Result.Right = 1.0;
			return this.Result;

		}
	}
}
