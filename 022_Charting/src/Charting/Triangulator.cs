/*
 * Builds a triangulation of scattered integer sample points and rasterizes it onto a regular grid
 * of values. The constructor sorts the sites by X then Y, drops repeated coordinates and runs a
 * divide-and-conquer Delaunay triangulation. The resulting edges go into the shared edges table,
 * and each site keeps one incident edge as its entry into a ring of edges. Fit must run after
 * construction. In smooth mode it first refines per-site derivative estimates from neighbors, then
 * CubicInterpolant visits every edge, finds the triangles on its two sides and writes linear or
 * cubic values into the grid cells inside each triangle.
 */
namespace Charting {
    using System;
    using System.Collections;

    internal class Triangulator {
        /// <summary>
        /// Set of live edges, used as keys with null values; AddEdge and RemoveEdge keep it in step
        /// with the linked rings, and CubicInterpolant walks its keys.
        /// </summary>
        private Hashtable edges = new Hashtable();
        /// <summary>
        /// Sorted sites with no repeated coordinates; stays null when there are fewer than two
        /// inputs or fewer than two distinct coordinates.
        /// </summary>
        private SitePoint[] sites;

        /// <summary>
        /// Sentinel with the same value as the -1e+100 that Evaluate returns for points outside the
        /// current triangle.
        /// </summary>
        internal const double NoValue = -1e+100;

        /// <summary>
        /// The three arrays are read in parallel by index, so ys and values need at least xs.Length
        /// entries.
        /// </summary>
        internal Triangulator(int[] xs, int[] ys, double[] values) {
            if (xs.Length < 2) return;
            sites = new SitePoint[xs.Length];
            for (int index = 0; index < xs.Length; index++) {
                sites[index] = new SitePoint(xs[index], ys[index], values[index]);
            }
            // Sorting by X then Y lets Triangulate split the array into left and right halves by
            // position, and it puts equal coordinates next to each other.
            Array.Sort(sites);
            // Finds the first adjacent pair with equal coordinates; if there is none, the array is
            // used as is. From there the compaction keeps a site only when it differs from its
            // predecessor, so the first of each run survives, e.g. sorted (1,1),(1,1),(2,0) leaves
            // (1,1),(2,0).
            for (int j = 1; j < sites.Length; j++) {
                if (sites[j - 1].Equals2(sites[j])) {
                    int count = j;
                    for (int k = j + 1; k < sites.Length; k++) {
                        if (!sites[k - 1].Equals2(sites[k])) {
                            sites[count++] = sites[k];
                        }
                    }
                    // All inputs share one coordinate, so no edge can be built.
                    if (count < 2) {
                        sites = null;
                        return;
                    }
                    SitePoint[] unique = new SitePoint[count];
                    Array.Copy(sites, 0, unique, 0, count);
                    sites = unique;
                    break;
                }
            }
            // Both earlier exits ensure at least two sites here, which the base cases of
            // Triangulate need.
            Triangulate(0, sites.Length - 1);
        }

        /// <summary>
        /// Sample point with integer coordinates and its value, plus the derivative estimates
        /// written by EstimateGradients and Edge, one incident edge used to enter its ring.
        /// </summary>
        private class SitePoint:IComparable {
            internal readonly int X;
            internal readonly int Y;
            internal readonly double Value;
            internal double DerivativeX;
            internal double DerivativeY;

            internal SitePoint(int x, int y, double value) {
                X = x;
                Y = y;
                Value = value;
                DerivativeX = 0;
                DerivativeY = 0;
                Edge = null;
            }

            internal QuadEdge Edge;

            public int CompareTo(object obj) {
                SitePoint other = (SitePoint) obj;
                if (X > other.X) return 1;
                if (X < other.X) return -1;
                if (Y > other.Y) return 1;
                if (Y < other.Y) return -1;
                return 0;
            }

            /// <summary>
            /// Compares coordinates only, as the duplicate scan needs; Value is ignored.
            /// </summary>
            public bool Equals2(object obj) {
                SitePoint other = (SitePoint) obj;
                return (this.X == other.X) && (this.Y == other.Y);
            }

            public override int GetHashCode() {
                return (this.X << 16) ^ (this.Y);
            }

            public override string ToString() {
                return "(" + X + ", " + Y + ")";
            }
        }

        /// <summary>
        /// Edge between two sites that also links it into the ring of edges around each endpoint.
        /// Around Origin, NextOrigin and NextDestination hold the next and previous edges; around
        /// Destination, PrevOrigin and Rotation hold them, as GetNext and GetPrevious show.
        /// </summary>
        private class QuadEdge {
            internal readonly SitePoint Origin;
            internal readonly SitePoint Destination;
            internal QuadEdge NextOrigin;
            internal QuadEdge PrevOrigin;
            internal QuadEdge NextDestination;
            internal QuadEdge Rotation;

            /// <summary>
            /// A null neighbor makes the edge its own ring at that end and sets that site's Edge to
            /// it. Otherwise the new edge goes right after originNeighbor around origin and right
            /// before destinationNeighbor around destination, and the adjacent edges are relinked
            /// to point at it.
            /// </summary>
            internal QuadEdge(SitePoint origin, SitePoint destination, QuadEdge originNeighbor, QuadEdge destinationNeighbor) {
                Origin = origin;
                Destination = destination;
                if (originNeighbor == null) {
                    NextDestination = origin.Edge = this;
                    NextOrigin = origin.Edge = this;
                } else {
                    NextOrigin = originNeighbor.GetNext(origin);
                    NextDestination = originNeighbor;
                    NextOrigin.SetPrevious(origin, this);
                    NextDestination.SetNext(origin, this);
                }
                if (destinationNeighbor == null) {
                    Rotation = destination.Edge = this;
                    PrevOrigin = this;
                } else {
                    Rotation = destinationNeighbor.GetPrevious(destination);
                    PrevOrigin = destinationNeighbor;
                    PrevOrigin.SetPrevious(destination, this);
                    Rotation.SetNext(destination, this);
                }
            }

            /// <summary>
            /// The test against Origin picks which pair of links to set, so site must be one of the
            /// two endpoints.
            /// </summary>
            private void SetNext(SitePoint site, QuadEdge edge) {
                if (site == Origin) {
                    NextOrigin = edge;
                } else {
                    PrevOrigin = edge;
                }
            }

            private void SetPrevious(SitePoint site, QuadEdge edge) {
                if (site == Origin) {
                    NextDestination = edge;
                } else {
                    Rotation = edge;
                }
            }

            internal QuadEdge GetNext(SitePoint site) {
                if (site == Origin) return NextOrigin;
                return PrevOrigin;
            }

            internal QuadEdge GetPrevious(SitePoint site) {
                if (site == Origin) return NextDestination;
                return Rotation;
            }

            internal SitePoint GetOther(SitePoint site) {
                if (site == Origin) return Destination;
                return Origin;
            }

            /// <summary>
            /// Unlinks this edge from both rings by joining its neighbors at each end. It first
            /// moves a site's Edge off this edge, so that ring walks still start from a linked
            /// edge.
            /// </summary>
            internal void Splice() {
                if (Origin.Edge == this) Origin.Edge = NextOrigin;
                if (Destination.Edge == this) Destination.Edge = PrevOrigin;
                NextOrigin.SetPrevious(Origin, NextDestination);
                NextDestination.SetNext(Origin, NextOrigin);
                PrevOrigin.SetPrevious(Destination, Rotation);
                Rotation.SetNext(Destination, PrevOrigin);
            }

            public override string ToString() {
                return Origin.ToString() + "-" + Destination.ToString();
            }
        }

        /// <summary>
        /// Every edge is created here, so the edges table matches the linked edges.
        /// </summary>
        private QuadEdge AddEdge(SitePoint origin, SitePoint destination, QuadEdge originNeighbor, QuadEdge destinationNeighbor) {
            QuadEdge edge = new QuadEdge(origin, destination, originNeighbor, destinationNeighbor);
            edges.Add(edge, null);
            return edge;
        }

        private void RemoveEdge(QuadEdge edge) {
            edges.Remove(edge);
            edge.Splice();
        }

        /// <summary>
        /// In-circle test on the lifted points (x, y, x²+y²), expanded with the 2x2 cross products
        /// c_ij and the squared lengths in long arithmetic. Example: p0=(0,0), p1=(2,0), p2=(0,2),
        /// p3=(1,1) give sq 0,4,4,2 and c12=4, c13=2, c23=-2, all others 0. The sum is
        /// -8+8+8=8&gt;0, so the result is true; Orientation(p0,p1,p2) is 1 and p3 lies inside
        /// their circle.
        /// </summary>
        private bool InCircle(SitePoint p0, SitePoint p1, SitePoint p2, SitePoint p3) {
            long x0 = p0.X;
            long y0 = p0.Y;
            long x1 = p1.X;
            long y1 = p1.Y;
            long x2 = p2.X;
            long y2 = p2.Y;
            long x3 = p3.X;
            long y3 = p3.Y;
            long sq0 = x0 * x0 + y0 * y0;
            long sq1 = x1 * x1 + y1 * y1;
            long sq2 = x2 * x2 + y2 * y2;
            long sq3 = x3 * x3 + y3 * y3;
            double c01 = x0 * y1 - y0 * x1;
            double c02 = x0 * y2 - y0 * x2;
            double c03 = x0 * y3 - y0 * x3;
            double c12 = x1 * y2 - y1 * x2;
            double c13 = x1 * y3 - y1 * x3;
            double c23 = x2 * y3 - y2 * x3;
            return (c01 * (sq2 - sq3) + c02 * (sq3 - sq1) + c03 * (sq1 - sq2) + c12 * (sq0 - sq3) + c13 * (sq2 - sq0) + c23 * (sq0 - sq1) > 0);
        }

        /// <summary>
        /// Returns the sign of twice the signed area, e.g. (0,0),(2,0),(0,2) give 4 and so 1;
        /// collinear points give 0. Long products keep int coordinates from overflowing.
        /// </summary>
        private int Orientation(SitePoint p0, SitePoint p1, SitePoint p2) {
            long y0 = p0.Y;
            long y1 = p1.Y;
            long y2 = p2.Y;
            long area = (p0.X) * (y1 - y2) + (p1.X) * (y2 - y0) + (p2.X) * (y0 - y1);
            if (area > 0) return 1;
            if (area < 0) return -1;
            return 0;
        }

        /// <summary>
        /// Two or three sites are joined directly. Larger ranges are split at the middle index,
        /// both halves are built, and the halves are then stitched along a common tangent, with
        /// edges deleted by in-circle tests.
        /// </summary>
        private void Triangulate(int low, int high) {
            if (low == high - 1) {
                AddEdge(sites[low], sites[high], null, null);
                return;
            }
            // Three sites form a path first-second-third, closed into a triangle unless they are
            // collinear. The closing edge goes after secondEdge around third and before firstEdge
            // around first.
            if (low == high - 2) {
                SitePoint first = sites[low];
                SitePoint second = sites[low + 1];
                SitePoint third = sites[high];
                QuadEdge secondEdge = AddEdge(second, third, null, null);
                QuadEdge firstEdge = AddEdge(first, second, null, secondEdge);
                if (Orientation(first, second, third) != 0) {
                    AddEdge(third, first, secondEdge, firstEdge);
                }
                return;
            }
            int middle = (low + high) >> 1;
            int upperStart = middle + 1;
            Triangulate(low, middle);
            Triangulate(upperStart, high);
            // sites[middle] is the left half's last site in sort order. The rotation stops where
            // the next edge turns positively relative to leftEdge, or at a collinear pair broken
            // by Y, giving the starting pair for the tangent search.
            SitePoint left = sites[middle];
            QuadEdge leftEdge = left.Edge, leftNext;
            while (true) {
                leftNext = leftEdge.GetNext(left);
                int turn = Orientation(leftNext.GetOther(left), left, leftEdge.GetOther(left));
                if (turn > 0) {
                    break;
                } else if (turn == 0 && leftEdge.GetOther(left).Y >= leftNext.GetOther(left).Y) {
                    break;
                }
                leftEdge = leftNext;
            }
            // The same search around the right half's first site, turning the other way.
            SitePoint right = sites[upperStart];
            QuadEdge rightEdge = right.Edge, rightPrev;
            while (true) {
                rightPrev = rightEdge.GetPrevious(right);
                long turn = Orientation(rightEdge.GetOther(right), right, rightPrev.GetOther(right));
                if (turn > 0) {
                    break;
                } else if (turn == 0 && rightEdge.GetOther(right).Y >= rightPrev.GetOther(right).Y) {
                    break;
                }
                rightEdge = rightPrev;
            }
            // Slides left and right along their halves until neither the next left site nor the
            // previous right site lies strictly on the negative side of left-right. Moving one end
            // can expose the other, so the passes repeat until neither end moves.
            bool changed = true;
            while (changed) {
                changed = false;
                while (Orientation(leftNext.GetOther(left), left, right) < 0) {
                    changed = true;
                    left = leftNext.GetOther(left);
                    leftEdge = leftNext;
                    leftNext = leftEdge.GetNext(left);
                }
                while (Orientation(left, right, rightPrev.GetOther(right)) < 0) {
                    changed = true;
                    right = rightPrev.GetOther(right);
                    rightEdge = rightPrev;
                    rightPrev = rightEdge.GetPrevious(right);
                }
            }
            // Base edge, linked after leftEdge at left and before rightEdge at right.
            AddEdge(left, right, leftEdge, rightEdge);
            // Each pass takes a candidate on each side that lies on the negative side of the
            // current base. It deletes existing edges while the following site falls inside the
            // circle through the base and the candidate, then adds one cross edge to the chosen
            // candidate. It stops when neither side has a candidate.
            while (true) {
                SitePoint leftCandidate = leftEdge.GetOther(left);
                if (Orientation(right, left, leftCandidate) < 0) {
                    do {
                        QuadEdge leftPrev = leftEdge.GetPrevious(left);
                        SitePoint nextCandidate = leftPrev.GetOther(left);
                        if (Orientation(right, left, nextCandidate) >= 0) break;
                        if (!InCircle(left, right, leftCandidate, nextCandidate)) break;
                        RemoveEdge(leftEdge);
                        leftEdge = leftPrev;
                        leftCandidate = nextCandidate;
                    } while (true);
                } else leftCandidate = null;
                SitePoint rightCandidate = rightEdge.GetOther(right);
                if (Orientation(rightCandidate, right, left) < 0) {
                    do {
                        QuadEdge rightNext = rightEdge.GetNext(right);
                        SitePoint nextCandidate = rightNext.GetOther(right);
                        if (Orientation(nextCandidate, right, left) >= 0) break;
                        if (!InCircle(left, right, rightCandidate, nextCandidate)) break;
                        RemoveEdge(rightEdge);
                        rightEdge = rightNext;
                        rightCandidate = nextCandidate;
                    } while (true);
                } else rightCandidate = null;
                if (leftCandidate == null && rightCandidate == null) {
                    return;
                } else if (leftCandidate == null || rightCandidate != null && InCircle(right, leftCandidate, left, rightCandidate)) {
                    rightEdge = rightEdge.GetNext(rightCandidate);
                    right = rightCandidate;
                } else {
                    leftEdge = leftEdge.GetPrevious(leftCandidate);
                    left = leftCandidate;
                }
                AddEdge(left, right, leftEdge, rightEdge);
            }
        }

        /// <summary>
        /// Works in passes until the largest change in a pass is at most tolerance or maxIterations
        /// passes are done, and returns that last largest change. Sites are updated in place, so
        /// later sites in a pass already see new neighbor values, Gauss–Seidel style.
        /// </summary>
        private double EstimateGradients(SitePoint[] points, double tolerance, int maxIterations) {
            // Starts above tolerance, so at least one pass runs when maxIterations is positive.
            double maxChange = tolerance + 1;
            while (maxChange > tolerance && maxIterations-- > 0) {
                maxChange = 0;
                for (int j = 0; j < points.Length; j++) {
                    SitePoint site = points[j];
                    double x = site.X;
                    double y = site.Y;
                    double value = site.Value;
                    double gradX = site.DerivativeX;
                    double gradY = site.DerivativeY;
                    double sxx = 0;
                    double sxy = 0;
                    double syy = 0;
                    double rhsX = 0;
                    double rhsY = 0;
                    // Walks the site's ring from site.Edge until it returns there, visiting each
                    // incident edge once.
                    for (QuadEdge edge = site.Edge; ; ) {
                        SitePoint neighbor = edge.GetOther(site);
                        double dx = neighbor.X - x;
                        double dy = neighbor.Y - y;
                        double dx2 = dx * dx;
                        double dy2 = dy * dy;
                        double distSq = dx2 + dy2;
                        // The weight is distance cubed, so far neighbors count less: offset (3,4)
                        // gives distSq 25 and weight 125, adding 9/125 to sxx.
                        double weight = distSq * Math.Sqrt(distSq);
                        sxx += dx2 / weight;
                        sxy += dx * dy / weight;
                        syy += dy2 / weight;
                        // Compares 1.5 times the value change along the edge with the slope from
                        // half the neighbor's derivative plus this site's current one.
                        double residual = (1.5 * (neighbor.Value - value) - ((neighbor.DerivativeX / 2 + gradX) * dx + (neighbor.DerivativeY / 2 + gradY) * dy)) / weight;
                        rhsX += residual * dx;
                        rhsY += residual * dy;
                        QuadEdge next = edge.GetNext(site);
                        edge = next;
                        if (next == site.Edge) break;
                    }
                    // Solves [sxx sxy; sxy syy]·(deltaX, deltaY) = (rhsX, rhsY): deltaY by
                    // Cramer's rule, then deltaX from the first row.
                    double deltaY = (sxx * rhsY - sxy * rhsX) / (sxx * syy - sxy * sxy);
                    double deltaX = (rhsX - sxy * deltaY) / sxx;
                    maxChange = Math.Max(maxChange, Math.Max(Math.Abs(deltaX), Math.Abs(deltaY)));
                    site.DerivativeX = gradX + deltaX;
                    site.DerivativeY = gradY + deltaY;
                }
            }
            return maxChange;
        }

        /// <summary>
        /// grid is row-major with columns entries per row; cell (row, column) stands for the point
        /// (column*step, row*step) in site coordinates.
        /// </summary>
        internal void Fit(double[] grid, int columns, int step, bool smooth) {
            if (MathUtil.GetLength(sites) <= 0) {
                return;
            }
            if (smooth) {
                // With tolerance 0, passes stop when the largest change is exactly 0 or after four
                // passes.
                EstimateGradients(sites, 0, 4);
            }
            // All filling happens in the constructor; the instance is not kept.
            new CubicInterpolant(edges, grid, columns, step, smooth);
        }

        /// <summary>
        /// ProcessEdge sets vertexA, vertexB and vertexC, PrepareTriangle derives the per-triangle
        /// fields from them, and Evaluate reads those fields. The calls share this state, so they
        /// must run in that order for one triangle at a time.
        /// </summary>
        private class CubicInterpolant {
            /// <summary>
            /// Keys of triangles already filled, so a triangle reached from each of its three edges
            /// is drawn once.
            /// </summary>
            private Hashtable processedTriangles;
            private double[] grid;
            private int columns;
            private int rows;
            private int step;
            private bool linear;
            private double[] edgeX = new double[3];
            private double[] edgeY = new double[3];
            private double[] ratios = new double[3];
            private SitePoint vertexA;
            private SitePoint vertexB;
            private SitePoint vertexC;
            private double invX1;
            private double invX2;
            private double invY1;
            private double invY2;

            internal CubicInterpolant(Hashtable edges, double[] grid, int columns, int step, bool smooth) {
                processedTriangles = new Hashtable(edges.Count);
                this.grid = grid;
                this.columns = columns;
                rows = this.grid.Length / this.columns;
                this.step = step;
                linear = !smooth;
                foreach (QuadEdge edge in edges.Keys) {
                    ProcessEdge(edge);
                }
            }

            /// <summary>
            /// Checks the triangle on each side of the edge. C is the far end of the next (then
            /// previous) edge around A, and it counts only when the next (previous) edge around C
            /// leads back to B. A ring holding only this edge gives C equal to B and is skipped.
            /// </summary>
            private void ProcessEdge(QuadEdge edge) {
                vertexA = edge.Origin;
                vertexB = edge.Destination;
                QuadEdge neighbor = edge.GetNext(vertexA);
                vertexC = neighbor.GetOther(vertexA);
                if (vertexC != vertexA && vertexC != vertexB && neighbor.GetNext(vertexC).GetOther(vertexC) == vertexB) {
                    // The key packs the coordinate sums, which are the same for any vertex order,
                    // e.g. A(0,0), B(4,0), C(0,4) give (4<<16)+4 = 262148.
                    long key = ((long) (vertexA.X + vertexB.X + vertexC.X) << 16) + (vertexA.Y + vertexB.Y + vertexC.Y);
                    if (!processedTriangles.ContainsKey(key)) {
                        processedTriangles.Add(key, null);
                        FillTriangle();
                    }
                }
                neighbor = edge.GetPrevious(vertexA);
                vertexC = neighbor.GetOther(vertexA);
                if (vertexC != vertexA && vertexC != vertexB && neighbor.GetPrevious(vertexC).GetOther(vertexC) == vertexB) {
                    long otherKey = ((long) (vertexA.X + vertexB.X + vertexC.X) << 16) + (vertexA.Y + vertexB.Y + vertexC.Y);
                    if (!processedTriangles.ContainsKey(otherKey)) {
                        processedTriangles.Add(otherKey, null);
                        FillTriangle();
                    }
                }
            }

            private void FillTriangle() {
                if (!PrepareTriangle()) return;
                // Grid range over the bounding box: the top index is floor(max/step) clamped to
                // the last index, and the bottom index is ceiling(min/step) clamped to 0. E.g.
                // step 4 with X from 5 to 14 gives columns 2..3, that is x = 8 and 12.
                int maxColumn = Math.Min(columns - 1, Math.Max(Math.Max(vertexA.X, vertexB.X), vertexC.X) / step);
                int minColumn = Math.Max(0, (Math.Min(Math.Min(vertexA.X, vertexB.X), vertexC.X) + step - 1) / step);
                int maxRow = Math.Min(rows - 1, Math.Max(Math.Max(vertexA.Y, vertexB.Y), vertexC.Y) / step);
                int minRow = Math.Max(0, (Math.Min(Math.Min(vertexA.Y, vertexB.Y), vertexC.Y) + step - 1) / step);
                for (int row = minRow; row <= maxRow; row++) {
                    int offset = row * columns;
                    int y = row * step;
                    // A triangle meets a row in one run, so the scan finds the first inside
                    // column, fills forward until the first outside one, then ends the row.
                    for (int column = minColumn; column <= maxColumn; column++) {
                        double value = Evaluate(column * step, y);
                        if (value != -1e+100) {
                            grid[offset + column] = value;
                            for (int next = column + 1; next <= maxColumn; next++) {
                                double nextValue = Evaluate(next * step, y);
                                if (nextValue == -1e+100) break;
                                grid[offset + next] = nextValue;
                            }
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Side i is the vector opposite vertex i (A, B, C), and det is a cross product equal
            /// to twice the signed area. Zero means collinear vertices, and the triangle is
            /// skipped. The inv fields map an offset from A to barycentric weights, and ratios hold
            /// 3·(len of the next side − len of the one after)/len of side i, using squared
            /// lengths.
            /// </summary>
            private bool PrepareTriangle() {
                edgeX[0] = vertexC.X - vertexB.X;
                edgeX[1] = vertexA.X - vertexC.X;
                edgeX[2] = vertexB.X - vertexA.X;
                edgeY[0] = vertexC.Y - vertexB.Y;
                edgeY[1] = vertexA.Y - vertexC.Y;
                edgeY[2] = vertexB.Y - vertexA.Y;
                double det = edgeX[0] * edgeY[1] - edgeX[1] * edgeY[0];
                if (det == 0) return false;
                invX1 = edgeX[1] / det;
                invX2 = edgeX[2] / det;
                invY1 = edgeY[1] / det;
                invY2 = edgeY[2] / det;
                double len0 = edgeX[0] * edgeX[0] + edgeY[0] * edgeY[0];
                double len1 = edgeX[1] * edgeX[1] + edgeY[1] * edgeY[1];
                double len2 = edgeX[2] * edgeX[2] + edgeY[2] * edgeY[2];
                ratios[0] = 3 * (len1 - len2) / len0;
                ratios[1] = 3 * (len2 - len0) / len1;
                ratios[2] = 3 * (len0 - len1) / len2;
                return true;
            }

            /// <summary>
            /// Rounds to a multiple of 2^-50 so round-off noise near zero becomes exact: 1e-17
            /// times 2^50 is about 0.011, which rounds to 0.
            /// </summary>
            private double Snap(double value) {
                return Math.Round(value * (1L << 50)) / (1L << 50);
            }

            /// <summary>
            /// u and v are the weights of B and C, and w is the weight of A. With A(0,0), B(4,0),
            /// C(0,4), det is 16 and point (1,2) gives u=4/16=0.25, v=8/16=0.5, w=0.25. A weight
            /// below -1e-6 returns the sentinel. The slack lets both triangles on a shared side
            /// write its points, and the later write stays.
            /// </summary>
            private double Evaluate(int px, int py) {
                double offsetX = px - vertexA.X;
                double offsetY = py - vertexA.Y;
                double u = Snap(invX1 * offsetY - invY1 * offsetX);
                if (u < -1e-6) return -1e+100;
                double v = Snap(invX2 * offsetY - invY2 * offsetX);
                if (v < -1e-6) return -1e+100;
                double w = 1 - u - v;
                if (w < -1e-6) return -1e+100;
                if (linear) {
                    // Equal vertex values return that value exactly, avoiding round-off in the
                    // weighted sum.
                    if (vertexA.Value == vertexB.Value && vertexB.Value == vertexC.Value) {
                        return vertexA.Value;
                    }
                    return w * vertexA.Value + u * vertexB.Value + v * vertexC.Value;
                }
                // The cubic terms are built around the smallest barycentric coordinate, and vertex
                // derivatives enter through coefficients on the side vectors. At a vertex, e.g.
                // w=1 and u=v=0, the smallest weight is 0 and every product term vanishes, so the
                // result is that vertex's Value.
                double uv = u * v;
                double vw = v * w;
                double wu = w * u;
                double least = w <= u ? (w <= v ? w : v) : (u <= v ? u : v);
                double half = least * least / 2;
                double third = least / 3;
                double corrW, corrU, corrV;
                if (least == w) {
                    corrW = (uv + 5 * half / 3) * w - half;
                    corrU = half * (v - third);
                    corrV = half * (u - third);
                } else if (least == u) {
                    corrU = (vw + 5 * half / 3) * u - half;
                    corrV = half * (w - third);
                    corrW = half * (v - third);
                } else {
                    corrV = (wu + 5 * half / 3) * v - half;
                    corrW = half * (u - third);
                    corrU = half * (w - third);
                }
                double q0 = Snap((u - v) * uv + ratios[0] * corrW - corrU + corrV);
                double q1 = Snap((v - w) * vw + ratios[1] * corrU - corrV + corrW);
                double q2 = Snap((w - u) * wu + ratios[2] * corrV - corrW + corrU);
                double sumA = q0 + uv;
                double diffA = q0 - uv;
                double sumB = q1 + vw;
                double diffB = q1 - vw;
                double sumC = q2 + wu;
                double diffC = q2 - wu;
                double weightA = w + q2 - q1;
                double weightB = u + q0 - q2;
                double weightC = v + q1 - q0;
                double coefXA = edgeX[2] * sumC + edgeX[1] * diffB;
                double coefXB = edgeX[0] * sumA + edgeX[2] * diffC;
                double coefXC = edgeX[1] * sumB + edgeX[0] * diffA;
                double coefYA = edgeY[2] * sumC + edgeY[1] * diffB;
                double coefYB = edgeY[0] * sumA + edgeY[2] * diffC;
                double coefYC = edgeY[1] * sumB + edgeY[0] * diffA;
                double correction = (coefXA * vertexA.DerivativeX + coefXB * vertexB.DerivativeX + coefXC * vertexC.DerivativeX +
                    coefYA * vertexA.DerivativeY + coefYB * vertexB.DerivativeY + coefYC * vertexC.DerivativeY) / 2;
                // A flat triangle with zero derivative correction returns its value exactly.
                if (0.0 == correction && vertexA.Value == vertexB.Value && vertexB.Value == vertexC.Value) {
                    return vertexA.Value;
                }
                return weightA * vertexA.Value + weightB * vertexB.Value + weightC * vertexC.Value + correction;
            }
        }
    }
}
