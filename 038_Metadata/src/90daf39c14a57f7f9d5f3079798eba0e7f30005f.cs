/*
 * Records a profiled program in two binary forms and reads an index back. TraceWriter turns a
 * growing trace into an index file plus periodic snapshots of every thread's call stack, and
 * CountWriter collects call counts per function and flushes them in batches. TreeWalker walks a
 * FunctionInfo call tree depth first, optionally in comparer order. TraceReader loads fixed
 * 36-byte index records into Entries and a parallel overlap list, which SumOverlap2 and the per-id
 * cursors then query. Each writer works only while IsOpen is true; after Close or Abort its
 * methods stop writing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Metadata
{
public class StackContext
{
    public bool IsActive;

    public System.Collections.Generic.Stack<BlockEntry> frames = new System.Collections.Generic.Stack<BlockEntry>();

    public StackContext() { }
}

public class TraceWriter
{
    private System.IO.BinaryWriter mainWriter;

    private System.IO.BinaryWriter stackWriter;

    private bool isOpen;

    private long nextPosition;

    private string mainPath = Messages.GetCode( 5650);

    private string stackPath = Messages.GetCode( 5675);

    private uint bufferSize = 1048576u;

    public TraceWriter(string path)
    {
        // A path that already exists is left untouched: IsOpen stays false, no writers are
        // created, and every later call is skipped by its IsOpen check.
        if (System.IO.File.Exists(path))
        {
            IsOpen = false;
            return;
        }
        IsOpen = true;
        mainPath = path;
        stackPath = path + Messages.GetCode( 5710);
        mainWriter = new System.IO.BinaryWriter(new System.IO.FileStream(mainPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1048576));
        stackWriter = new System.IO.BinaryWriter(new System.IO.FileStream(stackPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1048576));
        // The first snapshot threshold is taken from BufferSize now, so changing BufferSize later
        // only affects thresholds computed after the next snapshot.
        nextPosition = BufferSize;
    }

    public uint BufferSize
    {
        get
        {
            return bufferSize;
        }

        set
        {
            bufferSize = value;
        }
    }

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }

        set
        {
            isOpen = value;
        }
    }

    public bool Write(TraceEntry current, TraceEntry last, CachedDictionary<uint, ThreadInfo> threads)
    {
        if (IsOpen)
        {
            // A snapshot is taken once the scaled size reaches the threshold. For example, with
            // BufferSize 1048576 and current.Size 262144, position is 1048576, which meets the
            // first threshold, so the next threshold becomes 2097152.
            long position = (long) 4 * current.Size;
            if (position >= nextPosition)
            {
                WriteIndex(last);
                WriteStacks(current, last, threads);
                nextPosition = position + BufferSize;
                return true;
            }

        }

        return false;
    }

    private void WriteIndex(TraceEntry last)
    {
        long position = (long) 4 * last.Size;
        mainWriter.Write(position);
    }

    private void WriteStacks(TraceEntry current, TraceEntry last, CachedDictionary<uint, ThreadInfo> threads)
    {
        // The record length counts words: the 8 header words plus a count word, an id word and one
        // word per frame for each thread, times 4 bytes. For example, two threads with stacks of 3
        // and 1 frames give (8 + 5 + 3) * 4 = 64, and the first word is 64 | 13 = 77.
        int length = 8 + CountStackEntries(threads);
        length *= 4;
        stackWriter.Write(length | 13);
        stackWriter.Write(last.Timestamp);
        stackWriter.Write(length);
        stackWriter.Write(threads.Keys.Count);
        stackWriter.Write(last.Timestamp);
        stackWriter.Write(0);
        foreach (uint threadId in threads.Keys)
        {
            System.Collections.Stack stack = threads[threadId].CallStack;
            stackWriter.Write(stack.Count + 2);
            stackWriter.Write((int) threadId);
            object[] stackFrames = stack.ToArray();
            // ToArray lists the top of the stack first, so walking it backwards writes frames from
            // the outermost call to the innermost.
            for (int index = stackFrames.Length - 1; index >= 0; index--)
            {
                FunctionInfo frame = stackFrames[index] as FunctionInfo;
                stackWriter.Write(frame.Details.Id);
            }
        }

        // When a current entry exists, a trailer is added with the thread id shifted left by 4 and
        // tagged with 8, followed by the upper 32 bits of its timestamp and two zero words.
        if (current != null)
        {
            uint high = (uint) (current.Timestamp >> 32);
            uint threadNumber = current.ThreadId;
            stackWriter.Write(threadNumber << 4 | 8u);
            stackWriter.Write(high);
            stackWriter.Write(0u);
            stackWriter.Write(0u);
        }

    }

    private int CountStackEntries(CachedDictionary<uint, ThreadInfo> threads)
    {
        int count = 0;
        foreach (uint threadId in threads.Keys)
        {
            System.Collections.Stack stack = threads[threadId].CallStack;
            // Threads without a stack add nothing, not even their two header words.
            if (stack != null)
            {
                count += 2;
                count += stack.Count;
            }

        }

        return count;
    }

    public void Close()
    {
        if (IsOpen)
        {
            mainWriter.Close();
            stackWriter.Close();
        }

    }

    internal void Abort()
    {
        if (IsOpen)
        {
            // IsOpen is cleared first, so later Write or Close calls do nothing even if closing or
            // deleting fails. Any failure in either step is swallowed.
            IsOpen = false;
            try
            {
                mainWriter.Close();
                stackWriter.Close();
            }
            catch
            {
            }

            try
            {
                System.IO.File.Delete(mainPath);
                System.IO.File.Delete(stackPath);
            }
            catch
            {
            }

        }

    }
}

public class CountWriter
{
    private readonly System.IO.BinaryWriter writer;

    private bool isOpen;

    private readonly string path = Messages.GetCode( 5820);

    private uint bufferSize = 1048576u;

    private readonly System.Collections.Generic.Dictionary<uint, CallCounter> counters = new System.Collections.Generic.Dictionary<uint, CallCounter>();

    public CountWriter(string filePath)
    {
        if (System.IO.File.Exists(filePath))
        {
            IsOpen = false;
            return;
        }
        IsOpen = true;
        path = filePath;
        writer = new System.IO.BinaryWriter(new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite, 1048576));
    }

    public uint BufferSize
    {
        get
        {
            return bufferSize;
        }

        set
        {
            bufferSize = value;
        }
    }

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }

        private set
        {
            isOpen = value;
        }
    }

    public void Record(uint functionId)
    {
        if (IsOpen)
        {
            CallCounter found;
            // A function id seen for the first time gets a new counter, which already holds 1, so
            // the first call is counted without an increment.
            if (counters.TryGetValue(functionId, out found))
            {
                CallCounter counter = found;
                int count = counter.Count;
                counter.Count = count + 1;
                return;
            }

            counters[functionId] = new CallCounter();
        }

    }

    public void WriteCounts(long time)
    {
        if (ContextHolder.Current == null)
        {
            throw new System.ArgumentException( Messages.GetCode( 5723));
        }

        // Each batch holds the scaled time, the number of distinct functions recorded since the
        // last flush, and one id per function. That id is the MethodId from the current context's
        // function table when it is found there, otherwise the raw key.
        writer.Write((long) 4 * time);
        writer.Write(counters.Keys.Count);
        foreach (uint key in counters.Keys)
        {
            uint id = key;
            FunctionDetails details = ContextHolder.Current.Functions.Find(key);
            if (details != null)
            {
                id = details.MethodId;
            }

            writer.Write(id);
        }

        // Clearing the counters makes each batch cover only the calls made since the previous
        // flush.
        counters.Clear();
    }

    public void Close(long stride)
    {
        if (IsOpen)
        {
            // The remaining counts are flushed before closing, and IsOpen is cleared so that a
            // second Close writes nothing.
            WriteCounts(stride);
            writer.Close();
            IsOpen = false;
        }

    }

    internal void Abort()
    {
        if (IsOpen)
        {
            try
            {
                IsOpen = false;
                writer.Close();
                System.IO.File.Delete(path);
            }
            catch
            {
            }

        }

    }
}

public class CallCounter
{
    private int count = 1;

    public int Count
    {
        get
        {
            return count;
        }

        set
        {
            count = value;
        }
    }
}

public class TreeWalker
{
    private FunctionInfo current;

    private NodeComparer2 comparer;

    private NodeComparer2 reverseComparer;

    /// <summary>
    /// Holds one enumerator per open tree level. The top enumerator points at the node most
    /// recently returned at that depth.
    /// </summary>
    private Stack<IEnumerator> enumerators = new Stack<IEnumerator>();

    private Stack<IEnumerator> spareEnumerators = new Stack<IEnumerator>();

    public TreeWalker(FunctionInfo start, NodeComparer2 nodeComparer)
    {
        current = start;
        comparer = nodeComparer;
        comparer = nodeComparer;
        reverseComparer = new NodeComparer2();
        reverseComparer.SortOrder = comparer.SortOrder;
        // The reverse comparer uses the same sort order with the direction negated.
        reverseComparer.SortDirection = -1 * reverseComparer.SortDirection;
    }

    public FunctionInfo Current
    {
        get
        {
            return current;
        }

        set
        {
            current = value;
        }
    }

    public FunctionInfo MoveNext()
    {
        if (current == null)
        {
            return null;
        }

        List<FunctionInfo> l = current.Children;
        // Sorting happens in place, so the tree's own child lists are reordered when a sort order
        // is set.
        if (comparer.SortOrder != null)
        {
            l.Sort(comparer);
        }

        if (l.Count > 0)
        {
            // The enumerator is advanced once so that it rests on l[0]. A later MoveNext on it
            // then yields the second child.
            IEnumerator ce = l.GetEnumerator();
            enumerators.Push(ce);
            ce.MoveNext();
            current = l[0];
            return current;
        }

        if (enumerators.Count >= 1)
        {
            IEnumerator cf = enumerators.Peek();
            if (cf.MoveNext())
            {
                current = cf.Current as FunctionInfo;
                return current;
            }

            cf = null;
            // Levels whose enumerators are exhausted are discarded until one yields another node.
            // That enumerator is pushed back so its level stays open.
            while (true)
            {
                if (enumerators.Count == 0)
                {
                    return MoveToNextSibling();
                }

                cf = enumerators.Pop();
                if (cf.MoveNext())
                {
                    break;
                }

            }

            enumerators.Push(cf);
            current = cf.Current as FunctionInfo;
            return current;
        }

        return MoveToNextSibling();
    }

    private FunctionInfo MoveToNextSibling()
    {
        if (current.Parent == null)
        {
            return null;
        }

        List<FunctionInfo> l = current.Parent.Children;
        if (comparer.SortOrder != null)
        {
            l.Sort(comparer);
        }

        // Climbs from the current node until some ancestor has a later sibling, and returns that
        // sibling. Reaching the root, or a node whose parent is null, ends the walk with current
        // set to null.
        int i = -1;
        do
        {
            // IndexOf locates the current node itself, so ties between equal nodes and an
            // unsorted list still resolve to its own index.
            i = l.IndexOf(current);
            if (l.Count > i + 1)
            {
                // GetRange copies the siblings after the current one, so the pushed enumerator
                // covers only those that have not been visited yet.
                IEnumerator ce = l.GetRange(i + 1, l.Count - (i + 1)).GetEnumerator();
                enumerators.Push(ce);
                current = l[i + 1];
                ce.MoveNext();
                break;
            }

            i = -1;
            current = current.Parent;
            if (current == null || current.Parent == null)
            {
                current = null;
                return null;
            }

            l = current.Parent.Children;
            if (comparer.SortOrder != null)
            {
                l.Sort(comparer);
            }

        }
        while (i == -1);
        return current;
    }
}

public class TraceReader : TraceIndex
{
    private CursorList<IndexEntry> cachedCursor;

    private uint cachedId;

    private List<IndexEntry> overlaps = new List<IndexEntry>();

    private Dictionary<uint, CursorList<IndexEntry>> cursors = new Dictionary<uint, CursorList<IndexEntry>>();

    public TraceReader(string path) : base(null)
    {
        SourcePath = path;
        if (!File.Exists(path))
        {
            return;
        }

        // BinaryReader reads raw bytes from the underlying stream, so the StreamReader's encoding
        // does not change the values read.
        BinaryReader reader = new BinaryReader(new StreamReader(SourcePath, Encoding.Default, false, 1048576).BaseStream);
        // Each record is a uint id followed by four longs, which is 36 bytes and matches
        // RecordSize. Reading stops at a zero id, at a read error, or when at most one byte
        // remains.
        while (!IsAtEnd(reader))
        {
            try
            {
                uint id = reader.ReadUInt32();
                long begin = reader.ReadInt64();
                long end = reader.ReadInt64();
                long overlapBegin = reader.ReadInt64();
                long overlapEnd = reader.ReadInt64();
                if (id == 0)
                {
                    break;
                }

                IndexEntry entry = new IndexEntry();
                entry.Id = id;
                // Main entry bounds are divided by 16 through the shift, so 160 becomes 10. The
                // overlap bounds are stored unchanged.
                entry.Begin = begin >> 4;
                entry.End = end >> 4;
                Entries.Add(entry);
                entry = new IndexEntry();
                entry.Id = id;
                entry.Begin = overlapBegin;
                entry.End = overlapEnd;
                overlaps.Add(entry);
            }
            catch
            {
                break;
            }

        }

        reader.Close();
        ClearCache();
    }

    public override void ClearCache()
    {
        base.ClearCache();
        cursors.Clear();
    }

    private static bool IsAtEnd(BinaryReader reader)
    {
        return reader.BaseStream.Position >= reader.BaseStream.Length - 1L;
    }

    public long SumOverlap2(long start, long end)
    {
        int count = overlaps.Count;
        if (count == 0)
        {
            return 0L;
        }

        long total = 0L;
        // Returns how much of the overlap ranges falls between start and end, trimming each
        // range's Length at both ends. The loop stops at the first range that begins at or after
        // end, so it expects the ranges in ascending order. For example, a range from 10 to 30
        // queried from 20 to 50 has 10 trimmed at its start and nothing at its end.
        for (int index = 0; index < count; index++)
        {
            IndexEntry entry = overlaps[index];
            if (entry.End > start)
            {
                if (entry.Begin >= end)
                {
                    break;
                }

                long length = entry.Length;
                long before = start - entry.Begin;
                long after = entry.End - end;
                if (before > 0L)
                {
                    length -= before;
                }

                if (after > 0L)
                {
                    length -= after;
                }

                total += length;
            }

        }

        return total;
    }

    private CursorList<IndexEntry> GetCursor(uint id)
    {
        // A one-entry cache in front of the dictionary. Because cachedId starts at 0, a first
        // lookup of id 0 returns the still-null cachedCursor.
        if (id == cachedId)
        {
            return cachedCursor;
        }

        if (!cursors.ContainsKey(id))
        {
            // Every id gets its own cursor over the shared overlap list, rewound to the start, so
            // ids keep separate positions in the same data.
            CursorList<IndexEntry> cursor = new CursorList<IndexEntry>(overlaps);
            cursor.Rewind();
            cursors[id] = cursor;
        }

        cachedCursor = cursors[id];
        cachedId = id;
        return cachedCursor;
    }

    public static int RecordSize
    {
        get
        {
            return 36;
        }
    }
}
}
