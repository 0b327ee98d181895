/*
 * Keeps a back/forward navigation history, once for CallNode and once generically for any
 * reference type. Record discards entries beyond the current read position, drops the oldest once
 * 100 are held, then appends the new item and makes it current. MoveBack and MoveForward step the
 * read position between 0 and the last written index and report through ref flags whether the
 * start or end was reached. SeekTo jumps to any index already stored.
 */
using System;
using System.Diagnostics;

#region Generic
namespace TraceViewer
{
  public class NavigationHistory2
  {
    /// <summary>
    /// Ordered oldest first; only Record and Clear change it, so lastWrittenIndex always equals
    /// entries.Count - 1.
    /// </summary>
    private readonly System.Collections.Generic.List<CallNode> entries;

    private const int MaxEntries = 100;

    private int lastWrittenIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int lastReadIndex;

    public NavigationHistory2()
    {
      entries = new System.Collections.Generic.List<CallNode>();
      // -1 means there is no current entry, and both move methods then return null.
      IndexLastRead = lastWrittenIndex = -1;
    }

    public int IndexLastRead
    {
      get { return lastReadIndex; }
      // Unlike the typed history, this setter is public and unchecked; MoveBack's Count check
      // stops a too-large value from indexing past the list.
      set { lastReadIndex = value; }
    }

    public void Clear()
    {
      entries.Clear();
      IndexLastRead = lastWrittenIndex = -1;
    }

    public void Record(CallNode item)
    {
      // Drops forward entries past the current position: with A,B,C and the position moved back to
      // 0, recording D removes C and B, leaving A,D with D current.
      while(entries.Count > IndexLastRead + 1)
      {
        entries.RemoveAt(entries.Count - 1);
      }

      // Trimming from the front shifts every index down, which is harmless because the position is
      // reset after the append.
      while(entries.Count >= MaxEntries)
      {
        entries.RemoveAt(0);
      }

      entries.Add(item);
      IndexLastRead = entries.Count -1;
      lastWrittenIndex = IndexLastRead;
    }

    public CallNode MoveBack(ref bool isAtStart)
    {
      if(IndexLastRead > 0)
      {
        IndexLastRead--;
      }

      // Reports the start both at index 0 and on an empty history (-1).
      isAtStart = (IndexLastRead <= 0) ? true : false;

      if(IndexLastRead < 0)
      {
        return null;
      }
      else
      {
        return (IndexLastRead < entries.Count) ? entries[IndexLastRead] : null;
      }
    }

    public CallNode MoveForward(ref bool isAtEnd)
    {
      // On an empty history lastWrittenIndex is -1, so the position is pulled back to -1 and
      // null is returned.
      IndexLastRead++;
      // With A,B,C and the position at 1, one step lands on 2 and reports the end; a further step
      // reaches 3, is clamped back to 2, and returns C again.
      if(IndexLastRead == lastWrittenIndex)
      {
        isAtEnd = true;

      }
      else if(IndexLastRead > lastWrittenIndex)
      {
        isAtEnd = true;
        IndexLastRead = lastWrittenIndex;
      }
      else
      {
        isAtEnd = false;
      }
      return (IndexLastRead < 0) ? null : entries[IndexLastRead];
    }

    public void SeekTo(int index, ref bool isAtStart, ref bool isAtEnd)
    {
      // An index outside the stored entries leaves the position and both flags untouched.
      if(0 > index)
      {
        return;
      }

      if(index >= entries.Count)
      {
        return;
      }

      IndexLastRead = index;
      isAtStart = (IndexLastRead == 0) ? true : false;
      isAtEnd = (IndexLastRead == lastWrittenIndex) ? true : false;
    }
  }
}
#endregion Generic
#region Explicit Type
namespace TraceViewer
{
  /// <summary>
  /// Same behaviour as NavigationHistory2 for any reference type, except that only the class's own
  /// methods can change IndexLastRead.
  /// </summary>
  public class TypedNavigationHistory<T> where T : class
  {
    private System.Collections.Generic.List<T> entries;

    private const int MaxEntries = 100;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int lastReadIndex;
    private int lastWrittenIndex;

    public TypedNavigationHistory()
    {
      entries = new System.Collections.Generic.List<T>();
      IndexLastRead = lastWrittenIndex = -1;
    }

    public int IndexLastRead
    {
      get { return lastReadIndex; }
      private set { lastReadIndex = value; }
    }

    public void Clear()
    {
      entries.Clear();
      IndexLastRead = lastWrittenIndex = -1;
    }

    public void Record(T item)
    {
      while(entries.Count > IndexLastRead + 1)
      {
        entries.RemoveAt(entries.Count - 1);
      }

      while(entries.Count >= MaxEntries)
      {
        entries.RemoveAt(0);
      }

      entries.Add(item);
      IndexLastRead = entries.Count - 1;
      lastWrittenIndex = IndexLastRead;
    }

    public T MoveBack(ref bool isAtStart)
    {
      if(IndexLastRead > 0)
      {
        IndexLastRead--;
      }

      isAtStart = (IndexLastRead <= 0) ? true : false;

      if(0 > IndexLastRead)
      {
        return null;
      }
      else
      {
        return (IndexLastRead < entries.Count) ? entries[IndexLastRead] : null;
      }
    }

    public T MoveForward(ref bool isAtEnd)
    {
      IndexLastRead++;

      if(IndexLastRead == lastWrittenIndex)
      {
        isAtEnd = true;

      }
      else if(IndexLastRead > lastWrittenIndex)
      {
        isAtEnd = true;
        IndexLastRead = lastWrittenIndex;
      }
      else
      {
        isAtEnd = false;
      }
      return (IndexLastRead < 0) ? null : entries[IndexLastRead];
    }

    public void SeekTo(int index, ref bool isAtStart, ref bool isAtEnd)
    {
      if(0 > index)
      {
        return;
      }

      if(index >= entries.Count)
      {
        return;
      }

      IndexLastRead = index;

      isAtStart = (IndexLastRead == 0) ? true : false;
      isAtEnd = (IndexLastRead == lastWrittenIndex) ? true : false;
    }
  }
}
#endregion
