/*
 * Builds the row hierarchy a VirtualTree shows from a list of FunctionEntry records: rows with a
 * positive Rule go under the start marker, either flat or under one group per OwnerId, and can be
 * nested further into groups by path parts. LoadRules drives the whole rebuild, and GroupByPath
 * and GetPathGroup share the m_pathGroups cache. Group and marker labels are registered through
 * RegisterName, and rows refer to them only by the returned id. GetMethodDurations reads the data
 * kept by the last LoadRules call, so it needs a prior load with non-null data.
 */
using System.Collections;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;

namespace TraceViewer
{
  public class RuleTreeBinder : IDurationProvider
  {
    private VirtualTree m_virtualTree;
    private List<FunctionEntry> m_data;

    private TreeRowRef m_startMarker;
    private TreeRowRef m_endMarker;

    /// <summary>
    /// Maps a joined path to its group; GroupByPath clears it for each parent, so groups are shared
    /// only among children of one parent.
    /// </summary>
    private NodeMap<string, GroupNode2> m_pathGroups = new NodeMap<string, GroupNode2>();

    public RuleTreeBinder(VirtualTree tree)
    {
      m_virtualTree = tree;
      // Marker names are registered once here; ResetMarkerEntries later keeps these name ids.
      CreateMarkers(out m_startMarker, out m_endMarker);
    }

    public TreeRowRef StartMarker
    {
      get { return m_startMarker; }
      set { m_startMarker = value; }
    }

    public TreeRowRef EndMarker
    {
      get { return m_endMarker; }
      set { m_endMarker = value; }
    }

    public void LoadRules(List<FunctionEntry> data, bool groupByDllName, bool groupByPath)
    {
      // Null data leaves both the tree and the previously stored data as they were.
      if (data == null)
      {
        return;
      }

      m_data = data;
      // Updates stay suspended during the rebuild; the finally block resumes them even if grouping
      // throws.
      m_virtualTree.SuspendDataUpdate();
      m_virtualTree.SuspendLayout();
      try
      {
        m_startMarker.ClearChildren();

        if (!groupByDllName)
        {
          foreach (FunctionEntry entry in data)
          {
            if (IsValidRow(entry))
            {
              m_startMarker.Add(entry);
            }
          }
        }
        else
        {
          FillDefaultValuesWithDllGrouping();
        }

        // With DLL grouping, path groups are built inside each module group; otherwise they are
        // built directly under the start marker.
        if (groupByPath)
        {
          if (groupByDllName)
          {
            GroupModuleChildren(groupByDllName);
          }
          else
          {
            GroupByPath(m_startMarker, groupByDllName);
          }
        }

        ResetMarkerEntries();
      }
      finally
      {
        m_virtualTree.ResumeDataUpdate();
        m_virtualTree.ResumeLayout();
      }
    }

    private bool IsValidRow(FunctionEntry entry)
    {
      // Rows with a Rule of zero or less are left out of the tree.
      return entry.Rule > 0;
    }

    public Dictionary<uint, double> GetMethodDurations()
    {
      Dictionary<uint, double> dict = new Dictionary<uint, double>();

      // Sums over every stored entry, including those IsValidRow rejects.
      foreach (FunctionEntry res in m_data)
      {
        if (dict.ContainsKey(res.OwnerId))
        {
          // Example: two entries with OwnerId 3 and durations 1.5 and 2.0 give dict[3] = 3.5.
          dict[res.OwnerId] += res.Duration;
        }
        else
        {
          dict[res.OwnerId] = res.Duration;
        }
      }

      return dict;
    }

    private void FillDefaultValuesWithDllGrouping()
    {
      NodeMap<uint, GroupNode2> moduleNodes = new NodeMap<uint, GroupNode2>();
      m_startMarker.ClearChildren();

      foreach (FunctionEntry res in m_data)
      {
        if (!IsValidRow(res))
        {
          continue;
        }

        uint ownerId = res.OwnerId;
        GroupNode2 node = moduleNodes[ownerId];

        if (node == null)
        {
          // The default label shows the owner id; it is replaced for owner 0, or by a label with
          // the module name when that name is known and non-empty.
          string name = string.Format(StringTable.ReadString(15855), ownerId);
          if (ownerId == 0)
          {
            name = StringTable.ReadString(15880);
          }
          else if (TraceSession2.Clock.ModuleNames.ContainsKey(ownerId))
          {
            string moduleName = TraceSession2.Clock.ModuleNames[ownerId];
            if (!string.IsNullOrEmpty(moduleName))
            {
              name = string.Format(StringTable.ReadString(15921), ownerId, moduleName);
            }
          }

          uint nameId = RegisterName(name);
          LeafNode moduleNode = new LeafNode();
          moduleNode.Entry = new FunctionEntry() { OwnerId = ownerId, NameId = nameId };
          node = moduleNode;
          m_startMarker.Add(node);
          // Later entries with the same OwnerId join this node, so module groups appear in order
          // of first occurrence.
          moduleNodes[ownerId] = node;
        }

        node.Add(res);
      }
    }

    private void GroupModuleChildren(bool groupByDllName)
    {
      m_pathGroups.Clear();

      foreach (GroupNode2 group in m_startMarker.Children)
      {
        GroupByPath(group, groupByDllName);
      }
    }

    private void GroupByPath(GroupNode2 parent, bool groupByDllName)
    {
      if (parent.Children == null)
      {
        return;
      }

      // The children are copied before clearing, because the parent is rebuilt from them.
      ArrayList children = new ArrayList(parent.Children);
      parent.ClearChildren();
      m_pathGroups.Clear();

      foreach (EntryGroup child in children)
      {
        if (!IsValidRow(child.Entry))
        {
          continue;
        }

        string[] pathParts;
        if (child.Details != null)
        {
          pathParts = child.Details.PathParts;
        }
        else
        {
          // Entries without Details all go under one group with a fixed label.
          pathParts = new string[] { StringTable.ReadString(16030) };
        }

        GroupNode2 current = parent;
        for (int idx = 0; idx < pathParts.Length; ++idx)
        {
          string part = pathParts[idx];
          bool isLast = idx == pathParts.Length - 1;
          // Keys grow one part at a time: parts {"A","B"} give "A" then "A\B", and each returned
          // group is the parent for the next part.
          current = GetPathGroup(current, child, string.Join("\\", pathParts, 0, idx + 1), part, isLast, groupByDllName);
        }
      }
    }

    private GroupNode2 GetPathGroup(GroupNode2 parent, EntryGroup child, string path, string part, bool isLast, bool groupByDllName)
    {
      // Groups are looked up by the path up to and including this part, so the same part under
      // another parent or at another depth gets its own group.
      GroupNode2 group = m_pathGroups[path];

      if (group == null)
      {
        group = new GroupRow();
        string name = string.Format(StringTable.ReadString(16837), part);
        uint nameId = RegisterName(name);

        // The group takes the owner id of the child that first creates it, or zero when not
        // grouping by DLL.
        group.Entry.OwnerId = child.Entry.OwnerId;
        if (!groupByDllName)
        {
          group.Entry.OwnerId = 0;
        }

        group.Entry.NameId = nameId;
        group.Details.IsGroupNode = true;
        m_pathGroups[path] = group;
        parent.Add(group);
      }

      // Intermediate groups receive the whole child, while the last group receives only its Entry.
      if (!isLast)
      {
        group.AddChild(child);
      }
      else
      {
        group.Add(child.Entry);
      }

      return group;
    }

    private void ResetMarkerEntries()
    {
      uint nameId = m_startMarker.Entry.NameId;
      // Each marker gets a fresh entry that keeps only its name id.
      m_startMarker.Entry = new FunctionEntry();
      m_startMarker.Entry.NameId = nameId;

      nameId = m_endMarker.Entry.NameId;
      m_endMarker.Entry = new FunctionEntry();
      m_endMarker.Entry.NameId = nameId;
    }

    public static void CreateMarkers(out TreeRowRef startMarker, out TreeRowRef endMarker)
    {
      startMarker = new TreeRowRef();
      endMarker = new TreeRowRef();

      string name = string.Format(StringTable.ReadString(15958));
      uint nameId = RegisterName(name);
      startMarker.Entry.NameId = nameId;

      name = string.Format(StringTable.ReadString(15995));
      nameId = RegisterName(name);
      endMarker.Entry.NameId = nameId;
    }

    private static uint RegisterName(string name)
    {
      // The returned registration id is what rows store as NameId.
      FunctionDescriptor descriptor = new FunctionDescriptor(name, false, 0L, 0L, 0);
      return TraceSession2.Clock.ProfileLookup.Register(descriptor);
    }
  }
}
