namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// One method of a CallerCalleeList: Node holds the method's totals and, as children, its callees
    /// summed per method; Parents holds its callers summed per method.
    /// </summary>
    public partial class CallerCalleeEntry
    {
        public readonly ThreadMethod Key;
        public readonly CallTreeNode Node;
        public readonly Common.HashtableEx<ThreadMethod, MethodProfile> Parents = new Common.HashtableEx<ThreadMethod, MethodProfile>();

        public CallerCalleeEntry(ThreadMethod key, CallTreeNode node)
        {
            Key = key;
            Node = node;
        }

        public int ID
        {
            get { return Node.ID; }
        }

        public string Name
        {
            get { return Node.Name; }
        }

        /// <summary>
        /// Adds a call tree node of this method: its values to Node (the time of a recursive call is
        /// already in the outer call, only its calls count), its caller to Parents, its children to
        /// Node's children.
        /// </summary>
        internal void Add(CallTreeNode source, uint threadId, ref int id)
        {
            bool addTimes = !source.IsRecursive;
            Node.RawData.Add(source.RawData, addTimes);
            if (source.IsRecursive)
                Node.RawData.RecursiveCalls += source.RawData.Calls;
            if (addTimes)
                Node.TotalCPUTime += source.TotalCPUTime;
            Node.OwnCPUTime += source.OwnCPUTime;

            CallTreeNode caller = source.Parent;
            if (caller != null && caller.RawData.MethodId != 0)
            {
                ThreadMethod callerKey = new ThreadMethod(threadId, caller.RawData.MethodId);
                MethodProfile callerProfile = Parents[callerKey];
                if (callerProfile == null)
                {
                    callerProfile = new MethodProfile { ThreadID = threadId, MethodId = caller.RawData.MethodId };
                    Parents[callerKey] = callerProfile;
                }
                callerProfile.Add(source.RawData, addTimes);
                if (addTimes)
                    callerProfile.CPUTotalTime += source.TotalCPUTime;
                callerProfile.CPUTime += source.OwnCPUTime;
            }

            foreach (CallTreeNode child in source.Children)
            {
                CallTreeNode callee = Node.GetChild(threadId, child.RawData.MethodId);
                if (callee == null)
                {
                    callee = Node.Clone();
                    callee.ID = ++id;
                    callee.RawData.ThreadID = threadId;
                    callee.RawData.MethodId = child.RawData.MethodId;
                    Node.AddChild(callee);
                }
                bool addChildTimes = !source.IsRecursive;
                callee.RawData.Add(child.RawData, addChildTimes);
                if (addChildTimes)
                    callee.TotalCPUTime += child.TotalCPUTime;
                callee.OwnCPUTime += child.OwnCPUTime;
            }
        }
    }
}
