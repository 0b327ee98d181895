// Stand-in for the Infralution VirtualTree row and cell bindings (commercial, not served): a row
// binding gives the rows it is chosen for (GetBinding event) their styles and height, its cell
// bindings the styles of their columns' cells. Written from the callers' uses.
using System.Collections.Generic;

namespace Infralution.Controls.VirtualTree
{
    public class CellBinding
    {
        public CellBinding()
        {
            Style = new Style();
            EvenStyle = new Style(Style);
            OddStyle = new Style(Style);
        }

        public Column Column { get; set; }
        public Style Style { get; }
        public Style EvenStyle { get; }
        public Style OddStyle { get; }
    }

    public class ObjectCellBinding : CellBinding
    {
    }

    public class CellBindingList : List<CellBinding>
    {
        public CellBindingList(RowBinding rowBinding)
        {
            RowBinding = rowBinding;
        }

        /// <summary>The row binding whose cells these are.</summary>
        public RowBinding RowBinding { get; }

        /// <summary>The binding of the given column, or null.</summary>
        public CellBinding this[Column column]
        {
            get { return Find(b => b.Column == column); }
        }

        /// <summary>Adds a cell binding and returns its index (designer code keeps it).</summary>
        public new int Add(CellBinding binding)
        {
            base.Add(binding);
            return Count - 1;
        }
    }

    public class RowBinding
    {
        public RowBinding()
        {
            Style = new Style();
            EvenStyle = new Style(Style);
            OddStyle = new Style(Style);
            CellBindings = new CellBindingList(this);
        }

        public string Name { get; set; }
        public int Height { get; set; }
        public Style Style { get; }
        public Style EvenStyle { get; }
        public Style OddStyle { get; }
        public CellBindingList CellBindings { get; }

        public override string ToString()
        {
            return Name ?? base.ToString();
        }
    }

    public class ObjectRowBinding : RowBinding
    {
    }

    public class RowBindingList : List<RowBinding>
    {
    }
}
