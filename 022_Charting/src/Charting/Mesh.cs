/*
 * Owns the points and facets of a 3D mesh and turns them into screen coordinates and shading.
 * Points are registered in three lists, and ApplyAllTransforms runs each list through its own
 * transform: projection, plain transform or normal transform. Facets created here register
 * themselves with their edges, so an edge can reach the faces on both of its sides. MapToScreenX/Y
 * and ComputeBrightness are the services Facet.Draw calls. MergeFrontOutline uses the edge–face
 * links to merge the front-facing facets into one outline.
 */
using System;
using System.Collections;

namespace Charting
{
	internal class Mesh
	{
		internal const double Epsilon = 0.001;

		private double offsetX;

		private double offsetY;

		private double offsetZ;

		private Matrix3 transform;

		private Matrix3 normalTransform;

		private double screenOffsetX;

		private double screenOffsetY;

		private ArrayList fixedPoints = new ArrayList();

		private ArrayList movingPoints = new ArrayList();

		private ArrayList anchorPoints = new ArrayList();

		private ArrayList facets = new ArrayList();

		/// <summary>
		/// The default ambient and light intensity are both 0.5, so a fully lit face with unit
		/// coefficients reaches brightness 1.0.
		/// </summary>
		private double ambientLight = 0.5;

		private double lightIntensity = 0.5;

		private Vector3 lightDirection = new Vector3(0.0, 0.0, 1.0).Normalize();

		private Vector3 viewDirection = new Vector3(0.0, 0.0, 1.0).Normalize();

		/// <summary>
		/// This default is far above the 1,000,000 threshold in ProjectPoint, so no perspective is
		/// applied.
		/// </summary>
		private double viewDistance = 1E+100;

		private double scaleX = 1.0;

		private double scaleY = 1.0;

		internal Mesh()
		{
		}

		internal void SetScreenMapping(double xScale, double yScale, double xOffset, double yOffset)
		{
			this.scaleX = xScale;
			this.scaleY = yScale;
			this.screenOffsetX = xOffset;
			this.screenOffsetY = yOffset;
		}

		internal void SetLightDirection(double x, double y, double z)
		{
			this.lightDirection = new Vector3(x, y, z).Normalize();
		}

		internal void SetViewDirection(double x, double y, double z)
		{
			this.viewDirection = new Vector3(x, y, z).Normalize();
		}

		internal Vector3 AddFixedPoint(double x, double y, double z)
		{
			Vector3 point = new Vector3(x, y, z);
			int index = this.fixedPoints.Add(point);
			return point;
		}

		internal Vector3 AddMovingPoint(double x, double y, double z)
		{
			Vector3 point = new Vector3(x, y, z);
			int index = this.movingPoints.Add(point);
			return point;
		}

		internal Vector3 AddAnchorPoint(double x, double y, double z)
		{
			Vector3 point = new Vector3(x, y, z);
			int index = this.anchorPoints.Add(point);
			return point;
		}

		internal Edge CreateEdge(Vector3 start, Vector3 end, int color)
		{
			return new Edge(start, end, color);
		}

		internal Facet AddFacet(Edge[] edges, Vector3[] points, int color)
		{
			// Each edge is handed the facet so it can later report it as LeftFace or RightFace.
			Facet facet = new Facet(edges, points, color);
			for (int i = 0; i < edges.Length; i++)
			{
				edges[i].AddFace(facet);
			}
			int index = this.facets.Add(facet);
			return facet;
		}

		internal Facet AddFacet(Edge[] edges, int color)
		{
			return this.AddFacet(edges, null, color);
		}

		internal void SetTranslation(double x, double y, double z)
		{
			this.offsetX = x;
			this.offsetY = y;
			this.offsetZ = z;
		}

		internal void SetTransform(Matrix3 matrix)
		{
			this.transform = new Matrix3(matrix);
			// Normals use the inverse-transpose of the transform, which is what keeps them
			// perpendicular under non-uniform scaling.
			this.normalTransform = new Matrix3(matrix).Invert().Transpose();
		}

		internal Matrix3 GetViewTransform()
		{
			return this.transform;
		}

		internal void SetViewDistance(double distance)
		{
			this.viewDistance = distance;
		}

		internal double GetViewDistance()
		{
			return this.viewDistance;
		}

		internal void ApplyAllTransforms()
		{
			for (int i = 0; i < this.fixedPoints.Count; i++)
			{
				this.ProjectPoint((Vector3)this.fixedPoints[i]);
			}
			int j = 0;
			while (j < this.movingPoints.Count)
			{
				this.TransformPoint((Vector3)this.movingPoints[j]);
				j++;
			}
			for (int k = 0; k < this.anchorPoints.Count; k++)
			{
				this.InverseTransformPoint((Vector3)this.anchorPoints[k]);
			}
		}

		internal Vector3 ProjectPoint(Vector3 point)
		{
			Vector3 translated = point.Add(this.offsetX, this.offsetY, this.offsetZ);
			if (this.transform != null)
			{
				this.transform.Transform(point);
			}
			if (this.viewDistance < 1000000.0)
			{
				// Perspective scaling: with distance 10 and Z 2, X and Y are multiplied by 10/8 =
				// 1.25. A point exactly at the view distance gets the factor 100 rather than a
				// division by zero.
				double factor = (this.viewDistance == point.Z) ? 100.0 : (this.viewDistance / (this.viewDistance - point.Z));
				point.X *= factor;
				point.Y *= factor;
			}
			return point;
		}

		internal Vector3 TransformPoint(Vector3 point)
		{
			if (this.transform != null)
			{
				Vector3 transformed = this.transform.Transform(point);
			}
			return point;
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			if (this.normalTransform != null)
			{
				Vector3 transformed = this.normalTransform.Transform(point).Normalize();
			}
			return point;
		}

		internal double MapToScreenX(double x)
		{
			// A linear mapping: with scale 2 and offset 50, x = 3 maps to 56.
			return x * this.scaleX + this.screenOffsetX;
		}

		internal double MapToScreenY(double y)
		{
			return y * this.scaleY + this.screenOffsetY;
		}

		internal void DrawLine(ChartDirector.DrawArea drawArea, Vector3 start, Vector3 end, int color, int lineWidth)
		{
			drawArea.line(this.MapToScreenX(start.X), this.MapToScreenY(start.Y), this.MapToScreenX(end.X), this.MapToScreenY(end.Y), color, lineWidth);
		}

		internal double ComputeBrightness(Vector3 normal, double ambient, double diffuse, double specular, double shininess)
		{
			double brightness = this.ambientLight * ambient;
			double cosine = normal.Dot(this.lightDirection);
			// When the light is behind the surface relative to the sign of diffuse, only the
			// ambient term is returned.
			if ((cosine < 0.0 && diffuse >= 0.0) || (cosine > 0.0 && diffuse < 0.0))
			{
				return brightness;
			}
			brightness += cosine * diffuse * this.lightIntensity;
			double twiceCosine = 2.0 * cosine;
			// Dots the view direction with the light's mirror reflection 2(N·L)N − L. With the
			// normal, the light and the view all along +Z, the reflection is 1. Ambient 1, diffuse
			// 1 and specular 1 then give 0.5 + 0.5 + 0.5 = 1.5.
			double reflection = this.viewDirection.Dot(twiceCosine * normal.X - this.lightDirection.X, twiceCosine * normal.Y - this.lightDirection.Y, twiceCosine * normal.Z - this.lightDirection.Z);
			if (reflection > 0.0)
			{
				brightness += Math.Pow(reflection, shininess) * specular * this.lightIntensity;
			}
			return brightness;
		}

		internal ArrayList MergeFrontOutline(ArrayList facetList)
		{
			// Used as a set of front-facing facets that have not yet been merged into the outline.
			Hashtable pending = new Hashtable();
			int i = 0;
			while (i < facetList.Count)
			{
				Facet facet = (Facet)facetList[i];
				if (facet.IsFrontFacing())
				{
					pending[facet] = null;
				}
				i++;
			}
			if (pending.Count == 0)
			{
				return null;
			}
			ArrayList outline = null;
			// The outline starts as the edge loop of the first front-facing facet in list order.
			int j = 0;
			while (j < facetList.Count)
			{
				Facet firstFacet = (Facet)facetList[j];
				if (pending.ContainsKey(firstFacet))
				{
					outline = new ArrayList(firstFacet.Edges);
					pending.Remove(firstFacet);
					break;
				}
				j++;
			}
			int k = 0;
			while (k < outline.Count && 0 < pending.Count)
			{
				Edge edge = (Edge)outline[k];
				if (edge.LeftFace != null && edge.RightFace != null)
				{
					Facet neighbor = null;
					if (pending.ContainsKey(edge.LeftFace))
					{
						neighbor = edge.LeftFace;
					}
					else
					{
						if (pending.ContainsKey(edge.RightFace))
						{
							neighbor = edge.RightFace;
						}
					}
					if (neighbor != null)
					{
						pending.Remove(neighbor);
						Edge[] neighborEdges = neighbor.Edges;
						// The shared edge is replaced by the neighbour's other edges, starting
						// after it and wrapping around. For outline [a,b,c] and a neighbour with
						// edges [b,d,e], this gives [a,d,e,c]. Stepping k back means the next pass
						// re-examines the first inserted edge.
						int position = Array.IndexOf<Edge>(neighborEdges, edge);
						if (position >= 0)
						{
							outline.RemoveAt(k);
							k--;
							for (int l = 1; l < neighborEdges.Length; l++)
							{
								outline.Insert(k + l, neighborEdges[(position + l) % neighborEdges.Length]);
							}
						}
					}
				}
				k++;
			}
			if (outline.Count < 3)
			{
				return null;
			}
			int previous = outline.Count - 1;
			int remaining = outline.Count;
			for (int m = 0; m < outline.Count && outline[m] != null; m++)
			{
				// An edge that appears twice in a row is a seam walked out and back, so both
				// copies are cancelled. The previous index then steps back to the last edge that
				// was not cancelled.
				if (outline[m] != outline[previous])
				{
					previous = m;
				}
				else
				{
					outline[m] = null;
					outline[previous] = null;
					remaining -= 2;
					if (remaining < 2)
					{
						break;
					}
					while (outline[previous] == null)
					{
						previous--;
						if (previous < 0)
						{
							previous = outline.Count - 1;
						}
					}
				}
			}
			if (remaining < 3)
			{
				return null;
			}
			// Moves the surviving edges to the front in their original order, then trims the list
			// to that count.
			if (remaining != outline.Count)
			{
				int target = 0;
				for (int n = 0; n < outline.Count; n++)
				{
					if (outline[n] != null)
					{
						outline[target++] = outline[n];
					}
				}
				outline.RemoveRange(remaining, outline.Count - remaining);
			}
			return outline;
		}
	}
}
