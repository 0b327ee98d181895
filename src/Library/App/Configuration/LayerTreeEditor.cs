/*
 * A two-level tree editor that groups filter entries under coloured layer groups keyed by layer
 * name. OnEntriesChanged assigns sort orders from layer-name rules, sorts the entries and rebuilds
 * every group's children. BuildChildren then serves the groups and their items to the tree, hiding
 * those that fail the Show All and search-box filters. New items go through AddItem and then
 * SelectAddedItem, which regroups, renumbers sort orders from the visible order and selects the
 * new row. Renaming a layer cell moves the entry, or a whole group, to the group of the new name.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using Infralution.Controls.VirtualTree;

namespace App.Configuration {
    public class LayerTreeEditor : FilterEditorControl {
        private bool rebuildPending = false;
        /// <summary>
        /// Set by AddItem and read by SelectAddedItem, which therefore needs at least one AddItem
        /// call before it.
        /// </summary>
        private FilterEntry2 lastAddedItem;
        /// <summary>
        /// Groups persist across regroupings, so their colour and sort order survive while their
        /// children are rebuilt.
        /// </summary>
        private Dictionary<string, LayerGroup> layerGroups = new Dictionary<string, LayerGroup>();

        public LayerTreeEditor() : base(NodeKind.Wide) {
            // The combo lists Layers, which starts with four preset names and gains any name
            // passed to FindLayerGroup.
            layerCombo.DataSource = Layers;
            Layers.Add(StringTable.ReadString(3858));
            Layers.Add(StringTable.ReadString(3871));
            Layers.Add(StringTable.ReadString(3906));
            Layers.Add(StringTable.ReadString(3935));
            SetDataSource(new ArrayList());
        }

        protected override void OnItemsChanged() {
            VisualTree.EditFirstCellInFocusRow();
        }

        /// <summary>
        /// ------------------------------------------------------------
        /// Applies the order rule to every entry and regroups the entries by layer
        /// ------------------------------------------------------------
        /// </summary>
        protected override void OnEntriesChanged() {
            // An entry with no layer name is given a default one; for an entry with a parent, the
            // layer rules write the sort order to the parent instead of the entry.
            foreach (FilterEntry2 entry in Entries) {
                if (entry.LayerName == null) {
                    entry.LayerName = StringTable.ReadString(988);
                    if (null != entry.Parent) {
                        entry.Parent.SortOrder = Int32.MaxValue;
                    } else {
                        entry.SortOrder = Int32.MaxValue;
                    }
                } else {
                    string layerName = entry.LayerName;
                    
                    if (layerName == StringTable.ReadString(364)) {
                        if (null != entry.Parent) {
                            entry.Parent.SortOrder = Int32.MaxValue;
                        } else {
                            entry.SortOrder = Int32.MaxValue;
                        }

                    }
                    else if (layerName == StringTable.ReadString(351)) {
                        if (null != entry.Parent) {
                            entry.Parent.SortOrder = 0;
                        } else {
                            entry.SortOrder = 0;
                        }
                    }
                }
                // Child entries of one item type with an empty value get Int32.MaxValue as their
                // own sort order, whatever the layer rules set above.
                if (null != entry.Parent) {
                    if (entry.ItemType == StringTable.ReadString(385)) {
                        if (String.IsNullOrEmpty(entry.ItemValue)) {
                            entry.SortOrder = Int32.MaxValue;
                        }
                    }
                }
            }

            Entries.Sort(sorter);
            // Children are cleared rather than groups dropped, so a group emptied here stays in
            // the dictionary and is only hidden by IsGroupVisible and VisibleItems.
            foreach (LayerGroup group in layerGroups.Values) {
                group.Children.Clear();
            }
            foreach (FilterEntry2 entry in Entries) {
                LayerGroup group = null;
                if (layerGroups.ContainsKey(entry.LayerName)) {
                    group = layerGroups[entry.LayerName];
                } else {
                    // A group just created by FindLayerGroup has SortOrder 0, so it takes the sort
                    // order of the first entry placed in it; existing groups keep theirs. Entries
                    // is sorted first, so children are added in sorted order.
                    group = FindLayerGroup(entry.LayerName);
                    
                    if (group.SortOrder == 0) {
                        group.SortOrder = entry.SortOrder;
                    }
                }
                group.AddChild(entry);
            }
        }

        /// <summary>
        /// ------------------------------------------------------------
        /// Sets the pending flag before several items are added
        /// </summary>
        /// ------------------------------------------------------------
        public void MarkRebuildPending() {
            rebuildPending = true;
        }

        /// <summary>
        /// ------------------------------------------------------------
        /// Adds a data item at the front of the entries
        /// 
        /// </summary>
        /// ------------------------------------------------------------
        public void AddItem(string itemType, string itemValue, bool included) {
            
            FilterEntry2 layer = new FilterEntry2(NodeKind.Wide);
            layer.ItemType = itemType;
            layer.ItemValue = itemValue;
            // An item passed as not included is placed in the first preset layer instead; every
            // added item ends up flagged included and not excluded.
            if (!included) {
                layer.LayerName = StringTable.ReadString(3858);
                included = true;
            }
            layer.IsIncluded = included;
            layer.IsExcluded = !included;

            // Insert the new item in front so that it is found first
            int index = 0;
            // Entries change here without regrouping; the item reaches the tree only when
            // SelectAddedItem calls OnEntriesChanged.
            Entries.Insert(index, layer);
            lastAddedItem = layer;
        }

        /// <summary>
        /// ------------------------------------------------------------
        /// Refreshes the tree and selects the item added last
        /// </summary>
        /// ------------------------------------------------------------
        public void SelectAddedItem() {
            rebuildPending = false;
            
            OnEntriesChanged();
            
            //
            // Re-sequence the visible order
            // First come first list
            //
            ReorderVisibleItems();

            VisualTree.UpdateRows();
            // FindRow takes the item path from the top: the parent first when there is one, then
            // the item itself.
            System.Collections.ArrayList row = new System.Collections.ArrayList();
            
            if (null != lastAddedItem.Parent) {
                row.Add(lastAddedItem.Parent);
            }
            row.Add(lastAddedItem);
            Infralution.Controls.VirtualTree.Row selectRow = VisualTree.FindRow(row);
            // When no row matches the path, nothing is selected.
            if (null != selectRow) {
                selectRow.EnsureVisible();
                VisualTree.SelectedRow = selectRow;
            }
        }


        private void ReorderVisibleItems() {
            // Writes each visible item's position as its sort order, so the third item gets 2 and
            // the next sort keeps the order that groups and children show now.
            for (int i = 0; i < VisibleItems.Count; i++) {
                (VisibleItems[i] as FilterEntry2).SortOrder = i;
            }
        }

        /// <summary>
        /// ------------------------------------------------------------
        /// Supplies the child rows: the visible groups at the top level and their filtered items below
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void BuildChildren(object sender, GetChildrenEventArgs e) {
            // Level 0 is the root, whose children are the groups. A level 1 row is a group, whose
            // children are its entries, sorted and filtered by the search box. Deeper levels get
            // no children here.
            if (0 == e.Row.Level) {
                List<LayerGroup> groups = new List<LayerGroup>(layerGroups.Values);
                ArrayList visibleGroups = new ArrayList(groups.FindAll(IsGroupVisible).ToArray());
                visibleGroups.Sort(sorter);
                e.Children = visibleGroups;
            } else if (1 == e.Row.Level) {
                LayerGroup group = e.Row.Item as LayerGroup;
                if (null != group) {
                    List<FilterEntry2> entries = new List<FilterEntry2>(group.Children);
                    entries.Sort(sorter);
                    e.Children=entries.FindAll(delegate(FilterEntry2 item) { return IsItemVisible(item); });
                }
            }
        }

        /// <summary>
        /// ------------------------------------------------------------
        /// Cell Commit event fire here, edit operation
        /// ------------------------------------------------------------
        /// </summary>
        /// <param name="e"></param>
        /// <param name="layer"></param>
        protected override void OnEntryEdited(SetCellValueEventArgs e, FilterEntry2 layer) {
            if (null == layer) {
                return;
            }
            // Insert a layer node with the new text as well.
            
            layer.LayerName = e.NewValue as string;
            // Returns the group for the new name, creating it and adding the name to Layers when
            // it is new.
            LayerGroup node = FindLayerGroup(layer.LayerName);
            // When the edited entry is itself a LayerGroup, its colour carries over to the target
            // group.
            LayerGroup nodeLayer = (object)layer as LayerGroup;
            bool isRootLayer = false;
            if (null != nodeLayer) {
                node.Color = nodeLayer.Color;
                if (null == nodeLayer.Parent) {
                    isRootLayer = true;
                }

                //
                // Keep all the children on the new layer name
                //
                foreach (FilterEntry2 child in nodeLayer.Children) {
                    child.LayerName = layer.LayerName;
                }

            }

            // The old group loses the entry and leaves the dictionary when it is left empty or the
            // edited node is a top-level group; renaming the last entry of a layer, for example,
            // removes that layer's group.
            string oldName = e.OldValue.ToString();
            if (layerGroups.ContainsKey(oldName)) {
                LayerGroup oldGroup = layerGroups[oldName];
                bool result=oldGroup.Children.Remove(layer);
                if (0 == oldGroup.Children.Count || isRootLayer) {
                    bool removed = layerGroups.Remove(oldName);
                }
            }
            // Plain entries join the new group once; an edited group is not added as a child of
            // the target group.
            if (null == nodeLayer && !node.Children.Contains(layer)) {
                node.AddChild(layer);
                layerGroups[layer.LayerName] = node;
            }

            VisualTree.UpdateRows();
            VisualTree.SelectedItem =layer.Parent;
        }

        /// <summary>
        /// Lists the children of every non-empty group, with groups in sorter order and children in
        /// their stored order; unlike BuildChildren it applies no search filter.
        /// </summary>
        public override ArrayList VisibleItems {
            get {
                ArrayList visibleItems = new ArrayList();
                List<LayerGroup> groups = new List<LayerGroup>(layerGroups.Values);
                ArrayList nonEmptyGroups = new ArrayList(groups.FindAll(delegate(LayerGroup item) {
                    return item.Children.Count > 0;
                }).ToArray());
                nonEmptyGroups.Sort(sorter);
                foreach (LayerGroup group in nonEmptyGroups) {
                    visibleItems.AddRange(group.Children);
                }
                return visibleItems;
            }
        }



        /// <summary>
        /// ------------------------------------------------------------
        /// Gets the group of a layer name and creates it if needed
        /// </summary>
        /// ------------------------------------------------------------
        protected override LayerGroup FindLayerGroup(string layerName) {
            // Every name a group is requested for also becomes a choice in the layer combo; Layers
            // is resorted on each call, even when nothing was added.
            if (!Layers.Contains(layerName)) {
                Layers.Add(layerName);
            }
            if (!layerGroups.ContainsKey(layerName)) {
                LayerGroup layerDto = new LayerGroup();
                layerDto.SortOrder = 0;
                layerDto.LayerName = layerName;
                // A new group takes the first colour no other group uses, and shares one once
                // all of Colors are in use.
                layerDto.Color = LayerGroup.Colors[NextColorIndex()];
                layerGroups[layerName] = layerDto;
            }
            // Resort again
            Layers.Sort();
            return layerGroups[layerName];
        }


        /// <summary>
        /// Returns the index of the first LayerGroup.Colors entry that no group has. When every
        /// colour is taken it cycles: with 6 colours and 8 existing groups it returns 8 % 6 = 2.
        /// FindLayerGroup calls it before adding the new group, so that group is not counted.
        /// </summary>
        private int NextColorIndex() {
            int count = 0;
            foreach (object color in LayerGroup.Colors) {
                bool used = false;
                foreach (LayerGroup group in layerGroups.Values) {
                    if (Equals(group.Color, color)) {
                        used = true;
                        break;
                    }
                }
                if (!used) {
                    return count;
                }
                count++;
            }
            return layerGroups.Count % count;
        }

        private bool IsGroupVisible(LayerGroup group) {
            // Groups with no children are always hidden; Show All shows every other group, and so
            // does an empty search box.
            if (0 == group.Children.Count) {
                return false;
            }
            if (ShowAllButton.Checked) {
                return true;
            }
            string filterText = searchBox.Text;
            if (!String.IsNullOrEmpty(filterText)) {
                filterText = filterText.ToLower();
            } else {
                // length == 0
                return true;
            }
            // Otherwise a group shows when any child's display text contains the search text,
            // ignoring case; typing "ab" shows a group that holds an item "Tab".
            return group.Children.FindAll(delegate(FilterEntry2 item) {
                return item.DisplayText.ToLower().Contains(filterText);
            }).Count > 0;
        }

        private bool IsItemVisible(FilterEntry2 item) {
            // There is no empty-search check here, but Contains on an empty string is true, so
            // every item shows then.
            if (ShowAllButton.Checked) {
                return true;
            }
            string filterText = searchBox.Text.ToLower();
            if (!item.DisplayText.ToLower().Contains(filterText)) {
                return false;
            }
            return true;
        }


    }
}
