/*
 * Rasterizes triangles whose shade varies linearly across them (Gouraud) and blends packed 32-bit
 * colors. BlendTriangle hands a non-animated canvas to FillTriangle, which writes whole pixels
 * through SetPixel. On an animated canvas it walks the same sorted edges but builds a 16-bit
 * coverage mask per pixel and passes it to BlendPixel. BlendPixel then overwrites, composites
 * through BlendColors, or stores a node when the pixel is only partly covered.
 */
using System;

namespace Charting
{
	internal partial class Canvas
	{
		private void FillTriangle(double ax, double ay, double av, double bx, double by, double bv, double cx, double cy, double cv, int color)		
		{
			// The shade times 1024 at (x,y) is i*x + l*y + m, solved from the three vertices by
			// Cramer's rule with D as the scaled cross product; a near-zero D means a degenerate
			// triangle, which is skipped.
			double x1 = bx-ax, y1 = by-ay,
			x2 = cx-ax, y2 = cy-ay,
			D = (x1*y2-x2*y1)/1024;
			if (Math.Abs(D) < 1e-5) 
				return;
			// Gouraud
			int max = (int) (Math.Max(av,Math.Max(bv,cv))*1024+0.5),
			min = (int) (Math.Min(av,Math.Min(bv,cv))*1024+0.5);
			bv -= av; cv -= av;
			// Example: a=(0,0) av=0, b=(1,0) bv=1, c=(0,1) cv=0 gives D=1/1024, i=1024, l=0, m=0,
			// so the shade rises 1024 per pixel in x.
			double i = (bv*y2-cv*y1)/D, l = (cv*x1-bv*x2)/D,
			m = av*1024-i*ax-l*ay;
			// Sort vertices
			if (ay > by || ay == by && ax > bx) {
				ImageMath.Swap(ref bx,ref ax);
				ImageMath.Swap(ref by,ref ay);
			}
			if (by > cy || by == cy && bx > cx) {
				ImageMath.Swap(ref cx,ref bx);
				ImageMath.Swap(ref cy,ref by);
			}
			if (ay > by || ay == by && ax > bx) {
				ImageMath.Swap(ref bx,ref ax);
				ImageMath.Swap(ref by,ref ay);
			}
			// R is true when b lies left of edge a→c; after the swap below, s1 drives the left x3
			// and s2 the right x4.
			bool R = (by-ay)*(cx-ax) >= (bx-ax)*(cy-ay);
			// A horizontal edge has no slope, so dx*1000 is used, and all slopes are clamped to
			// ±1e7 to keep x finite.
			double s1 = by == ay ? (bx-ax) * 1000.0 : (bx-ax) / (by-ay),
			s2 = cy == ay ? (cx-ax) * 1000.0 : (cx-ax) / (cy-ay);
			s1 = ImageMath.Clamp(-1e7, s1, 1e7);
			s2 = ImageMath.Clamp(-1e7, s2, 1e7);
			if (!R)
				ImageMath.Swap(ref s1,ref s2);
			// The start x values are advanced by (iy1-ay) rows, so rows clipped above clipTop are
			// never walked.
			int iy1 = (int) ImageMath.Clamp(clipTop, Math.Floor(ay), 1073741823),
			iy2 = (int) ImageMath.Clamp(clipTop, Math.Ceiling(by), 1073741823),
			iy3 = (int) ImageMath.Clamp(-1073741823, Math.Ceiling(cy), clipBottom);
			// When cy lies exactly on a row, that row is left out.
			if (iy3 == cy) iy3--;
			double x3 = ax + 0.5 + (iy1 - ay) * s1,
			x4 = ax + 0.5 + (iy1 - ay) * s2;
			for (int iy = iy1; iy <= iy3; iy++) {
				// At b's row the edge on b's side becomes b→c, restarted from b rather than
				// accumulated.
				if (iy == iy2) {
					if (R) {
						s1 = cy == by ? (cx-bx) * 1000.0 : (cx-bx) / (cy-by);
						s1 = ImageMath.Clamp(-1e7, s1, 1e7);
						x3 = bx + 0.5 + (iy-by) * s1;
					} else {
						s2 = cy == by ? (cx-bx) * 1000.0 : (cx-bx) / (cy-by);
						s2 = ImageMath.Clamp(-1e7, s2, 1e7);
						x4 = bx + 0.5 + (iy - by) * s2;
					}
				}
				int left = ToFixed(Math.Round(x3,6));
				int right = ToFixed(Math.Round(x4,6));
				if (left < right && iy <= cy) { // Rasterize!
					// right is exclusive, and h is evaluated at the clipped start, so left
					// clipping does not shift the shade.
					int start = Math.Max(clipLeft, left);
					right = Math.Min(clipRight+1, right);
					double h = i*start + l*iy + m + 0.5;
					for (int pt = start; pt < right; pt++) {
						SetPixel(pt, iy, Canvas.BlendSampler.Blend(ResolveColor(color,pt,iy),ImageMath.Clamp(min,(int) h,max)));
						h += i;
					}
				}
				x3 += s1;
				x4 += s2;
			}
		}
		internal void BlendTriangle(double ax, double ay, double av, double bx, double by, double bv, double cx, double cy, double cv, int color) {
			if (color == -16777216)
				return;
			if (!animated) {
				this.FillTriangle(ax,ay,av,bx,by,bv,cx,cy,cv,color);
				return;
			}
			double x1 = bx-ax, y1 = by-ay,
			x2 = cx-ax, y2 = cy-ay,
			D = (x1*y2-x2*y1)/1024;
			if (Math.Abs(D) < 1e-10) 
				return;
			int max = (int) (Math.Max(av,Math.Max(bv,cv))*1024+0.5),
			min = (int) (Math.Min(av,Math.Min(bv,cv))*1024+0.5);
			bv -= av; cv -= av;
			double i = (bv*y2-cv*y1)/D, l = (cv*x1-bv*x2)/D,
			m = av*1024-i*ax-l*ay;						
			if (ay > by || ay == by && ax > bx) {
				ImageMath.Swap(ref bx,ref ax);
				ImageMath.Swap(ref by,ref ay);
			}
			if (by > cy || by == cy && bx > cx) {
				ImageMath.Swap(ref cx,ref bx);
				ImageMath.Swap(ref cy,ref by);
			}
			if (ay > by || ay == by && ax > bx) {
				ImageMath.Swap(ref bx,ref ax);
				ImageMath.Swap(ref by,ref ay);
			}
			bool R = (by-ay)*(cx-ax) >= (bx-ax)*(cy-ay);
			// Dividing by at least 1e-6 keeps horizontal edges finite; c1 is the left edge, c2 the
			// right, w is b→c.
			double s1 = (bx-ax)/Math.Max(1e-6,by-ay),
			s2 = (cx-ax)/Math.Max(1e-6,cy-ay),
			w = (cx-bx)/Math.Max(1e-6,cy-by),
			c1 = R ? s1 : s2, c2 = R ? s2 : s1;
			int iy1 = (int) ImageMath.Clamp(clipTop, ImageMath.Snap(ay), 1073741823),
			iy2 = (int) ImageMath.Clamp(clipTop, ImageMath.Snap(by), 1073741823),
			iy3 = (int) ImageMath.Clamp(-1073741823, ImageMath.Snap(cy), clipBottom);
			double x3 = ax + (iy1 - ay) * c1, x4 = ax + (iy1 - ay) * c2,
			x5 = bx + (iy2 - by) * w;
			int mix = (int) ImageMath.Clamp(clipLeft, ImageMath.Snap(Math.Min(ax,Math.Min(bx,cx))), 1073741823),
			rix = (int) ImageMath.Clamp(-2147483647, ImageMath.Snap(Math.Max(ax,Math.Max(bx,cx))), clipRight);
			double r1 = ComputeWeight(c1), r2 = ComputeWeight(c2), r3 = ComputeWeight(w);
			for (int iy = iy1; iy <= iy3; iy++) {
				// Each row scans from the left edge minus r1 to the right edge plus r2; the
				// lox/rox pairs mark the bands near each edge.
				int lox1 = (int) ImageMath.Clamp(mix, ImageMath.Snap(x3-r1), 1073741823),
				rox1 = (int) ImageMath.Clamp(-1073741823, ImageMath.Snap(x3+r1), 1073741823),
				lox2 = (int) ImageMath.Clamp(-1073741823, ImageMath.Snap(x4-r2), 1073741823),
				rox2 = (int) ImageMath.Clamp(-1073741823, ImageMath.Snap(x4+r2), rix);
				double h = i*lox1 + l*iy + m + 0.5;
				int koff = iy*this.Width+lox1;
				for (int ix = lox1; ix <= rox2; ix++) {
					int tc = Canvas.BlendSampler.Blend(ResolveColor(color,ix,iy),Math.Max(min,Math.Min(max,(int) h)));
					// Outside the left band coverage is 65535, meaning full; the right edge, and
					// on b's row the b→c edge, are applied with AND or AND-NOT by side.
					int a = ix <= rox1 ? this.ComputeRegionCode(ix-x3,c1) : 65535;
					if (ix >= lox2)
						a &= ~this.ComputeRegionCode(ix-x4,c2);
					if (iy == iy2)
						a &= R ? this.ComputeRegionCode(ix-x5,w) : ~this.ComputeRegionCode(ix-x5,w);
					this.BlendPixel(koff,tc,a);
					h += i;
					koff++;
				}
				if (iy == iy2) {
					if (R) {
						c1 = w; r1 = r3; x3 = x5;
					} else {
						c2 = w; r2 = r3; x4 = x5;
					}
				}
				x3 += c1; x4 += c2;
			}
		}
		private void BlendPixel(int index, int color, int coverage) {
			if (coverage == 0)
				return;
			// Pixels whose top nine bits (0xFF800000) are all set hold a node, not a plain color.
			int cur = this.Pixels[index];
			bool t = (cur&-8388608) == -8388608;
			if (coverage == 65535) {
				// A new color with top byte 0 replaces the pixel outright, releasing any node.
				if ((color&-16777216) == 0) {
					if (t)
						this.ReleaseNode(cur);
					this.Pixels[index] = color;
					return;
				}
				if (t)
					cur = this.ReduceNode(cur);
				this.Pixels[index] = this.BlendColors(color,cur);
				return;
			}
			if (t) {
				this.Pixels[index] = this.MergeNodes(cur, color, coverage);
				return;
			}
			this.Pixels[index] = this.AllocateNode(cur, color, coverage);
		}
		private int BlendColors(int dst, int src) { // Combine pixels with destination alpha
			int ss = (src >> 24) & 0xff, dss = (dst >> 24) & 0xff, rr, bb;
			// With src's top byte 0 the result is a lerp weighted by dst's top byte, bumped from
			// 255 to 256, so 255 yields src exactly and 0 yields dst.
			if (ss == 0) {
				if (dss >= 128) dss++;
				rr = (256-dss) * (dst & 0xff00ff) + dss * (src & 0xff00ff);
				bb = (256-dss) * (dst & 0xff00) + dss * (src & 0xff00);
				return rr+8388736>>8 & 0xff00ff | bb+32768>>8 & 0xff00;
			}
			// The result's top byte is dss*ss/255. Example: dss=255, ss=128 gives p=0, dp=32385,
			// a=128, channels from src. Both 255 makes dpp 0, and the early return skips that
			// division.
			int p = 0xff * (0xff-dss), dp = dss * (0xff-ss), dpp = p+dp, a = (65025-dpp)/0xff;
			if (a == 0xff) return unchecked((int) 0xff000000);
			return a<<24
			| ((src>>16&0xff) * dp + (dst>>16&0xff) * p)/dpp<<16
			| ((src>>8&0xff) * dp + (dst>>8&0xff) * p)/dpp<<8
			| ((src&0xff) * dp + (dst&0xff) * p)/dpp;
		}
		private int MixColors(int c1, int w1, int c2, int w2) {
			int d = w1+w2;
			// Weights are rescaled to sum to 256, e.g. 3 and 1 become 192 and 64; a top byte of
			// 0xFF collapses to 0xFF000000.
			w1 = (w1<<8) / d; w2 = 256-w1;
			int cl = (c1 & 0xff00ff) * w1 + (c2 & 0xff00ff) * w2 + 8388736>>8 & 0xff00ff
			| (c1>>8 & 0xff00ff) * w1 + (c2>>8 & 0xff00ff) * w2 + 8388736 & unchecked((int) 0xff00ff00);
			return ((cl&0xff000000L) == 0xff000000)?unchecked((int) 0xff000000):cl;
		}
		private int MixColorsFast(int c1, int weight, int c2) {
			// weight is out of 16; c>>4 under 0xff00ff0 puts the top and green bytes back in place
			// after the multiply, so weight 16 returns c1.
			int w2 = 16-weight;
			int cl = (c1 & 0xff00ff) * weight + (c2 & 0xff00ff) * w2 + 0x80008 >> 4 & 0xff00ff
			| (c1 >> 4 &  0xff00ff0) * weight + (c2 >> 4 & 0xff00ff0) * w2 + 0x800080 & unchecked((int) 0xff00ff00);
			return ((cl&0xff000000L) == 0xff000000)?unchecked((int) 0xff000000):cl;
		}
		private bool ColorsAreClose(int c1, int c2) { // Are the colors close to each other?
			// Masked fields are subtracted before shifting, which is exact because their low bits
			// cancel.
			int df = (c2&0xff) - (c1&0xff);
			if (df > 10 || df < -10) return false;
			df = ((c2&0xff00) - (c1&0xff00) >> 8);
			if (df > 10 || df < -10) return false;
			df = ((c2&0xff0000) - (c1&0xff0000) >> 16);
			if (df > 10 || df < -10) return false;
			df = (c2 >> 24 & 0xff) - (c1 >> 24 & 0xff);
			return !(df > 10 || df < -10);
		}
	}
}
