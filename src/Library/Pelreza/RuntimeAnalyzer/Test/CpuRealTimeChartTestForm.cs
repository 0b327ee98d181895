/*
 * Test form that loads its own CPU so the designer-created CPU timeline control has data. One
 * background thread busy-loops until the form closes, while another waits two seconds and then
 * attaches the current process to the control.
 */
using System.Windows.Forms;

namespace Pelreza.RuntimeAnalyzer.Test
{
    public partial class CpuRealTimeChartTestForm : Form
    {
        private global::Analysis.RealTimeChartControl realTimeChartControl1;
        /// <summary>
        /// Volatile so the spinning thread sees the write made in OnFormClosed.
        /// </summary>
        private volatile bool stopBurn;

        public CpuRealTimeChartTestForm()
        {
            InitializeComponent(); new System.Threading.Thread(BurnCpu) { IsBackground = true }.Start();
            new System.Threading.Thread(MonitorThisProcess).Start();
        }

        void BurnCpu(object x)
        {
            while (!stopBurn)
            {
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            stopBurn = true;
            base.OnFormClosed(e);
        }

        void MonitorThisProcess(object x)
        {
            System.Threading.Thread.Sleep(2000);
            var proc = System.Diagnostics.Process.GetCurrentProcess();

            this.cpuTimelineControl1.AttachedProcess = proc;
        }
    }
}
