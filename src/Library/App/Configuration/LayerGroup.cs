using System.Collections.Generic;
using System.Drawing;

namespace App.Configuration
{
    /// <summary>
    /// A layer row of the wide layout: the rules that carry its layer name stand under it, and its
    /// colour marks them in saved filters.
    /// </summary>
    public class LayerGroup : FilterEntry2
    {
        /// <summary>The colours handed to new layers, in order.</summary>
        public static readonly Color[] Colors =
        {
            Color.RoyalBlue, Color.ForestGreen, Color.DarkOrange, Color.Firebrick, Color.DarkViolet,
            Color.Teal, Color.Goldenrod, Color.SaddleBrown, Color.DeepPink, Color.SlateGray,
            Color.OliveDrab, Color.Navy, Color.Crimson, Color.DarkCyan, Color.Chocolate, Color.Indigo
        };

        public LayerGroup() : base(NodeKind.Wide)
        {
            Children = new List<FilterEntry2>();
        }

        public Color Color { get; set; }

        public List<FilterEntry2> Children { get; }

        public void AddChild(FilterEntry2 entry)
        {
            entry.Parent = this;
            Children.Add(entry);
        }
    }
}
