/*
 * Holds one polygon face of a 3D mesh as a closed loop of edges, with optional per-vertex normals,
 * a base color and lighting coefficients. Vertices are never stored directly: each corner is the
 * vertex two consecutive edges share. Draw uses that loop to fill either one flat-shaded polygon
 * or a fan of smoothly shaded triangles, setting IsDrawn as it goes. AddOutline reads IsDrawn on
 * neighbouring facets and marks the edges it emits as boundary edges, so it depends on the order
 * facets are drawn in.
 */
using System;

namespace Charting
{
	internal class Facet
	{
		internal Edge[] Edges;

		internal Vector3[] Points;

		internal int GroupIndex;

		internal int BaseColor;

		internal double Ambient;

		internal double Diffuse;

		internal double Specular;

		internal double Shininess;

		internal IChartLayer Shader;

		internal int RenderMode;

		private Vector3 normal;

		internal bool IsDrawn;

		internal Facet(Edge[] edges, Vector3[] points, int color)
		{
			// Both arrays are cloned, and an empty points array is stored as null.
			this.Edges = (Edge[])edges.Clone();
			Vector3[] pointsCopy;
			if (MathUtil.ArrayLength((Array)points) != 0)
			{
				pointsCopy = (Vector3[])points.Clone();
			}
			else
			{
				pointsCopy = null;
			}
			this.Points = pointsCopy;
			// Defaults give full ambient and diffuse response with no specular highlight.
			this.GroupIndex = -1;
			this.BaseColor = color;
			this.Shader = null;
			this.Ambient = 1.0;
			this.Diffuse = 1.0;
			this.Specular = 0.0;
			this.Shininess = 0.0;
			this.RenderMode = 0;
		}

		/// <summary>
		/// A negative argument leaves that coefficient unchanged, so SetLighting(-1, 0.5, -1, -1)
		/// changes only Diffuse.
		/// </summary>
		internal void SetLighting(double ambient, double diffuse, double specular, double shininess)
		{
			if (ambient >= 0.0)
			{
				this.Ambient = ambient;
			}
			if (diffuse >= 0.0)
			{
				this.Diffuse = diffuse;
			}
			if (specular >= 0.0)
			{
				this.Specular = specular;
			}
			if (shininess >= 0.0)
			{
				this.Shininess = shininess;
			}
		}

		internal void SetShader(IChartLayer shader)
		{
			this.Shader = shader;
		}

		internal Vector3 GetNormal()
		{
			// The normal is computed on the first call and then cached.
			if (this.normal == null)
			{
				// Newell's method over the corner loop. Corners (0,0,0), (1,0,0), (0,1,0),
				// counter-clockwise in XY, sum to (0,0,1), so that facet faces the viewer.
				Vector3 previous = this.Edges[0].SharedVertex(this.Edges[this.Edges.Length - 1]);
				double normalX = 0.0;
				double normalY = 0.0;
				double normalZ = 0.0;
				for (int i = 0; i < this.Edges.Length; i++)
				{
					Vector3 current = this.Edges[i].SharedVertex(this.Edges[(i + 1) % this.Edges.Length]);
					normalX += (previous.Y - current.Y) * (previous.Z + current.Z);
					normalY += (previous.Z - current.Z) * (previous.X + current.X);
					normalZ += (previous.X - current.X) * (previous.Y + current.Y);
					previous = current;
				}
				this.normal = new Vector3(normalX, normalY, normalZ).Normalize();
			}
			return this.normal;
		}

		internal bool IsFrontFacing()
		{
			// The 0.001 margin keeps nearly edge-on facets from counting as front-facing.
			return this.GetNormal().Z > 0.001;
		}

		internal bool IsBackFacing()
		{
			return this.GetNormal().Z < 0.001;
		}

		internal void Draw(Mesh mesh, ChartDirector.DrawArea drawArea)
		{
			this.IsDrawn = true;
			double[] xCoords = new double[this.Edges.Length];
			double[] yCoords = new double[xCoords.Length];
			for (int i = 0; i < this.Edges.Length; i++)
			{
				Edge edge = this.Edges[i];
				Edge[] edges = this.Edges;
				// Corner i is the vertex edge i shares with the edge before it, wrapping to the
				// last edge when i is 0.
				int previousIndex = ((i == 0) ? (this.Edges.Length - 1) : (i - 1));
				Edge previousEdge = edges[previousIndex];
				Vector3 vertex = edge.SharedVertex(previousEdge);
				xCoords[i] = mesh.MapToScreenX(vertex.X);
				yCoords[i] = mesh.MapToScreenY(vertex.Y);
			}
			// Without one normal per edge, the facet is filled flat with a single color, taken
			// from the shader or from the face normal.
			if (MathUtil.ArrayLength((Array)this.Points) != this.Edges.Length)
			{
				int color;
				if (this.Shader != null)
				{
					color = this.Shader.Draw(mesh, drawArea, this);
				}
				else
				{
					double brightness = mesh.ComputeBrightness(this.GetNormal(), this.Ambient, this.Diffuse, this.Specular, this.Shininess);
					color = drawArea.adjustBrightness(this.BaseColor, brightness);
				}
				drawArea.DrawPolygonArrays(xCoords, yCoords, color);
				if (this.Shader != null)
				{
					// The shader gets a second call after the fill, with the color it returned.
					this.Shader.Draw(drawArea, color);
				}
				return;
			}
			double firstBrightness = 0.0;
			double previousBrightness = 0.0;
			// With per-vertex normals, the polygon is split into a fan around corner 0. A quad
			// draws triangles (0,1,2) and (0,2,3), each carrying the brightness computed at its
			// corners.
			for (int n = 0; n < this.Edges.Length; n++)
			{
				double pointBrightness = mesh.ComputeBrightness(this.Points[n], this.Ambient, this.Diffuse, this.Specular, this.Shininess);
				if (n >= 2)
				{
					drawArea.DrawPolygonCoords(xCoords[0], yCoords[0], firstBrightness, xCoords[n - 1], yCoords[n - 1], previousBrightness, xCoords[n], yCoords[n], pointBrightness, this.BaseColor);
				}
				previousBrightness = pointBrightness;
				if (n == 0)
				{
					firstBrightness = pointBrightness;
				}
			}
		}

		internal void AddOutline(PolygonSet polygons, Mesh mesh)
		{
			// Edges between smooth-shaded facets of the same group, facing the same way, are left
			// out of the outline.
			bool smoothGroup = MathUtil.ArrayLength((Array)this.Points) == this.Edges.Length && this.GroupIndex > 0;
			bool frontFacing = this.IsFrontFacing();
			for (int i = 0; i < this.Edges.Length; i++)
			{
				Edge edge = this.Edges[i];
				// Edges whose Index is -16777216, and edges already emitted as boundaries, are
				// skipped.
				if (edge.Index != -16777216 && !edge.IsBoundary)
				{
					Facet neighbor = (edge.LeftFace == this) ? edge.RightFace : edge.LeftFace;
					if (neighbor != null && !neighbor.IsDrawn)
					{
						// While the neighbour is not yet drawn, an edge is emitted only if this
						// facet faces front and the neighbour faces back.
						if (!frontFacing)
						{
							continue;
						}
						if (neighbor.IsFrontFacing())
						{
							continue;
						}
					}
					if (smoothGroup)
					{
						bool sameGroup = neighbor != null && this.GroupIndex == neighbor.GroupIndex && frontFacing == neighbor.IsFrontFacing();
						if (sameGroup)
						{
							continue;
						}
					}
					// The edge is oriented to end at the corner it shares with the next edge,
					// keeping the loop's winding direction.
					Vector3 end = edge.SharedVertex(this.Edges[(i + 1) % this.Edges.Length]);
					Vector3 start = (edge.End == end) ? edge.Start : edge.End;
					polygons.AddEdge(mesh.MapToScreenX(start.X), mesh.MapToScreenY(start.Y), mesh.MapToScreenX(end.X), mesh.MapToScreenY(end.Y));
					// Marking the edge stops the neighbouring facet from emitting it again.
					edge.IsBoundary = true;
				}
			}
		}
	}
}
