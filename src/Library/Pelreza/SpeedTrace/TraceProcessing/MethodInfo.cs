using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Pelreza.SpeedTrace.Common.Collector;
using Pelreza.SpeedTrace.Engine;
using Pelreza.SpeedTrace.TraceProcessing.Common;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System.Xml.Serialization;
using Pelreza.Common;

namespace Pelreza.SpeedTrace.TraceProcessing
{
    /// <summary>
    /// MethodInfo class represents method info
    /// The info itself represented by MemberFunctionInfo class which is in the  Engine  Data  HandlerSharedData
    /// </summary>
    public class MethodInfo
    {
        #region options
        // static options that need to be assigned before the construction of the object (for now)
        private static TraceProcessor.AggregationType sAgregationLevel;
        private static string sTraceMessageEnd;
        private static string sTraceMessageStart;
        #endregion

        private HashtableEx<uint, MemberFunctionInfo> mTable_IdToInfo;
        private HashtableEx<long, string> mCacheFor_methodID_DisplayAttributesToDisplayText = new HashtableEx<long, string>();

        // cache for quick lookup
        // key - method signature
        // value - method ID

        // 1D array of dictionaries, one dictionary per display attributes
        // index to this array is based on the fields mIsNameSpaceIncluded (Bit 1) and mIsSignatureIncluded (Bit 0) of MemberFunctionInfo class
        // Index Contents
        // ------------------------
        // 0       No Namespace, No signature
        // 1       No Namespace, With signature
        // 2       With Namespace, No signature
        // 3       With Namespace, With signature
        private Dictionary<string, uint>[] mTable_SignatureToID;

        private static uint smMaxInfo;

        private Dictionary<Object, uint> mCacheFor_TraceMessageToID = new Dictionary<object, uint>();
        private static bool sUserTraceMessagesEnabled;

        public enum SpecialCallTreeNodes
        {
            TotalVisible = 0x70000001,
            TotalInvisible = 0x70000002,
        }

        public MethodInfo()
        {

            mTable_IdToInfo = new HashtableEx<uint,MemberFunctionInfo>();
        }

        #region options

        public static TraceProcessor.AggregationType AggregationLevel
        {
            get { return sAgregationLevel; }
            set { sAgregationLevel = value; }
        }


        public static string TraceMessageStartTag
        {
            get { return sTraceMessageStart; }
            set { sTraceMessageStart = value; }
        }

        public static string TraceMessageEndTag
        {
            get { return sTraceMessageEnd; }
            set { sTraceMessageEnd = value; }
        }

        #endregion

        public ICollection Keys
        {
            get
            {
                return mTable_IdToInfo.Keys;
            }
        }

        public void Clear()
        {
            // Only the id table and the display text cache are emptied. The signature lookup and
            // the trace message cache keep their entries.
            lock (this)
            {
                mTable_IdToInfo.Clear();
                mCacheFor_methodID_DisplayAttributesToDisplayText.Clear();
            }
        }

        public List<MethodData> Add(MethodData[] methodInfoList,Boolean isDotNet)
        {
            List<MethodData> duplicateData = new List<MethodData>();
            lock(this)
            {
            foreach (MethodData iMethodInfo in methodInfoList)
            {
                bool added = Add(iMethodInfo.id, iMethodInfo.name, isDotNet, iMethodInfo.numberOfCalls, iMethodInfo.dataTraceLen, iMethodInfo.ILSize);
                if (!added)
                {
                    duplicateData.Add(iMethodInfo);
                }
             }
  
            }

           return duplicateData;
           
        }
        /// <summary>
        /// Add the method to the table and return true.
        /// If trace is internal then return false (do not proccess trace method as a regular method).
        /// </summary>
        /// <param name="id"></param>
        /// <param name="Name"></param>
        /// <returns></returns>
        public bool Add(uint id, string Name, bool isDotNet, long numberOfHits, long dataTraceLen, int ILSize)
        {
            lock (this)
            {
                try
                {
                    // An id that is already known is left unchanged, but the return value still
                    // depends on numberOfHits.
                    if (!mTable_IdToInfo.ContainsKey(id))
                    {
                        InitializeSignatureTable();




                        bool isStart = false;
                        MemberFunctionInfo info = new MemberFunctionInfo(Name, isDotNet, numberOfHits, dataTraceLen,ILSize) { MethodId = id /*Makes easier for us to find the right huge number in the results text file */ };
                        // The start tag is checked before the end tag. isStart then stops a name
                        // that was already marked as a start from also being marked as an end.
                        if (TraceMessageStartTag != null)
                        {
                            if (info.FunctionName.EndsWith(TraceMessageStartTag))
                            {
                                // Replace removes every occurrence of the tag in the name, not
                                // only the trailing one.
                                info.FunctionName = info.FunctionName.Replace(TraceMessageStartTag, "");
                                isStart = true;
                                info.IsInternalTraceStartMethod = true;
                            }
                        }



                        if (info.ClassName != null)
                        {
                            //Support for new manually created traces.
                            if (info.ClassName == @"SpeedTrace.SpeedTrace"
                                || info.ClassName == @"Pelreza.SpeedTrace.SpeedTrace")
                            {
                                if (info.FunctionName.StartsWith(@"TraceMessageStart"))
                                {
                                    // This flag is static, so once any instance sees a user trace
                                    // method, it stays set for all instances until the setter
                                    // clears it.
                                    sUserTraceMessagesEnabled = true;
                                    info.IsAsyncTaskStart = true;
                                }
                                else if (info.FunctionName.StartsWith(@"TraceMessageEnd"))
                                {
                                    info.IsAsyncTaskEnd = true;
                                }
                            }
                        }

                        if (info.Namespace != null)
                        {
                            if (info.Namespace.StartsWith("Pelreza.SpeedTrace.Instrumentation"))
                            {
                                if (info.FunctionName.StartsWith("MemberFunctionTraceMessage") && !info.FunctionName.StartsWith("MemberFunctionTraceMessageEnd") && !info.FunctionName.StartsWith("MemberFunctionTraceMessage2Key"))
                                {
                                    sUserTraceMessagesEnabled = true;
                                    info.IsInternalTraceStartMethod = true;
                                    info.InternalPrimaryKeyCount = 1;
                                    info.IsSpeedTraceInternalTraceMethod = true;
                                }
                                else if (info.FunctionName.StartsWith("MemberFunctionTraceMessageEnd"))
                                {
                                    info.IsInternalTraceEndMethod = true;
                                    info.InternalPrimaryKeyCount = 1;
                                    info.IsSpeedTraceInternalTraceMethod = true;
                                }
                                else if (info.FunctionName.StartsWith("MemberFunctionTraceMessage2Key") && !info.FunctionName.StartsWith("MemberFunctionTraceMessage2KeyEnd"))
                                {
                                    sUserTraceMessagesEnabled = true;
                                    info.IsInternalTraceStartMethod = true;
                                    info.InternalPrimaryKeyCount = 2;
                                    info.IsSpeedTraceInternalTraceMethod = true;
                                }
                                else if (info.FunctionName.StartsWith("MemberFunctionTraceMessage2KeyEnd"))
                                {
                                    info.IsInternalTraceEndMethod = true;
                                    info.IsSpeedTraceInternalTraceMethod = true;
                                    info.InternalPrimaryKeyCount = 2;
                                }
                            }
                        }



                        if (!isStart)
                        {
                            if (TraceMessageEndTag != null)
                            {
                                if (info.FunctionName.EndsWith(TraceMessageEndTag))
                                {
                                    info.IsInternalTraceEndMethod = true;
                                }
                            }
                        }

                        AddToMethodTable(id, info);
            
                    }

                    // Entries with zero hits report false, so the batch Add collects them in its
                    // returned list together with the rejected ones.
                    if (numberOfHits == 0)
                    {
                        return false;
                    }

                    return true;
                }
                catch (Exception)
                {
                    // We only wanted to add if an exception ocuured.
                    if (!mTable_IdToInfo.ContainsKey(id))
                    {
                        // When building the info fails, the name is quoted with its single quotes
                        // escaped. For example, a'b becomes 'a\'b'.
                        string iName = "'" + Name.Replace("'", @"\'") + "'";
                        MemberFunctionInfo invalidnamedInfo = new MemberFunctionInfo(iName, isDotNet, numberOfHits, dataTraceLen,ILSize);
                        invalidnamedInfo.MethodId = id;

                        // If the plain name is already registered, the fallback entry points its
                        // MethodId at that id. The entry itself is still stored under the new id.
                        uint existingid = GetIDByName(Name);
                        if (existingid != 0)
                        {
                            invalidnamedInfo.MethodId = existingid;
                        }


                        AddToMethodTable(id, invalidnamedInfo);


                    }
                    // The fallback path always reports the method as added, whatever its hit
                    // count.
                    return true;
                }
            }


        }

        public MemberFunctionInfo GetInfo(uint methodId)
        {
            return mTable_IdToInfo[methodId];
        }

        public static string ExtractClassName(string methodCall)
        {
            // Extract ClassName from methodCall.
            // Method Call can be with or without parameters
            // The string up to the last period (.) is taken as the class name.
            // Support added for - Assembly.Class.Method or Class.Method, or Module.Class.Method
            string className = methodCall;

            // Parameters are cut off only when the parenthesis is not the first character. Nested
            // class separators '+' become '.' and the last segment is dropped. For example,
            // "Ns.Cls+Inner.Method(int a)" gives "Ns.Cls.Inner". A name with no period gives an
            // empty string.
            int paranthesisIndex = methodCall.IndexOf('(');

            if (paranthesisIndex > 0)
            {
                className = methodCall.Substring(0, paranthesisIndex);
            }
            className = className.Replace(" ", "");
            className = className.Replace("+", ".");
            string[] classNames = className.Split('.');
            className = string.Join(".", classNames, 0, classNames.Length - 1);
            return className;
        }

        #region Initialize mTable_SignatureToID
        // The cache is a 1D array of dictionaries; 1 Dictionary entry for each display attribute
        private void InitializeSignatureTable()
        {
            if (mTable_SignatureToID == null)
            {
                mTable_SignatureToID = new Dictionary<string, uint>[4];
                for (int i = 0; i < mTable_SignatureToID.Length; i++)
                {
                    mTable_SignatureToID[i] = new Dictionary<string, uint>();
                }
            }
        }
        #endregion

        /// <summary>
        /// Retrieve the method ID based on the method signature from the lookup cache.
        /// </summary>
        /// <param name="name">method signature to lookup</param>
        /// <returns>the method ID of the argument; non-zero if found; zero if not found</returns>
        public uint GetIDByName(string name)
        {
            return GetIDByName(name, MemberFunctionInfo.DisplayAttributes.ShowNamespace, MemberFunctionInfo.DisplayAttributes.ShowSignature);
        }
        public uint GetIDByName(string name, bool isNameSpaceIncluded, bool isSignatureIncluded)
        {
            // Bit 1 is the namespace flag and bit 0 the signature flag, so namespace without
            // signature gives index 2 and both give index 3. mTable_SignatureToID is only created
            // inside Add or AddToMethodTable, so one of them must have run before any lookup here.
            int Index = ((isNameSpaceIncluded ? 1 : 0) << 1) + (isSignatureIncluded ? 1 : 0);
            Dictionary<string, uint> idsByName = mTable_SignatureToID[Index];
            uint result;
            idsByName.TryGetValue(name, out result);
            return result;
        }

        public string GetName(uint methodId)
        {
            return GetName(methodId, MemberFunctionInfo.DisplayAttributes.ShowNamespace, MemberFunctionInfo.DisplayAttributes.ShowSignature);
        }

        public string GetName(uint methodId, bool ShowNamespace, bool ShowSignatures)
        {
            // These two ids are reserved for the total nodes of the call tree and never come from
            // the method table.
            if (methodId == uint.MaxValue)
            {
                return "[TotalInvisible]";
            }
            else if (methodId == 4294967294u)
            {
                return "[TotalVisible]";
            }


            // The low 8 bits hold the two display flags and the method id sits above them, so each
            // id has up to four cached texts. For example, id 5 with namespace and signature gives
            // (5 << 8) + 2 + 1 = 1283.
            long key = (((long)methodId) << 8) + ((ShowNamespace ? 1 : 0) << 1) + (ShowSignatures ? 1 : 0);
            string value = mCacheFor_methodID_DisplayAttributesToDisplayText[key];
            // A null result is treated as not yet cached, so the text is built and stored below.
            if (value != null)
            {
                return value;
            }

            MemberFunctionInfo info = GetInfo(methodId);
            string text = GetMethodText(info, ShowNamespace, ShowSignatures);
            mCacheFor_methodID_DisplayAttributesToDisplayText[key] = text;
            return text;

        }


        /// <summary>
        /// Return a method signature based on the specified display attributes.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ShowNamespace">true - the returned method signature should contain namespace</param>
        /// <param name="ShowSignatures"> true - the returned method signature should contain method parameters</param>
        /// <returns></returns>
        public static string GetMethodText(MemberFunctionInfo info, bool ShowNamespace, bool ShowSignatures)
        {
            if (info == null || info.FunctionName == null || info.FunctionName.Length == 0)
            {
                return "No Name";
            }


            // if an info doesn't have metadataToken it's the default one.
            if (info.MetadataToken == 0)
            {
                return info.FunctionName;
            }

            string ClassName = null;
            if (ShowNamespace)
            {
                // Appending to a null string yields just the namespace followed by a period.
                ClassName += info.Namespace + ".";
            }

            // Support added for the following - Assembly.Class.Method or Class.Method, or Module.Class.Method
            string displayedString = ClassName + info.ClassName + "." + info.FunctionName;
            if (ShowSignatures)
            {
                displayedString += info.GetParameterAsText(ShowNamespace);
            }

            return displayedString;


        }

        public static uint MaxInfo
        {
            set
            {
                // ignore special callnode entries
                if (value == 4294967294u)
                {
                    return;
                }
                if (value == uint.MaxValue)
                {
                    return;
                }
                smMaxInfo = value;
            }
            get
            {
                return smMaxInfo;
            }
        }

        private uint GetNextId()
        {
            uint id = MaxInfo;
            // Ids are handed out in steps of 32 above the highest id seen, and the new maximum is
            // returned. For example, a MaxInfo of 100 yields id 132 and leaves MaxInfo at 132.
            MaxInfo = id + 32;
            return MaxInfo;
        }

        /// <summary>
        /// Create an internal list of methods which are included in the filter focus. This list is used during NameCruncher to quickly 
        /// determine if a method was included in the focus filter. Method are compared using lower case (case insensitive) as this is what the
        /// user would be expecting. Also the filters are passed in lower case.
        /// </summary>
        /// <param name="pFilter"></param>
        internal void ApplyFormatForFocusFilter(String pFilter)
        {
            bool trueFilter = Utility.IsEmptyFilter(pFilter);

            foreach (MemberFunctionInfo memberfunctioninfo in mTable_IdToInfo.Values)
            {
                // An empty filter marks every method as matching. Otherwise the lower-cased short
                // display text is matched against the filter, which is expected in lower case too.
                memberfunctioninfo.IsMatchingFocusFilter =
                    (trueFilter ? true : Utility.IsMatch(pFilter, memberfunctioninfo.AsShortDisplayText?.ToLower()));

            }
        }

        public uint Create(MemberFunctionInfo memberFunctionInfo)
        {
            uint id = GetNextId();
            AddToMethodTable(id, memberFunctionInfo);

            return id;
        }


        public void AddToMethodTable(uint id, MemberFunctionInfo info)
        {
            if (info == null)
            {
                info = new MemberFunctionInfo("Null Object Detected", false, 0, 0, 0);
            }

            // A resolved user trace is looked up by its function name, so a later entry with the
            // same name replaces the earlier id.
            if (info.IsResolvedUserTrace)
            {
                mCacheFor_TraceMessageToID[info.FunctionName] = id;
            }

            mTable_IdToInfo.Add(id, info);
            // Keeps MaxInfo at or above every stored id, so ids from GetNextId cannot collide with
            // ids read from a trace. MaxInfo is static, so this maximum is shared by all
            // instances.
            if (id > MaxInfo)
            {
                MaxInfo = id;
            }
            string text = info.AsDisplayText;

            if (text != null)
            {
                // When the same display text is already registered, the new entry takes the first
                // id as its MethodId. Both ids stay in mTable_IdToInfo, and the lookup keeps
                // pointing at the first id.
                InitializeSignatureTable();
                uint existingId = GetIDByName(text);
                if (existingId != 0)
                {
                    info.MethodId = existingId;
                }
                else
                {
                    // Only indexes 3, 2 and 0 are filled here. GetName also fills the display text
                    // cache for the new id.
                    mTable_SignatureToID[3][text] = id;
                    mTable_SignatureToID[2][GetName(id, true, false)] = id;
                    mTable_SignatureToID[0][GetName(id, false, false)] = id;
                }

                // In namespace or module aggregation, a pseudo entry named by the quoted namespace
                // or module is added once under its own id. The recursive call goes through the
                // same registration steps.
                if (AggregationLevel == TraceProcessor.AggregationType.NamespaceLevel)
                {
                    if (!mTable_IdToInfo.ContainsKey(info.NamespaceId))
                    {
                        AddToMethodTable(info.NamespaceId, new MemberFunctionInfo("'" + info.Namespace + "'", false, 0, 0, 0));
                    }
                }
                else if (AggregationLevel == TraceProcessor.AggregationType.ModuleLevel)
                {
                    if (!mTable_IdToInfo.ContainsKey(info.ModuleId))
                    {
                        AddToMethodTable(info.ModuleId, new MemberFunctionInfo("'" + info.Module + "'", false, 0, 0, 0));
                    }
                }
            }
        }

        public static bool UserTraceMessagesEnabled
        {
            get { return sUserTraceMessagesEnabled; }
            set { sUserTraceMessagesEnabled = value; }
        }

        internal bool ContainsTraceMessage(string traceMessage)
        {
            return mCacheFor_TraceMessageToID.ContainsKey(traceMessage);
        }

        internal uint GetTraceMessageId(string traceMessage)
        {
            return mCacheFor_TraceMessageToID[traceMessage];
        }

        internal void SetTraceMessageId(string traceMessage, uint id)
        {
            mCacheFor_TraceMessageToID[traceMessage] = id;
        }

        /// <summary>
        /// Save the methods of the output together with the resolved user trace messages to the XML output file.
        /// </summary>
        /// <param name="fileName">filename of the SpeedTrace output (transformed trace)</param>
        /// <param name="output">an object containing the transformed trace</param>
        public void UpdateOutputInfo(String fileName, TraceOutput output)
        {
            // get the TraceOutput object's array of methods
            TraceOutputMethod[] existingMethods = output.Methods;

            // re-sizes the array to contain *ALL* of the entries in MemberInfo
            // including user-traced methods (Begin/End Tag inprocessor)
            output.Methods = new TraceOutputMethod[mTable_IdToInfo.Count];
           
            // Existing methods are copied first, in their original order. Resolved user trace
            // entries are then appended after them, within an array sized to the whole method
            // table.
            int index = 0;

            // copy the entries over to the TraceOutput object

            for (int i = 0; i < existingMethods.Length; i++)
            {
                // get a method entry from the TraceOutput File
                TraceOutputMethod method = existingMethods[i];

                output.Methods[index] = method;
                

                // get the corresponding entry ffrom the MethodInfo Table
                var info = GetInfo((uint)method.ID);

                // if the method represents a user trace entry (internal'd mehtod),
                // skip it: the user trace entries are appended from the table below
                if (info != null && info.IsResolvedUserTrace)
                {
                    continue;
                }

                index++;
            }


           



            // save the method table entries that represent user trace messages
            foreach (var iMethodID in mTable_IdToInfo.Keys)
            {
                // get the entry from the methodTable
                MemberFunctionInfo info = mTable_IdToInfo[iMethodID];

                // save it only if it represents a user trace message
                if (info.IsResolvedUserTrace)
                {
                    output.Methods[index] = new TraceOutputMethod
                    {
                        ID = iMethodID,
                        IsFunctionPublic  = info.IsPublic,
                        LengthOfDataTrace = info.DataTraceLen,
                        NumberOfCalls = info.NumberOfHits,
                        Name = info.AsText,
                        ILSizeSpecified = true,
                        ILSize =  info.IlSize

                    };

                    index++;
                }
            }


            XmlSerializer serializer = new XmlSerializer(output.GetType());
            // The file is overwritten, not appended to. Because the serializer writes to the base
            // stream, the writer's encoding is not applied, and XmlSerializer picks its own
            // encoding for the XML.
            StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default);
            serializer.Serialize(sw.BaseStream, output);
            sw.Close();
        }

        /// <summary>
        /// Save the complete method as is to the the xml output file.
        /// Used to keep method ID correct for filtering.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="output"></param>
        public void UpdateOutputInfoForMerge(string fileName, TraceOutput output)
        {
            // get the TraceOutput object's array of methods
            TraceOutputMethod[] existingMethods = output.Methods;

            // re-sizes the array to contain *ALL* of the entries in MemberInfo
            // including user-traced methods (Begin/End Tag inprocessor)
            output.Methods = new TraceOutputMethod[mTable_IdToInfo.Count];

            // Every table entry is written with its own id, in the enumeration order of the table,
            // so ids stay as they are in the merged file.
            int index = 0;

            // copy the entries over to the TraceOutput object

            foreach (uint methodId in mTable_IdToInfo.Keys)
            {
                uint iMethodID = methodId;

                // get the entry from the methodTable
                MemberFunctionInfo info = mTable_IdToInfo[iMethodID];

                TraceOutputMethod method = new TraceOutputMethod
                    {
                        ID = iMethodID,
                        IsFunctionPublic = info.IsPublic,
                        LengthOfDataTrace = info.DataTraceLen,
                        NumberOfCalls = info.NumberOfHits,
                        Name = info.AsText,
                        ILSizeSpecified = true,
                        ILSize = info.IlSize

                    };

                output.Methods[index] = method;

                // increment the index
                index++;
            }

            XmlSerializer serializer = new XmlSerializer(output.GetType());
            StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default);
            serializer.Serialize(sw.BaseStream, output);
            sw.Close();
        }
    }

    public class FilterList<FilterEntryType> : SortedList<int, FilterEntryType> where FilterEntryType : IFilterEntry
    {
        private int mActiveCount;
        private bool mIsComplexType;
        private Dictionary<int, FilterEntryType> mSortedActiveValues = new Dictionary<int, FilterEntryType>();
        private DateTime mUpdateTime = DateTime.MinValue;

        public FilterList() : base()
        {

        }
        public DateTime UpdateTime
        {
            get { return mUpdateTime; }
            set { mUpdateTime = value; }
        }
        public static FilterList<ProfileFilterEntry> Create(SortedList filterList)
        {
            FilterList<ProfileFilterEntry> result = new FilterList<ProfileFilterEntry>();



            foreach (int iPriority in filterList.Keys)
            {
                ProfileFilterEntry FilterEntry = (ProfileFilterEntry)filterList[iPriority];
                // Keys from the source list are kept as the priorities. They are cast to int, so
                // any other key type throws.
                result.Add(iPriority, FilterEntry);

            }

            return result;
        }

        /// <summary>
        /// Convert passed in filter list into a SortedList that the this class (Filterlist)
        /// can work with.
        /// The first filter entry in the filterList must have a priority of 1
        /// </summary>
        /// <param name="filterList"></param>
        /// <returns></returns>
        public static FilterList<ProfileFilterEntry> Create(List<ProfileFilterEntry> filterList)
        {
            FilterList<ProfileFilterEntry> filters = new FilterList<ProfileFilterEntry>();

            int priority = 1;

            foreach (ProfileFilterEntry entry in filterList)
            {
                // Priorities are assigned as consecutive numbers from 1 in list order. For
                // example, three entries get priorities 1, 2 and 3.
                filters.Add(priority++, entry);
            }

            return filters;
        }

        /// <summary>
        /// Recalculate filter statistics.
        /// 
        /// Must be called before any other FilterList function.
        /// </summary>
        public void Refresh()
        {
            // only update count for non-hidden items.
            this.ActiveCount = UpdateActiveCount();
            // This must follow UpdateActiveCount, because it reads the active entries that
            // UpdateActiveCount has just rebuilt.
            this.IsComplexType = UpdateIsComplexType();

            // Records when the statistics were last recalculated.
            mUpdateTime = System.DateTime.Now;

        }

        /// <summary>
        /// Gets the filter entry at the specified index in the collection of visible items
        /// </summary>
        /// <param name="index">an index based upon the number of visible items; defaults to the entire collection</param>
        /// <returns></returns>
        public FilterEntryType GetActiveItem(int index)
        {
            // return a NULL for an invalid index
            if (index >= mSortedActiveValues.Count)
            {
                return default(FilterEntryType);
            }

            return mSortedActiveValues[index];
        }

        public FilterList<FilterEntryType> Clone()
        {
            FilterList<FilterEntryType> result = new FilterList<FilterEntryType>();
   
            for (int i = 0; i < this.Count; i++)
            {
                FilterEntryType item = (FilterEntryType) this.Values[i].Clone();
                // The clone is keyed by position from 0, so the priorities are renumbered. For
                // example, keys 1, 5 and 9 become 0, 1 and 2, while their order is kept.
                result.Add(i, item);
            }

            // Refresh is required so that the clone's active list and counters match its copied
            // entries.
            result.Refresh();

            return result;
        }

        public System.Collections.ArrayList ToArrayList()
        {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            for (int i = 0; i < this.Count; i++)
            {
                FilterEntryType item = (FilterEntryType)this.Values[i];
                result.Add(item);
            }

            return result;

        }

        /// <summary>
        /// Creates a list of visible rows for purposes of sorting and displaying in a dialog window
        /// The old comment for the show/hide ability said that we cannot actually modify the underlying data
        /// since the display in SpeedTrace and Engine data is still needed
        /// </summary>
        private int UpdateActiveCount()
        {

            // Active entries are stored under dense indexes 0 to n-1 in priority order, so
            // GetActiveItem can address them by position among the active entries only.
            mSortedActiveValues.Clear();

            int activeIndex = 0;

            for (int i = 0; i < this.Count; i++)
            {
                FilterEntryType entry = this.Values[i];
                if (entry.IsActive)
                {
                    mSortedActiveValues.Add(activeIndex, entry);
                    ++activeIndex;
                }
            }
            return activeIndex;
        }

        /// <summary>
        /// How many entries are marked as being current active in this filter list.
        /// </summary>
        public int ActiveCount
        {
            get { return mActiveCount; }
            set { mActiveCount = value; }
        }
        /// <summary>
        /// Does the filter list contain any complex filters
        /// </summary>
        public bool IsComplexType
        {
            get { return mIsComplexType; }
            set { mIsComplexType = value; }
        }

        /// <summary>
        /// Method to check whether a Filter contains complex filters.
        /// </summary>
        /// <returns>returns flag indicating complex filters for this</returns>
        private bool UpdateIsComplexType()
        {
            // Only active entries count. A complex filter that is inactive does not make the list
            // complex.
            for (int i = 0; i < mSortedActiveValues.Count; ++i)
            {
                if ( mSortedActiveValues[i].IsComplexType)
                {
                    return true;
                }
            }
            return false;
        }


    }
}
