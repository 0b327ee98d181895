using System;
using System.Threading;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// Progress information of a long-running operation.
    /// </summary>
    public class ProgressInfo
    {
        /// <summary>
        /// A single shared instance; every Complete call hands back this same object.
        /// </summary>
        private static ProgressInfo _myComplete = new ProgressInfo();

        /// <summary>
        /// Progress from 0 to 1.
        /// </summary>
        public double Progress;

        /// <summary>
        /// The true progress text
        /// </summary>
        public string Text = "Loading....";

        /// <summary>
        /// The progress thread id.
        /// </summary>
        public int ThreadId;

        /// <summary>
        /// True, if this progress should be shown delayed or immmediately.
        /// </summary>
        public bool Delay = true;

        /// <summary>
        /// The progess start time.
        /// </summary>
        public DateTime ProgressStartTime = DateTime.MinValue;

        /// <summary>
        /// The last update time.
        /// </summary>
        public DateTime LastUpdate = DateTime.MinValue;

        

        /// <summary>
        /// C'tor
        /// </summary>
        public ProgressInfo()
        {
            // Records creation time and the creating thread, so an instance should be built on the
            // thread whose progress it reports.
            ProgressStartTime = DateTime.Now;
            ThreadId = Thread.CurrentThread.ManagedThreadId;
        }



        /// <summary>
        /// Completion info
        /// </summary>
        public static ProgressInfo Complete
        {
            // Resets the shared instance on each call, so changes a caller makes to it are
            // overwritten on the next access and seen by every holder.
            get
            {
                ProgressInfo complete = _myComplete;
                complete.Progress = 1.0f;
                complete.Text = "Done";
                return complete;
            }
        }


    }
}
