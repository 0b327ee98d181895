/*
 * Holds small helper types for the trace viewer: a pairing of a name array with a list, a
 * method-source location with an owner and offset, and two comparers for sorting tree rows and
 * placing a point against a range.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Collections;

namespace TraceViewer
{
public class LookupTables
{
    public string[] Names;
    public ArrayList Items;
    public LookupTables()
    {
    }
}
public class RowChildIndexComparer : IComparer
{
    public RowChildIndexComparer()
    {
    }
    public int Compare(object x, object y)
    {
        Infralution.Controls.VirtualTree.Row a = x as Infralution.Controls.VirtualTree.Row;
        Infralution.Controls.VirtualTree.Row b = y as Infralution.Controls.VirtualTree.Row;
        // Subtraction orders rows by child index; indexes 2 and 5 give -3, so the first row sorts
        // earlier.
        return a.ChildIndex - b.ChildIndex;
    }
}
internal class SourceLocation
{
    public Pelreza.SpeedTrace.TraceProcessing.SourceManagement.MethodSource Source;
    public MethodLocationSource Owner;
    public uint Offset;
    public SourceLocation(Pelreza.SpeedTrace.TraceProcessing.SourceManagement.MethodSource source, MethodLocationSource owner, long offset)
    {
        Source = source;
        Owner = owner;
        Offset = (uint)offset;
    }
}
internal class PointRangeComparer : IComparer
{
    public PointRangeComparer()
    {
    }
    public int Compare(object x, object y)
    {
        Point a = (Point)x;
        Point b = ((VelneNo.Common.IRange)y).StartPoint;
        Point c = ((VelneNo.Common.IRange)y).EndPoint;
        if (a.Y < b.Y || a.Y == b.Y && a.X < b.X) return -1; else if (a.Y > c.Y || a.Y == c.Y && !(a.X < c.X)) return 1; else return 0;
    }
}
}
