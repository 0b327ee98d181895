/*
 * Defines render nodes that a Canvas2 turns into markup: plain and opacity-adjusted fills,
 * embedded raster images, an inverted affine transform applied to another node, and a two-point
 * gradient. Image and gradient nodes build their markup in the constructor and register it with
 * canvas.AddDefinition, tagged with the node's creation ticks. Their Render overrides only call
 * RenderElement, while the fill and transform nodes write directly through canvas.WriteNode with
 * the caller's ticks and extra string.
 */
namespace Charting
{
	// INTERNAL IMPLEMENTATION CLASSES

	internal class OpacityFill:RenderNode			{
		private int color;
		/// <summary>
		/// Holds -16777216 when no second write is needed; Render checks for that value.
		/// </summary>
		private int overlayColor;
		/// <summary>
		/// Opacity above 1 yields a white overlay and opacity up to 1 a black one, each with alpha
		/// byte round(255/opacity) or round(opacity*255). For example, 2 gives 128 and an overlay
		/// of 0x80FFFFFF, and 0.5 gives 0x80000000. A result of 255 or more leaves the sentinel in
		/// place.
		/// </summary>
		internal OpacityFill(int fillColor,double opacity) {color=fillColor;overlayColor=-16777216;if (opacity>1) {int scale=(int)MathUtil.Round(255/opacity);if (scale<0xff) {overlayColor=(scale<<24)|0xffffff;}} else {int scale=(int)MathUtil.Round(opacity*255);if (scale<0xff) {overlayColor=(scale<<24);}}}
		internal override void Render(Canvas2 canvas,HtmlWriter writer,long ticks,string extra)			{
			// The base color is written first so that the overlay, when present, is written after
			// it with the same ticks and extra.
			canvas.WriteNode(writer,ticks,color,extra,0);if (overlayColor!=-16777216) {canvas.WriteNode(writer,ticks,overlayColor,extra,0);}}}
	internal class PlainFill:RenderNode			{
		private int color;
		private int style;
		internal PlainFill(int fillColor,int fillStyle) {color=fillColor;style=fillStyle;}
		internal override void Render(Canvas2 canvas,HtmlWriter writer,long ticks,string extra)			{
			canvas.WriteNode(writer,ticks,color,extra,style);}}
	internal class EmbeddedImage:RenderNode			{
		internal EmbeddedImage(Canvas2 canvas,int[] pixels,int width,int height,int x,int y) {
			// Nothing is registered unless MathUtil.IsInRange accepts both width and height
			// against 1 and 0x10000.
			if (MathUtil.IsInRange(1,width,0x10000)) {if (MathUtil.IsInRange(1,height,0x10000)) {canvas.AddDefinition(BuildImage(GetCreationTicks(),x,y,width,height,StringTable.GetMessage(20636),Canvas2.EncodeImage(pixels,width)));}}}
		internal EmbeddedImage(Canvas2 canvas,string path,int x,int y) {
			// The whole stream is read into one buffer; a null stream or any exception returns
			// without registering an image.
			byte[] data;try {System.IO.Stream stream=canvas.OpenStream(path);if (stream==null) {return;}data=new byte[stream.Length];stream.Read(data,0,data.Length);stream.Close();} catch {return;}
			// GetImageSize packs width into the high 32 bits and height into the low 32; a zero in
			// either aborts.
			long size=ChartDirector.DrawArea.GetImageSize(data);int wid=(int)((size>>32)&0xffffffff);int hei=(int)(size&0xffffffff);if (wid==0||hei==0) {return;}
			canvas.AddDefinition(BuildImage(GetCreationTicks(),x,y,wid,hei,ChartDirector.DrawArea.GetMimeType(ChartDirector.DrawArea.GetImageType(data)),System.Convert.ToBase64String(data)));}
		private static string BuildImage(long ticks,int x,int y,int width,int height,string format,string data) {
			// The image is written at 0,0 inside a wrapper whose bounds carry the x, y offset.
			HtmlWriter t=new HtmlWriter();t.AppendAttribute(StringTable.GetMessage(27842),ticks).AppendAttribute(StringTable.GetMessage(27857),StringTable.GetMessage(27882)).AppendBounds((double)x,(double)y,(double)width,(double)height);Canvas2.WriteImage(t,0,0,width,height,format,data);return t.ToString();}
		internal override void Render(Canvas2 canvas,HtmlWriter writer,long ticks,string extra) {this.RenderElement(canvas,writer,ticks,extra,StringTable.GetMessage(27842),StringTable.GetMessage(27911));}}
	internal class AffineTransform:RenderNode			{
		private string transform;
		private int target;
		internal AffineTransform(int node,double m11,double m12,double dx,double m21,double m22,double dy) { transform=BuildInverseMatrix(m11,m12,dx,m21,m22,dy);target=node;}
		private string BuildInverseMatrix(double m11,double m12,double dx,double m21,double m22,double dy) {
			// Stores the inverse of the matrix [m11 m12 dx; m21 m22 dy]. For example, m11=m22=2,
			// dx=10 gives det 4, a=d=0.5 and tx=-20/4=-5, undoing x'=2x+10.
			double det=(m11*m22-m12*m21);
			if (det==0.0) return null;//singular
			double a=m22/det;double b=-m12/det;double tx=(dy*m12-dx*m22)/det;
			double c=-m21/det;double d=m11/det;double ty=(dx*m21-dy*m11)/det;
			// Coefficients go out column by column (a, c, b, d, tx, ty), each to four decimals.
			HtmlWriter t=new HtmlWriter();return t.AppendText(StringTable.GetMessage(27944)).AppendDouble(a,4).AppendChar(',').AppendDouble(c,4).AppendChar(',').AppendDouble(b,4).AppendChar(',').AppendDouble(d,4).AppendChar(',').AppendDouble(tx,4).AppendChar(',').AppendDouble(ty,4).AppendChar(')').ToString();}
		/// <summary>
		/// A singular matrix leaves transform null, so s is null or just the separator plus extra.
		/// </summary>
		internal override void Render(Canvas2 canvas,HtmlWriter writer,long ticks,string extra) {string s=transform;if (extra!=null) {s+=StringTable.GetMessage(17476)+extra;}canvas.WriteNode(writer,ticks,target,s,0);}}
	internal class PolygonShape2:RenderNode			{
		internal PolygonShape2(Canvas2 canvas,double x1,double y1,double x2,double y2,int[] colors,bool alternate) {
			// Each endpoint is shifted by half a unit before the gradient is built.
			x1+=0.5;y1+=0.5;x2+=0.5;y2+=0.5;canvas.AddDefinition(BuildPath(GetCreationTicks(),x1,y1,x2,y2,colors,alternate));}
		internal static string BuildPath(long ticks,double x1,double y1,double x2,double y2,int[] colors,bool alternate) {return BuildPath(ticks,x1,y1,x2,y2,ToDoubleArray(colors),alternate);}
		internal static string BuildPath(long ticks,double x1,double y1,double x2,double y2,double[] stops,bool alternate) {
			if (stops==null) {return null;}HtmlWriter t=new HtmlWriter();WritePath(t,ticks,x1,y1,x2,y2,alternate);WriteDoublePoints(t,stops);return t.ToString();}
		internal static void WritePath(HtmlWriter writer,long ticks,double x1,double y1,double x2,double y2,bool alternate) {
			writer.AppendAttribute(StringTable.GetMessage(27959),ticks);writer.AppendCoordinate(StringTable.GetMessage(27342),x1).AppendCoordinate(StringTable.GetMessage(27347),y1).AppendCoordinate(StringTable.GetMessage(27352),x2).AppendCoordinate(StringTable.GetMessage(27357),y2);writer.AppendAttribute(StringTable.GetMessage(27988),alternate?StringTable.GetMessage(28020):StringTable.GetMessage(28013));writer.AppendAttribute(StringTable.GetMessage(28033),StringTable.GetMessage(27882));}
		internal static void WriteIntPoints(HtmlWriter writer,int[] stops) {WriteDoublePoints(writer,ToDoubleArray(stops));}
		/// <summary>
		/// Positions run from 0 to 256, and dividing by 2.56 gives percent. A stop whose color
		/// equals -16777216 becomes up to two stops, at its position and 0.001 after it. They take
		/// the previous and next colors' RGB with that alpha byte, which WriteColorStop turns into
		/// opacity 0.
		/// </summary>
		private static void WriteDoublePoints(HtmlWriter writer,double[] stops) {for (int i=0;i<stops.Length;i+=2) {int col=MathUtil.ToColor(stops[i+1]);if (col==-16777216) {if (i>1) { int prevCol=MathUtil.ToColor(stops[i-1]);if (prevCol!=-16777216) {WriteColorStop(writer,stops[i]/2.56,col|(prevCol&0xffffff));}}if (i+3<stops.Length) {int nextCol=MathUtil.ToColor(stops[i+3]);if (nextCol!=-16777216) {WriteColorStop(writer,stops[i]/2.56+0.001,col|(nextCol&0xffffff));}}} else {WriteColorStop(writer,stops[i]/2.56,col);}}}
		/// <summary>
		/// Opacity is (255-alpha)/255, so an alpha byte of 0x80 gives about 0.498.
		/// </summary>
		private static void WriteColorStop(HtmlWriter writer,double offset,int color) {WriteGradientStop(writer,offset,color&0xffffff,(255-((color>>24)&0xff))/255.0);}
		/// <summary>
		/// The offset is divided by 100 to give a fraction. Opacity is written only when below 1.
		/// </summary>
		internal static void WriteGradientStop(HtmlWriter writer,double offset,int rgb,double opacity) {writer.BeginElement(StringTable.GetMessage(28060)).AppendAttribute(StringTable.GetMessage(28069),offset/100,6).AppendAttribute(StringTable.GetMessage(28082),StringTable.GetMessage(27740)+rgb.ToString(StringTable.GetMessage(27743)));if (opacity<1) {writer.AppendAttribute(StringTable.GetMessage(28103),opacity,3);}writer.EndElement();}

		// Convert integer arrays to double arrays
		private static double[] ToDoubleArray(int[] values) {
			double[] ret=new double[values.Length];if (values.Length>1) {
				// Positions are scaled so the last one maps to 256. For example, 0, 50, 100 become
				// 0, 128, 256. A last position of 0 or less keeps scale 1.
				int maxValue=values[values.Length-2];double scale=(maxValue<=0)?1:(256.0/maxValue);
				for (int i=0;i<ret.Length;i+=2) {
					ret[i]=values[i]*scale;ret[i+1]=values[i+1];
				}
			}
			return ret;
		}

		/// <summary>
		/// The gradient markup was already registered in the constructor; rendering only calls
		/// RenderElement.
		/// </summary>
		internal override void Render(Canvas2 canvas,HtmlWriter writer,long ticks,string extra) {this.RenderElement(canvas,writer,ticks,extra,StringTable.GetMessage(27959),StringTable.GetMessage(28128));}
	}
}
