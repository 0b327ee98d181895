/*
 * Holds one System.Drawing color in a public, mutable field set by the constructor.
 */
using System.Drawing;

namespace TraceViewer { 
    class ThemeColor
    {
        public Color AccentColor;
        public ThemeColor(Color color) { AccentColor = color; }
    }
}
