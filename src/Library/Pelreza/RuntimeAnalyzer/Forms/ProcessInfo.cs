/*
 * Holds the values of one recorded operation: its operation code, calling thread, duration and
 * stack site. It also keeps the identity fields (username, domain, password, logon flags), the
 * launch fields (application name, command line, handle inheritance, creation flags, environment,
 * directory, desktop, title, window placement) and the outcome (PID, handle, target thread id,
 * result). It satisfies IStackInfo by forwarding its stack lists to the attached SiteInfo rather
 * than storing them. The setters are internal, so only this assembly fills a record, and CopyFrom
 * transfers one record's recorded fields onto another.
 */
using System;
using System.Collections.Generic;
namespace Pelreza.RuntimeAnalyzer.Forms {
    public class ProcessInfo : IStackInfo {
        public ProcessInfo() {
            SkipWaitForSingleObject = false;
        }
        private long startTime;
        public long StartTime { get { return startTime; } set { startTime = value; } }
        /// <summary>
        /// Stack and IPStack have no storage of their own and are null until StackSite is set.
        /// Callers going through IStackInfo must handle null here, whereas ThreadInfo always starts
        /// with empty lists.
        /// </summary>
        public List<FunctionInfo> Stack => (StackSite != null) ? StackSite.Stack : null;
        public List<LocatorInfo> IPStack => (StackSite != null) ? StackSite.IPStack : null;
        /// <summary>
        /// SkipLevel always reads 0 and its setter discards the value, so assigning it through
        /// IStackInfo has no effect on this type.
        /// </summary>
        public int SkipLevel { get => 0; set {} }
        private bool skipWaitForSingleObject;
        public bool SkipWaitForSingleObject { get { return skipWaitForSingleObject; } set { skipWaitForSingleObject = value; } }
        /// <summary>
        /// SiteId is fixed at 0; the stack site for this record is reached through StackSiteId and
        /// StackSite instead.
        /// </summary>
        public uint SiteId => 0;
        private int operation;
        /// <summary>
        /// From here on the setters are internal, so code outside this assembly can read the
        /// recorded values but not change them.
        /// </summary>
        public int Operation { get { return operation; } internal set { operation = value; } }
        private long threadId;
        public long ThreadId { get { return threadId; } internal set { threadId = value; } }
        private long duration;
        public long Duration { get { return duration; } internal set { duration = value; } }
        private long stackSiteId;
        public long StackSiteId { get { return stackSiteId; } internal set { stackSiteId = value; } }
        private string username;
        public string Username { get { return username; } internal set { username = value; } }
        private string domain;
        public string Domain { get { return domain; } internal set { domain = value; } }
        private string password;
        public string Password { get { return password; } internal set { password = value; } }
        private int logonFlags;
        public int LogonFlags { get { return logonFlags; } internal set { logonFlags = value; } }
        private string applicationName;
        public string ApplicationName { get { return applicationName; } internal set { applicationName = value; } }
        private string commandLine;
        public string CommandLine { get { return commandLine; } internal set { commandLine = value; } }
        private bool inheritHandles;
        public bool InheritHandles { get { return inheritHandles; } internal set { inheritHandles = value; } }
        private int creationFlags;
        public int CreationFlags { get { return creationFlags; } internal set { creationFlags = value; } }
        private string environment;
        public string Environment { get { return environment; } internal set { environment = value; } }
        private string currentDirectory;
        public string CurrentDirectory { get { return currentDirectory; } internal set { currentDirectory = value; } }
        private string desktop;
        public string Desktop { get { return desktop; } internal set { desktop = value; } }
        private string title;
        public string Title { get { return title; } internal set { title = value; } }
        private int windowX;
        public int WindowX { get { return windowX; } internal set { windowX = value; } }
        private int windowY;
        public int WindowY { get { return windowY; } internal set { windowY = value; } }
        private int windowWidth;
        public int WindowWidth { get { return windowWidth; } internal set { windowWidth = value; } }
        private int windowHeight;
        public int WindowHeight { get { return windowHeight; } internal set { windowHeight = value; } }
        private long pid;
        public long PID { get { return pid; } internal set { pid = value; } }
        private long handle;
        public long Handle { get { return handle; } internal set { handle = value; } }
        private long targetProcessThreadId;
        public long TargetProcessThreadId { get { return targetProcessThreadId; } internal set { targetProcessThreadId = value; } }
        private long result;
        public long Result { get { return result; } internal set { result = value; } }
        public int InternalVersion;
        private SiteInfo stackSite;
        public SiteInfo StackSite { get { return stackSite; } internal set { stackSite = value; } }
        /// <summary>
        /// Copies field by field from other, which must not be null or the first read throws.
        /// StackSite is a reference, so afterwards both records resolve Stack and IPStack to the
        /// same lists. StartTime, Result, InternalVersion and SkipWaitForSingleObject are not
        /// assigned here and keep this instance's own values.
        /// </summary>
        internal void CopyFrom(ProcessInfo other) {
            this.Operation = other.Operation;
            this.ThreadId = other.ThreadId;
            this.Duration = other.Duration;
            this.StackSiteId = other.StackSiteId;
            this.StackSite = other.StackSite;
            this.Username = other.Username;
            this.Password = other.Password;
            this.Domain = other.Domain;
            this.Password = other.Password;
            this.LogonFlags = other.LogonFlags;
            this.ApplicationName = other.ApplicationName;
            this.CommandLine = other.CommandLine;
            this.InheritHandles = other.InheritHandles;
            this.CreationFlags = other.CreationFlags;
            this.Environment = other.Environment;
            this.CurrentDirectory = other.CurrentDirectory;
            this.Desktop = other.Desktop;
            this.Title = other.Title;
            this.WindowX = other.WindowX;
            this.WindowY = other.WindowY;
            this.WindowWidth = other.WindowWidth;
            this.WindowHeight = other.WindowHeight;
            this.PID = other.PID;
            this.Handle = other.Handle;
            this.TargetProcessThreadId = other.TargetProcessThreadId;
        }
    }
}
