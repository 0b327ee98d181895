/*
 * Describes one call-stack site: an id, a list of function frames and a list of
 * instruction-location frames, with helpers for display and comparison. CachedSimplifiedStack
 * narrows IPStack to frames around those matching the Focus pattern and remembers the last result.
 * SkipLevel reports the stored skip count only for stacks whose first frame has no class name.
 * StartsWith tests whether another site's frames form a prefix of this one.
 */
using System;
using System.Collections.Generic;
using Pelreza.RuntimeAnalyzer.Controls;

namespace Pelreza.RuntimeAnalyzer.Forms
{
    public class SiteInfo : IStackInfo
    {
        public static bool ShowExternThreadRoots = false; 

        private uint m_SiteId;

        public uint SiteId
        {
            get { return m_SiteId; }
            set { m_SiteId = value; }
        }
        
        private List<FunctionInfo> m_StackInfo;
        public List<FunctionInfo> Stack
        {
            get
            {
                return m_StackInfo;
            }
            set
            {
                m_StackInfo = value;
            }
        }

        private List<LocatorInfo> m_IpStackInfo;
        public List<LocatorInfo> IPStack
        {
            get
            {
                return m_IpStackInfo;
            }
            set
            {
                m_IpStackInfo = value;
            }
        }

        private List<LocatorInfo> m_cachedfiltered = null;
        private string CachedFilter = null;

        public string Focus;
        public List<LocatorInfo> CachedSimplifiedStack
        {
            get
            {
                if (CommonTools.IsNullString(Focus))
                {
                    return IPStack;
                }

                // The cached list is reused for as long as Focus equals the pattern it was built
                // for; a different Focus rebuilds it on the next read.
                if (CachedFilter == Focus)
                {
                    return m_cachedfiltered;
                }

                // Walks IPStack from its last frame to its first and keeps every matching frame
                // plus the frame visited right after it, because foundFirst is reset on each step
                // to whether the current frame matched. For IPStack [A, B, C, D] with only C
                // matching: D is skipped, C is kept, B is kept because C matched, and A is
                // skipped.
                List<LocatorInfo> newStack = new List<LocatorInfo>();
                bool foundFirst = false;
                for (int i = 0; i < IPStack.Count; ++i)
                {
                    LocatorInfo locatorInfo = IPStack[IPStack.Count - 1 - i];
                    string fullName = locatorInfo.FunctionInfo.MethodNameWithoutArgs;
                    bool match = Common.Utility.IsMatch(Focus, fullName);

                    if (foundFirst)
                    {
                        newStack.Add(locatorInfo);
                    }
                    else if (match)
                    {
                        newStack.Add(locatorInfo);
                    }

                    foundFirst = match;
                }
                // Reversing restores IPStack order after the backwards walk, so the example above
                // gives [B, C].
                newStack.Reverse();
                m_cachedfiltered = newStack;
                CachedFilter = Focus;
                return newStack;
            }
        }

        private int m_SkipLevel;

        public int SkipLevel
        {
            get 
            {
                // An empty stack, or a first frame with a class name, always reports 0 whatever
                // value was set.
                if (IPStack.Count == 0)
                    return 0;
                
                if (IPStack[0].FunctionInfo.ClassName != null)
                    return 0;

                return m_SkipLevel;
            }
            set 
            { 
                m_SkipLevel = value;
            }
        }

        private bool m_SkipWaitForSingleObject;

        public bool SkipWaitForSingleObject
        {
            get { return m_SkipWaitForSingleObject; }
            set { m_SkipWaitForSingleObject = value; }
        }

        /// <summary>
        /// Both lists start empty, so the members that count or index them work on a fresh site;
        /// SkipWaitForSingleObject starts true.
        /// </summary>
        public SiteInfo()
        {
            Stack = new List<FunctionInfo>();
            IPStack = new List<LocatorInfo>();
            SkipWaitForSingleObject = true;
        }

        /// <summary>
        /// True when this site's stack begins with siteInfo's frames. IPStack is compared when it
        /// is the longer list on siteInfo, otherwise Stack. The length guard checks this.Stack
        /// and, when IPStack is compared, this.IPStack.
        /// </summary>
        public bool StartsWith(SiteInfo siteInfo)
        {
            // Example: if siteInfo holds 2 Stack frames and 3 IPStack frames, diffCount is 3. The
            // first three IPStack entries are then compared with Equals, and this site needs at
            // least 3 entries in both lists. When the two counts are equal, IPStack is the list
            // compared.
            int diffCount = Math.Max(siteInfo.Stack.Count, siteInfo.IPStack.Count);

            if (diffCount > this.Stack.Count
                || (siteInfo.IPStack.Count == diffCount && diffCount > this.IPStack.Count))
            {
                return false;
            }
            for (int i = 0; i < diffCount; i++)
            {
                if (siteInfo.IPStack.Count == diffCount)
                {
                    if (!(siteInfo.IPStack[i].Equals(this.IPStack[i])))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!siteInfo.Stack[i].Equals(this.Stack[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
