/*
 * Describes async task events in two shapes. The raw record keeps the event's time, thread, site,
 * operation code, task id, name and context as flat values. The task-level record holds a start
 * EventInfo, an optional stop EventInfo and a status, and derives Duration from the two.
 */
namespace Pelreza.RuntimeAnalyzer.Forms {
    public class AsyncTasktEventInfoRaw {
        public AsyncTasktEventInfoRaw() {
        }
        private long time;
        public long Time { get { return time; } set { time = value; } }
        private long threadID;
        public long ThreadID { get { return threadID; } set { threadID = value; } }
        private int siteID;
        public int SiteID { get { return siteID; } set { siteID = value; } }
        private int operation;
        public int Operation { get { return operation; } set { operation = value; } }
        private int taskId;
        public int TaskId { get { return taskId; } set { taskId = value; } }
        private string operationName;
        public string OperationName { get { return operationName; } set { operationName = value; } }
        private long context;
        public long Context { get { return context; } set { context = value; } }
    }
    public class AsyncTasktEventInfo {
        public AsyncTasktEventInfo() {
        }
        private long taskId;
        public long TaskId { get { return taskId; } set { taskId = value; } }
        private string operationName;
        public string OperationName { get { return operationName; } set { operationName = value; } }
        private long context;
        public long Context { get { return context; } set { context = value; } }
        public EventInfo StartInfo = new EventInfo();
        private int taskStatus;
        /// <summary>
        /// TaskStatus has an internal setter, so only code in this assembly can set it; outside
        /// callers can only read it.
        /// </summary>
        public int TaskStatus { get { return taskStatus; } internal set { taskStatus = value; } }
        public EventInfo StopInfo;
        /// <summary>
        /// When StopInfo is null the whole chain yields null and ?? turns it into 0. Otherwise the
        /// start AbsoluteTime is subtracted from the stop AbsoluteTime and given in milliseconds.
        /// StartInfo is read without a null check, which relies on its field initializer.
        /// </summary>
        public double Duration { get { return StopInfo?.AbsoluteTime.Subtract(StartInfo.AbsoluteTime).TotalMilliseconds ?? 0; } }
    }
}
