/*
 * Four license modes whose explicit values don't follow declaration order.
 */
namespace TraceViewer
{
    public enum LicenseMode
    {
        Trial = 3,
        Full = 4,
        Demo = 1,
        Limited = 2,
    }
}
