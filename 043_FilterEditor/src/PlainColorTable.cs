/*
 * Uses the base renderer's defaults unchanged, setting no properties.
 */
using System.Windows.Forms;

namespace FilterEditor
{
    class PlainColorTable : GradientToolStripRenderer
    {
        public PlainColorTable()
            : base()
        {

        }




    }

}
