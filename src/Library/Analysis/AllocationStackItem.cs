using System.Collections.Generic;
using Pelreza.RuntimeAnalyzer;
using Pelreza.RuntimeAnalyzer.Forms;

namespace Analysis
{
    /// <summary>
    /// One frame of the GDI page's merged allocation stacks: the stacks of the selected objects' creating calls
    /// laid over each other from the innermost frame (the GDI call's caller) outwards, each frame counting the
    /// stacks that pass through it.
    /// </summary>
    internal sealed class AllocationStackItem
    {
        private LocatorInfo locatorInfo;

        public long FunctionId { get; private set; }

        public int Count { get; private set; }

        public AllocationStackItem Parent { get; private set; }

        /// <summary>The next frames outwards, by function id.</summary>
        public Dictionary<long, AllocationStackItem> Children { get; } = new Dictionary<long, AllocationStackItem>();

        /// <summary>The frame's function as a locator (no IL offset); the stack helpers resolve its function by id.</summary>
        public LocatorInfo LocatorInfo
        {
            get
            {
                if (locatorInfo == null && Parent != null)
                {
                    locatorInfo = new LocatorInfo(FunctionId, "0");
                }
                return locatorInfo;
            }
        }

        /// <summary>Adds one stack (function ids, innermost first) below this item.</summary>
        public void AddStack(List<long> functionIds)
        {
            Count++;
            AllocationStackItem current = this;
            foreach (long functionId in functionIds)
            {
                AllocationStackItem next;
                if (!current.Children.TryGetValue(functionId, out next))
                {
                    next = new AllocationStackItem { FunctionId = functionId, Parent = current };
                    current.Children[functionId] = next;
                }
                next.Count++;
                current = next;
            }
        }

        /// <summary>The stack from the innermost frame out to this one.</summary>
        public IStackInfo CollectSiteStack(Dictionary<long, FunctionInfo> functions)
        {
            var frames = new List<AllocationStackItem>();
            for (AllocationStackItem item = this; item != null && item.Parent != null; item = item.Parent)
            {
                frames.Insert(0, item);
            }

            var site = new SiteInfo();
            foreach (AllocationStackItem frame in frames)
            {
                FunctionInfo function;
                if (functions == null || !functions.TryGetValue(frame.FunctionId, out function))
                {
                    function = new FunctionInfo(frame.FunctionId + "///");
                }
                LocatorInfo locator = frame.LocatorInfo;
                locator.FunctionInfo = function;
                site.Stack.Add(function);
                site.IPStack.Add(locator);
            }
            return site;
        }
    }
}
