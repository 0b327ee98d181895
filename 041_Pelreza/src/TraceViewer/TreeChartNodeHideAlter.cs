/*
 * Declares handler delegates for a changed method id and for item clicks that carry a Point.
 */
using System.Drawing;

namespace TraceViewer
{
   public delegate void MethodChangedHandler(object sender, uint methodId);
   public delegate void ItemClickedHandler(object sender, ProgressEventArgs args, Point leftUpper);
}
