using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTracePro.TraceAnalyzer.Common;
using App.Resources;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    /// <summary>
    /// This class is similar to VirtualTreeEx
    /// except that it supports drawing of images.
    /// 
    /// This is needed since the standard VirtualTree
    /// has a problem drawing images while scrolling.
    /// 
    /// Since this visual tree uses the drawing supported
    /// by CustomBitmapCellWidget, the images no longer
    /// disappear while scrolling.
    /// </summary>
    public class VirtualTreeEx2 : VirtualTreeEx
    {
        public VirtualTreeEx2()
        {
        }

        /// <summary>
        /// Runs once per row and column pair, so only the column whose name matches string table
        /// entry 1226 gets the bitmap widget. Every other column keeps the base widget.
        /// </summary>
        protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            // The name is compared exactly and case-sensitively against the localized string. A
            // renamed or translated column header that no longer matches this entry falls back to
            // the base widget.
            if (column.Name == StringTable.GetString(1226))
            {
                return new CustomBitmapCellWidget(rowWidget, column);
            }
            else
            {
                return base.CreateCellWidget(rowWidget, column);
            }
        }
    }

    /// <summary>
    /// This class is similar to VirtualTreeEx
    /// except that it supports drawing of images.
    /// 
    /// This is needed since the standard VirtualTree
    /// has a problem drawing images while scrolling.
    /// 
    /// Since this visual tree uses the drawing supported
    /// by ReflectionBitmapCellWidget, the images no longer
    /// disappear while scrolling.
    /// </summary>
    public class VirtualTreeEx3 : VirtualTreeEx
    {
        public VirtualTreeEx3()
        {
        }

        /// <summary>
        /// Same column test as VirtualTreeEx2, but this one returns ReflectionBitmapCellWidget
        /// instead of CustomBitmapCellWidget.
        /// </summary>
        protected override CellWidget CreateCellWidget(RowWidget rowWidget, Column column)
        {
            if (column.Name == StringTable.GetString(1226))
            {
                return new ReflectionBitmapCellWidget(rowWidget, column);
            }
            else
            {
                return base.CreateCellWidget(rowWidget, column);
            }
        }
    }
}
