/*
 * Keeps a registry of traced methods keyed by numeric id. It classifies each new entry as a trace
 * start, trace end or async marker, and answers name-to-id and id-to-name lookups. AddTraces and
 * AddTrace take host records under the registry lock and pass each new FunctionDetails to
 * StoreMethod. StoreMethod stores it, raises the static LastMethodId, indexes its display name in
 * the name tables and, depending on the static AggregationType, adds a parent namespace or module
 * entry. The tag strings, aggregation mode, last id and user-message flag are static, so every
 * registry instance shares them, and the two save methods serialize the registry into a
 * TraceOutput as XML.
 */
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Metadata
{

    /// <summary>
    /// This class contains the methods recorded by the host.
    /// </summary>
    ///

    public class MethodRegistry
    {

        private const int BufferSize = 1024;

        public enum SpecialCallTreeNodes
        {
            TotalVisible = 0x70000001,
            TotalInvisible = 0x70000002,
        }



        /// <summary>
        /// Shared by all registries. StoreMethod reads it to decide whether each stored method also
        /// gets a parent entry for its namespace (NamespaceLevel) or for its module (ModuleLevel).
        /// </summary>
        public static TraceContext.AggregationType AggregationType { get; set; }

        /// <summary>
        /// Suffix that marks a trace start method in incoming names, and AddTrace strips it from
        /// the name. Null turns the check off.
        /// </summary>
        public static string TraceMessageStartTag { get; set; }
        /// <summary>
        /// Suffix that marks a trace end method. AddTrace checks it only for names that did not end
        /// with the start tag, and null turns the check off.
        /// </summary>
        public static string TraceMessageEndTag { get; set; }

        /// <summary>
        /// Method details keyed by method id. An entry may be stored under one id while its
        /// MethodId property points at an earlier id with the same display name (see StoreMethod).
        /// </summary>
        CachedDictionary<uint, FunctionDetails> GlobalMethodData;

        /// <summary>
        /// Four name-to-id tables indexed by (includeNamespace ? 2 : 0) + (includeArguments ? 1 :
        /// 0). They stay null until AddTrace or StoreMethod first needs them, and StoreMethod fills
        /// only slots 3, 2 and 0.
        /// </summary>
        Dictionary<string, uint>[] GlobalMethodNameLookupTables;

        /// <summary>
        /// Static, so ids allocated through AddMethod advance across every registry instance.
        /// </summary>
        static uint lastMethodId;

        public MethodRegistry()
        {
            GlobalMethodData = new CachedDictionary<uint, FunctionDetails>();
        }

        public ICollection MethodIds
        {
            get { return GlobalMethodData.Keys; }
        }

        public void ClearCaches()
        {
            // Holds the same lock as AddTraces and AddTrace, so the caches are not reset in the
            // middle of an insert.
            lock (this)
            {
                GlobalMethodData.ClearCache();
                _cachedFullMethodNames.ClearCache();
            }
        }

        // Functions for adding methods
        public List<MethodEntry2> AddTraces(MethodEntry2[] methodEntries, bool isPublic)
        {
            // Collects the records that AddTrace reports as failed, which are those whose
            // DataTraceLength is zero outside the exception path.
            List<MethodEntry2> rejected_methods = new List<MethodEntry2>();
            // One lock covers the whole batch so other threads' inserts cannot interleave with it.
            // AddTrace takes the same lock again, which the reentrant Monitor behind lock allows.
            lock (this)
            {
                foreach (MethodEntry2 methodFix in methodEntries)
                {
                    // A record whose id is already registered does not replace the stored entry,
                    // but it still counts as rejected if its trace length is zero.
                    bool success = AddTrace(methodFix.MethodId, methodFix.FunctionName, isPublic, (long)methodFix.DataTraceLength, methodFix.ElapsedTimeTicks, methodFix.Size);
                    if (success == false)
                    {
                        rejected_methods.Add(methodFix);
                    }
                }
            }

            return rejected_methods;
        }

        public bool AddTrace(uint methodId, string functionName, bool isPublic,
            long dataTraceLength,  long elapsedTimeTicks, int size)
        {
            lock (this)
            {
                try
                {
                    // The first record for an id wins, and later records with that id only feed
                    // the return value below.
                    if (!GlobalMethodData.ContainsKey(methodId))
                    {
                        // The lookup tables are created lazily here so that FindMethodId,
                        // including the call in the catch block, has them available.
                        if (GlobalMethodNameLookupTables == null)
                        {
                            GlobalMethodNameLookupTables = new Dictionary<string, uint>[4];
                            for (int i = 0; i < GlobalMethodNameLookupTables.Length; i++)
                            {
                                GlobalMethodNameLookupTables[i] = new Dictionary<string, uint>();
                            }
                        }

                        // 3 means no start tag was found. It becomes 1 when the name ends with
                        // TraceMessageStartTag, and that value then suppresses the end-tag check
                        // below.
                        int functionType = 3;
                        FunctionDetails method;

                        method = new FunctionDetails(functionName, isPublic, dataTraceLength, elapsedTimeTicks, size);
                        method.MethodId = methodId;
                        if (TraceMessageStartTag != null)
                        {
                            // For example, with a start tag of "_B", "Parse_B" becomes "Parse" and
                            // is flagged as a start method. Replace removes every occurrence of
                            // the tag, not only the trailing one.
                            if (method.FunctionName.EndsWith(TraceMessageStartTag))
                            {
                                method.FunctionName = method.FunctionName.Replace(TraceMessageStartTag, "");
                                functionType = 1;
                                method.IsInternalTraceStartMethod = true;
                            }

                        }
                        if (method.ClassName != null)
                        {
                            // Enter and Exit methods of these two controller classes mark the
                            // start and end of an async task. An Enter also turns on the shared
                            // UserTraceMessagesEnabled flag.
                            if (method.ClassName == "SpeedTraceController.TraceMessageMethods" ||
                                method.ClassName == "SpeedTraceControllerAsync.TraceMessageMethodsAsync")
                            {
                                if (method.FunctionName.StartsWith("Enter"))
                                {
                                    UserTraceMessagesEnabled = true;
                                    method.IsAsyncTaskStart = true;

                                }
                                else if (method.FunctionName.StartsWith("Exit"))
                                {
                                    method.IsAsyncTaskEnd = true;
                                }

                            }
                        }

                        if (method.ClassNamespace != null)
                        {
                            // Methods in a namespace starting with SpeedTraceAttribute become
                            // internal trace start or end markers. InternalPrimaryKeyCount is 1
                            // for Enter/Exit and 2 for the StartTimeProfile/EndTimeProfile pair,
                            // and only the start methods set UserTraceMessagesEnabled.
                            if (method.ClassNamespace.StartsWith("SpeedTraceAttribute"))
                            {
                                if (method.FunctionName.StartsWith("Enter"))
                                {
                                    UserTraceMessagesEnabled = true;
                                    method.IsInternalTraceStartMethod = true;
                                    method.InternalPrimaryKeyCount = 1;                                        
                                    method.IsSpeedTraceInternalTraceMethod = true;
                                }
                                else if (method.FunctionName.StartsWith("Exit"))
                                {
                                    method.IsInternalTraceEndMethod = true;
                                    method.InternalPrimaryKeyCount = 1;
                                    method.IsSpeedTraceInternalTraceMethod = true;
                                }
                                else if (method.FunctionName.StartsWith("StartTimeProfile"))
                                {
                                    UserTraceMessagesEnabled = true;
                                    method.IsInternalTraceStartMethod = true;
                                    method.InternalPrimaryKeyCount = 2;
                                    method.IsSpeedTraceInternalTraceMethod = true;
                                }
                                else if (method.FunctionName.StartsWith("EndTimeProfile"))
                                {
                                    method.IsInternalTraceEndMethod = true;
                                    method.IsSpeedTraceInternalTraceMethod = true;
                                    method.InternalPrimaryKeyCount = 2;
                                }
                            }
                        }
                        // The end-tag check runs only when no start tag was stripped, so a name
                        // cannot be marked both ways by the tags.
                        if (functionType == 3)
                        {
                            if (TraceMessageEndTag != null)
                            {
                                if (method.FunctionName.EndsWith(TraceMessageEndTag))
                                {
                                    method.IsInternalTraceEndMethod = true;
                                }
                            }
                        }

                        // StoreMethod runs inside this lock and takes none of its own.
                        StoreMethod(methodId, method);
                    }

                    bool isSuccess = true;
                    // A zero trace length still leaves the method stored. False only tells
                    // AddTraces to put the record on its rejected list.
                    if (dataTraceLength == 0)
                        isSuccess = false;

                    return isSuccess;

                }
                catch (Exception)
                {
                    // Any exception in the try block lands here. If the id is still unknown, an
                    // entry under an Unmanaged name is stored so the id resolves, and the call
                    // reports success whatever the trace length.
                    if (!GlobalMethodData.ContainsKey(methodId))
                    {
                        // Every occurrence of the text from message code 3384 becomes a dot, and
                        // the result is wrapped as "Unmanaged ...()".
                        string eName = "Unmanaged " + functionName.Replace(Messages.GetCode(3384), ".") + "()";
                        FunctionDetails method;
                        method = new FunctionDetails(eName, isPublic, dataTraceLength, elapsedTimeTicks, size);
                        method.MethodId = methodId;
                        // If the raw name is already indexed in the namespace-and-arguments table,
                        // the entry's MethodId points to that earlier id, though the entry is
                        // still stored under methodId.
                        uint requestedUniqueMethodId = FindMethodId(functionName);
                        if (requestedUniqueMethodId != 0)
                        {
                            method.MethodId = requestedUniqueMethodId;                            
                        }

                        StoreMethod(methodId, method);
                    }

                    return true;
                }
            }
        }



        /// <summary>
        /// Reads through the cache indexer. What a missing id yields depends on CachedDictionary,
        /// and SaveTraceOutput checks the result for null.
        /// </summary>
        public FunctionDetails GetMethod(uint methodId)
        {
            FunctionDetails function = GlobalMethodData[methodId];
            return function;
        }


        /// <summary>
        /// Keeps the text before the first "!" (only when it is not at index 0), shortens
        /// SpeedTrace to ST and Controller to CTL, then drops the last dotted segment. Example:
        /// "App.SpeedTraceController.Run!lib" gives "App.STCTL", and a name with no dot gives an
        /// empty string.
        /// </summary>
        public static string GetClassName(string methodName)
        {
            string recv = methodName;
            int indexOfLib = methodName.IndexOf("!");
            if (indexOfLib > 0)
            {
                recv = methodName.Substring(0, indexOfLib);
            }
            recv = recv.Replace("SpeedTrace", "ST");
            recv = recv.Replace("Controller", "CTL");
            string[] strParts = recv.Split('.');
            recv = string.Join(".", strParts, 0, strParts.Length - 1);
            return recv;
        }

        public uint FindMethodId(string functionName)
        {
            return FindMethodIdWithFlags(functionName, FunctionDetails.Flags2.IncludeNamespace, FunctionDetails.Flags2.IncludeArguments);
        }

        public uint FindMethodIdWithFlags(string functionName, bool includeNamespace, bool includeArguments)
        {
            // Table index: the namespace flag is bit 1 and the arguments flag bit 0, so (true,
            // true) is 3, (true, false) is 2 and (false, false) is 0.
            int k = ((includeNamespace == true) ? 1 : 0) << 1;
            int j = (k + ((includeArguments == true) ? 1 : 0));
            // The tables must already exist; they are created by the first AddTrace or StoreMethod
            // that needs them.
            Dictionary<string, uint> d = GlobalMethodNameLookupTables[j];


            uint c = 0;
            // TryGetValue leaves c at 0 on a miss, so callers treat a 0 result as not found.
            d.TryGetValue(functionName, out c);
            
            return c;
        }

        /// <summary>
        /// Built method names keyed by id and flag bits; ClearCaches clears them.
        /// </summary>
        CachedDictionary<long, string> _cachedFullMethodNames = new CachedDictionary<long, string>();

        public string GetMethodName(uint methodId)
        {
            return GetMethodNameWithFlags(methodId, FunctionDetails.Flags2.IncludeNamespace, FunctionDetails.Flags2.IncludeArguments);
        }


        public string GetMethodNameWithFlags(uint methodId, bool includeNamespace, bool includeArguments)
        {
            // The two top uint values are reserved ids that resolve to fixed names without a
            // lookup. The LastMethodId setter never stores them.
            if (methodId == uint.MaxValue)                
            {
                return Messages.GetCode(3435);
            }
            else if (methodId == (uint.MaxValue - 1))
            {
                return "Virtual Main";
            }

            // The id is shifted left 8 bits, then the namespace bit (2) and the arguments bit (1)
            // are added. For example, id 5 with namespace only gives 1280 + 2 = 1282, and the long
            // keeps the shift from overflowing.
            long cacheKey = ((long)methodId << 8) + ((includeNamespace ? 1 : 0) << 1) + (includeArguments ? 1 : 0);
            string fullMethodName = _cachedFullMethodNames[cacheKey];
            // A null from the cache means the name has not yet been built for this flag pair.
            if (fullMethodName != null)
            {
                return fullMethodName;
            }
            else
            {
                FunctionDetails method = GetMethod(methodId);
                string name = BuildMethodName(method, includeNamespace, includeArguments);
                // The cached name is not refreshed if the entry changes later; ClearCaches is what
                // drops it.
                _cachedFullMethodNames[cacheKey] = name;
                return name;
            }
        }


        /// <summary>
        ///  Note: This api calls into Function object without holding a lock.
        /// </summary>
        /// <param name="method"></param>
        /// <param name="includeNamespace"></param>
        /// <param name="includeArguments"></param>
        /// <returns></returns>
        public static string BuildMethodName(FunctionDetails method, bool includeNamespace, bool includeArguments)
        {
            // Null details or an empty name give the fixed text from message code 3475.
            if (method == null || method.FunctionName == null || method.FunctionName.Length == 0)
            {
                return Messages.GetCode(3475);
            }

            // A zero MetadataToken means the stored name is returned as is, and both flags are
            // ignored.
            if (method.MetadataToken == 0)
            {
                return method.FunctionName;
            }
            else
            {
                string name = null;
                // The name starts as null, and concatenating null with a string yields just the
                // string. So with includeNamespace false the result begins at the class name, e.g.
                // "Parser.Run" rather than "App.Parser.Run".
                if (includeNamespace == true)
                {
                    name += (method.ClassNamespace + ".");
                }
                name += method.ClassName + "." + method.FunctionName;

                if (includeArguments == true)
                {
                    name += method.GetArguments(includeNamespace);
                }

                return name;
            }
        }


        /// <summary>
        /// Static, so the highest id seen is shared by every registry.
        /// </summary>
        public static uint LastMethodId
        {
            get
            {                
                return lastMethodId;
            }

            set
            {
                // Sets to the two reserved ids are ignored, which keeps them free for the fixed
                // names in GetMethodNameWithFlags.
                if (value == (uint.MaxValue - 1))
                    return;

                if (value == uint.MaxValue)
                    return;

                lastMethodId = value;
            }
        }

        private uint GetNextAvailableMethodId()
        {
            // Ids are handed out in steps of 32 above the highest id seen. For example, if the
            // last id is 100, the next one is 132.
            uint recv = LastMethodId;
            LastMethodId = recv + 32;
            return LastMethodId;
        }

        
        /// <summary>
        /// Sets markedAsTracingMarker on every stored method. All are true when PathHashing says
        /// the marker string requests everything; otherwise each is true where the marker string
        /// matches its lowercased full name, and a null FullName is passed as null.
        /// </summary>
        internal void UpdatePublicFlags(string internalTraceMarkers)
        {
            string strInternalTraceMarkers = internalTraceMarkers;
            bool requestAll = PathHashing.RequestAllInternalTraceMarkers(strInternalTraceMarkers);
            foreach (FunctionDetails methodInfo in GlobalMethodData.Values)
            {
                bool isMatch = false;
                if (requestAll != true)
                {
                    isMatch = PathHashing.IsInternalMarkerMethodPresent(strInternalTraceMarkers, methodInfo.FullName?.ToLower());
                }
                else
                {
                    isMatch = true;
                }
                methodInfo.markedAsTracingMarker = isMatch;
            }
        }

        /// <summary>
        /// Allocates a fresh id above every id stored so far instead of taking one from the host.
        /// No lock is taken here.
        /// </summary>
        public uint AddMethod(FunctionDetails method)
        {
            uint recv = GetNextAvailableMethodId();
            StoreMethod(recv, method);
            return recv;
        }

        public void StoreMethod(uint methodId, FunctionDetails method)
        {
            // A null entry is replaced by a placeholder named from message code 3494, so every
            // stored id has details.
            if (method == null)
            {
                method = new FunctionDetails(Messages.GetCode(3494), false, 0, 0, 0);
            }
            // Only invoked methods are recorded by plain function name for ContainsMethodName and
            // GetMethodIdByName. A later invoked method with the same name overwrites the id.
            if (method.BeenInvoked)
            {
                m_function2Id[method.FunctionName] = methodId;
            }
            // The entry is stored before the name lookups below, because GetMethodNameWithFlags
            // reads it back through GetMethod.
            GlobalMethodData.Add(methodId, method);
            // Keeps LastMethodId at the highest stored id, so AddMethod allocates above
            // host-supplied ids.
            if (methodId > LastMethodId)
            { LastMethodId = methodId; }

            string fullMethodname = method.MethodNameToDisplay;
            if (fullMethodname != null)
            {
                if (GlobalMethodNameLookupTables == null)
                {
                    GlobalMethodNameLookupTables = new Dictionary<string, uint>[4];
                    for (int i = 0; i < GlobalMethodNameLookupTables.Length; i++)
                    {
                        GlobalMethodNameLookupTables[i] = new Dictionary<string, uint>();
                    }
                }
                // If this display name already maps to an id, the new entry takes that MethodId
                // and the tables keep the first id. Otherwise the id is registered under three
                // name forms.
                uint recv = FindMethodId(fullMethodname);
                if (recv != 0)
                {
                    method.MethodId = recv;
                }
                else
                {
                    GlobalMethodNameLookupTables[3][fullMethodname] = methodId;
                    // These calls also fill the name cache for this id as a side effect.
                    GlobalMethodNameLookupTables[2][GetMethodNameWithFlags(methodId, true, false)] = methodId;
                    GlobalMethodNameLookupTables[0][GetMethodNameWithFlags(methodId, false, false)] = methodId;
                }

                // The recursive call adds a synthetic parent entry once per parent id. The
                // ContainsKey guard keeps sibling methods from inserting it again.
                if (AggregationType == TraceContext.AggregationType.NamespaceLevel)
                {
                    if (!GlobalMethodData.ContainsKey(method.LogicalParentClassId))
                    {
                        StoreMethod(method.LogicalParentClassId, new FunctionDetails("Unmanaged " + method.ClassNamespace + "()", false, 0, 0, 0));
                    }
                }
                else if (AggregationType == TraceContext.AggregationType.ModuleLevel)
                {
                    if (!GlobalMethodData.ContainsKey(method.ModuleId))
                    {
                        StoreMethod(method.ModuleId, new FunctionDetails("Unmanaged " + method.ModuleName + "()", false, 0,0, 0));
                    }
                }
            }
        }

        public static bool UserTraceMessagesEnabled { get; set; }
        /// <summary>
        /// Keyed by function name, filled by StoreMethod for invoked methods and by
        /// SetMethodIdByName.
        /// </summary>
        Dictionary<object, uint> m_function2Id = new Dictionary<object, uint>();
        internal bool ContainsMethodName(string funcName)
        {
            return m_function2Id.ContainsKey(funcName);

        }

        internal uint GetMethodIdByName(string funcName)
        {
            // The dictionary indexer throws KeyNotFoundException for an unknown name, so
            // ContainsMethodName should be checked first.
            return m_function2Id[funcName];
        }

        internal void SetMethodIdByName(string funcName, uint methodId)
        {
            m_function2Id[funcName] = methodId;
        }
        #region SaveandLoadFixups
        /// <summary>
        /// Rebuilds xOutput.Methods sized to the registry count. It keeps the existing entries
        /// whose methods were not invoked, appends one entry per invoked method, and then writes
        /// the object to filename as XML.
        /// </summary>
        public void SaveTraceOutput(string filename, Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutput xOutput)
        {
            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutputMethod[] tOM = xOutput.Methods;
            xOutput.Methods = new TraceOutputMethod[GlobalMethodData.Count];
            // j counts the slots written so far, and the slots past the last written one stay
            // null.
            int j = 0;
            // Existing entries are copied in order. An entry that maps to an invoked method is
            // skipped, since invoked methods are appended from the registry below.
            for (int i = 0; i < tOM.Length; i++)
            {
                Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutputMethod mtd = tOM[i];
                xOutput.Methods[j] = mtd;
                FunctionDetails f = GetMethod((uint)mtd.ID);
                if (f != null)
                {
                    if (f.BeenInvoked == true)
                    {
                        // j is not advanced, so the slot just written is overwritten by the next
                        // kept entry.
                        continue;
                    }
                }
                j++;
            }
            // Invoked methods are written from the registry's own data, which replaces the skipped
            // entries above.
            foreach (uint id in GlobalMethodData.Keys)
            {
                FunctionDetails fc = GlobalMethodData[id];
                if (fc.BeenInvoked == true)
                {
                    xOutput.Methods[j] = new TraceOutputMethod()
                    {
                        ID = id,
                        IsFunctionPublic = fc.IsPublic,
                        LengthOfDataTrace = fc.DataTraceLen,
                        NumberOfCalls = fc.NumberOfCalls,
                        Name = fc.Name,
                        ILSizeSpecified = true,
                        ILSize = fc.IlSize
                    };
                    j++;
                }
            }
            {
                XmlSerializer serializer = new XmlSerializer(xOutput.GetType());
                {
                    // With append set to false, an existing file is replaced. The serializer
                    // writes to BaseStream directly, so the writer's encoding is not applied to
                    // the XML.
                    using (StreamWriter writer = new StreamWriter(filename, false, System.Text.Encoding.Default))
                    {
                        serializer.Serialize(writer.BaseStream, xOutput);
                        writer.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Replaces outputobj.Methods with one entry for every stored method, invoked or not, and
        /// ignores the array it had before. It then writes the object as XML in the same way as
        /// SaveTraceOutput.
        /// </summary>
        public void SaveAllTraceOutput(string filename, TraceOutput outputobj)
        {

            Pelreza.SpeedTrace.Migration.TraceOutputV1_3.TraceOutputMethod[] tOM = outputobj.Methods;
            outputobj.Methods = new TraceOutputMethod[GlobalMethodData.Count];
            int j = 0;
            // Entries follow the key enumeration order of GlobalMethodData.
            foreach (uint id in GlobalMethodData.Keys)
            {
                FunctionDetails fc = GlobalMethodData[id];
                outputobj.Methods[j] = new TraceOutputMethod()
                {
                    ID = id,
                    IsFunctionPublic = fc.IsPublic,
                    LengthOfDataTrace = fc.DataTraceLen,
                    NumberOfCalls = fc.NumberOfCalls,
                    Name = fc.Name,
                    ILSizeSpecified = true,
                    ILSize = fc.IlSize
                };
                j++;
            }
            {
                XmlSerializer serializer = new XmlSerializer(outputobj.GetType());
                {
                    using (StreamWriter writer = new StreamWriter(filename, false, System.Text.Encoding.Default))
                    {
                        serializer.Serialize(writer.BaseStream, outputobj);
                        writer.Close();
                    }
                }
            }


        }
        #endregion
    }
}
