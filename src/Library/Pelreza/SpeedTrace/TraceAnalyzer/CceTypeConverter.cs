/*
 * Type converter that turns a CallTreeNode into its Name when a string is requested.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;

using Pelreza.SpeedTrace.TraceProcessing;
using TraceViewer;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
    public class CceTypeConverter : TypeConverter
    {
        public CceTypeConverter()
        {
        }
         
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(string)))
            {
                CallTreeNode cv = (value as CallTreeNode);
                // The as-cast gives null for any value that is not a CallTreeNode, so such values
                // fall through and return null.
                if (object.ReferenceEquals(cv, null) == false)
                {
                    return cv.Name;
                }
            }
            // Every other case, including non-string destinations, returns null instead of calling
            // the base TypeConverter.
            return null;
        }
         
    }
}
