/*
 * Test form hosting the designer-created GC memory timeline control; the constructor only builds
 * the layout.
 */
using System;
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer.Test
{
    public partial class MemoryRealTimeChartTestForm : Form
    {
        private readonly Timer tmrObjectTimer = new Timer();
        /// <summary>
        /// Integer division by 10,000,000 ticks per second drops the sub-second part, so
        /// 12:00:05.73 becomes 12:00:05.
        /// </summary>
        private DateTime m_dtBase = new DateTime(DateTime.Now.Ticks / 10000000 * 10000000);

        public MemoryRealTimeChartTestForm()
        {
            InitializeComponent();
        }
    }
}
