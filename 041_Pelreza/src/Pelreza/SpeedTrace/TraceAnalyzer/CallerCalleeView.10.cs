/*
 * Supplies the data callbacks for a docked caller/callee tree view. OnGetCellData2 fills each cell
 * of a row from the row's CallNode2 and its CallStatistics, then applies row styling and further
 * cell hooks. OnGetChildren supplies the child rows for each expanded row, either from
 * GetCalleeRootChildren or from the selected node's tree, and rebuilds the pie chart along the
 * way. Helpers pick icons, style group rows with a zoom-scaled bold font cached across calls, and
 * toggle the empty-state background. Both callbacks log exceptions through MainForm instead of
 * letting them escape to the tree control.
 */
using Infralution.Controls;
using Infralution.Controls.VirtualTree;
using Pelreza.SpeedTrace.TraceProcessing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TraceViewer;
using WeifenLuo.WinFormsUI.Docking;

namespace Pelreza.SpeedTrace.TraceAnalyzer
{
	public partial class CallerCalleeView
	 : DockContent
		, ITraceView
		, IContextMenuHandler
	{
		/// <summary>
		/// Rows whose item is not a CallNode2 return before any styling is done. groupNode is
		/// non-null only for GroupNode items, and it keeps the callee time and own time columns
		/// blank on group rows.
		/// </summary>
		private void OnGetCellData2( object sender, GetCellDataEventArgs e )
		{
			try
			{
				GroupNode groupNode = e.Row.Item as GroupNode;
				CallNode2 mNode = e.Row.Item as CallNode2;
				if( mNode == null )
					return; // no entry, nothing todo
				CallStatistics cm = mNode.Statistics;

				if( e.Row.Item != null )
				{
					if( e.Column == this.calleeNameColumn )
					{
						// The name, namespace and class columns are only filled when ProfileLookup
						// is available; otherwise this method sets no value for them.
						if( TraceSession2.Clock.ProfileLookup != null )
						{
							MainForm.FormatCellData( e, mNode );
							e.CellData.Value = TraceSession2.Clock.ProfileLookup.FormatDisplayName( cm.MethodId, MainForm.ShowHints, MainForm.SkipWarnings );
						}
						// ProfileFilter is one-based and zero means no filter, so filter n reads
						// active item n-1, e.g. 3 reads item 2.
						int iFilter = mNode.ProfileFilter;
						if( iFilter != 0 )
						{
							ProfileFilterEntry filter = CallTreeModel2.Filter.GetActiveItem( iFilter - 1 );
							if( filter != null )
							{
								System.Drawing.Color foreColor = System.Drawing.ColorTranslator.FromHtml( filter.ColorDisplay );
								System.Drawing.Color backColor = System.Drawing.ColorTranslator.FromHtml( filter.BackgroundColorDisplay );
								// Fresh Style objects built from the current ones are changed, not
								// the current style objects themselves.
								e.CellData.OddStyle = new Style( e.CellData.OddStyle );
								e.CellData.EvenStyle = new Style( e.CellData.EvenStyle );
								e.CellData.OddStyle.ForeColor = foreColor;
								e.CellData.EvenStyle.ForeColor = foreColor;
								// only set background if the color is opaque
								if( backColor.A == 255 )
								{
									e.CellData.OddStyle.BackColor = backColor;
									e.CellData.EvenStyle.BackColor = backColor;
								}
							}
						}
					}
					else
					if( e.Column == this.kindColumn )
					{
						// The kind column shows the text GetWindowTitle returns for the row's
						// thread id.
						string iconName = MainForm.GetWindowTitle( cm.ThreadId );
						e.CellData.Value = iconName;
						MainForm.ApplySortColumnStyle( e );
					}
					else
					if( e.Column == this.nameColumn )
					{
						SetTypeCellValue( e, mNode );
					} else if ( e.Column == this.callCountColumn2 )
					{
						if( TraceSession2.Clock.ProfileLookup != null )
						{
							e.CellData.Value = TraceSession2.Clock.ProfileLookup.GetMethod( cm.MethodId ).Namespace;
						}
					} else if ( e.Column == this.classColumn )
					{
						if( TraceSession2.Clock.ProfileLookup != null )
						{
							e.CellData.Value = TraceSession2.Clock.ProfileLookup.GetMethod( cm.MethodId ).ClassName;
						}
					} else if ( e.Column == this.callCountColumn )
					{
						e.CellData.Value = cm.CallCount;
						e.CellData.Format = StringTable.ReadString( 38993 );
					} else if ( e.Column == this.calleeColumn && groupNode == null )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.TotalTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.childTimeColumn2 )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.ChildTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.percentColumn2 && groupNode == null )
					{
						// Own time excludes child and recursion time: total 100, child 60 and
						// recursion 10 give 40 ticks, which are then formatted with Frequency and
						// timeScale.
						long ownTime = cm.TotalTime - cm.ChildTime - cm.RecursionTime;
						string graphicValue = MainForm.FormatTimeRatio( ownTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.callTimeColumn )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.CallTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.averageCallTimeColumn )
					{
						// A zero call count leaves the average at 0 instead of dividing by zero;
						// the long cast truncates, so 250 ticks over 3 calls shows 83.
						double average = 0;
						if( cm.CallCount != 0 )
						{
							average = (double)cm.CallTime / cm.CallCount;
						}
						string graphicValue = MainForm.FormatTimeRatio( (long)average, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.averageTotalTimeColumn )
					{
						double average = 0;
						if( cm.CallCount != 0 )
						{
							average = (double)cm.TotalTime / cm.CallCount;
						}
						string graphicValue = MainForm.FormatTimeRatio( (long)average, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.addressColumn )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.WaitTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.minTimeColumn )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.MinTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.minTimeColumn2 )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.MinChildTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.maxTimeColumn )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.MaxTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.gpuTimeColumn )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.GpuTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.cpuColumn )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.CpuTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.cpuTimeColumn )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.CpuTotalTime, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.cpuLoadColumn )
					{
						string graphicValue = MainForm.FormatTimeRatio( cm.CpuLoad, Frequency, this.timeScale );
						e.CellData.Value = graphicValue;
					} else if ( e.Column == this.categoryColumn && e.Row.Level == 1 )
					{
						// Only level-1 rows colour this column; if the callerColors lookup throws,
						// the cell stays white. Odd and even rows share one style object.
						Color methodColor = Color.White;
						try
						{
							methodColor = this.callerColors[cm.MethodId];
						}
						catch { };
						e.CellData.OddStyle = new Style(e.CellData.OddStyle) { BackColor = methodColor };
						e.CellData.EvenStyle = e.CellData.OddStyle;
					} else
					if( e.Column == this.percentColumn )
					{

						// The bar value is own time over the session's trace time, times 100 and
						// rounded: 250 of 1000 ticks gives 25. Rows with no calls show 0, and the
						// text is hidden.
						long methodTotalTime = cm.TotalTime - cm.RecursionTime - cm.ChildTime;
						bool hasRelatedTrace = false;
						long tracetime = this.selectedNode.Session.CalculateTraceTime( ref hasRelatedTrace );

						double methodTotalPercentage = 0;
						if( cm.CallCount != 0 )
						{
							methodTotalPercentage = methodTotalTime / Convert.ToDouble( tracetime );
						}
						double percentageDone = Math.Round( 100 * ( methodTotalPercentage ) );
						e.CellData.Value = (int)( percentageDone );
						e.CellData.ShowText = false;
					}
				}

				// These three steps run for every column of a CallNode2 row, in this order, after
				// the column-specific value is set.
				ApplyRowStyle( e );

				OnGetCellData( e, cm );
				ColorizeCell( e, cm );
			} catch ( Exception ex )
			{
				MainForm.LogException( ex );
			}
		}

		private void SetTypeCellValue( GetCellDataEventArgs e, CallNode2 mNode )
		{
			// Exact type comparison is used, so a subclass of these node types falls through to
			// the method icon branch.
			Type itemType = mNode.GetType();
			if( itemType == typeof(EmptyNode) )
			{
				e.CellData.Value = null; // set value for hiding icon
				e.CellData.ShowPreview = false;
			} else if( itemType == typeof(IdNode) )
			{
				// Thread rows show the trigger icon only when their ThreadId matches the session's
				// TriggerThreadId.
				e.CellData.Value = mNode.Statistics.ThreadId == this.traceSession.TriggerThreadId ? Icons.TriggerThread : Icons.Thread;
			} else if( itemType == typeof(NamespaceGroupNode) )
			{
				e.CellData.Value = Icons.Namespace2;
			} else if( itemType == typeof(ClassNode) )
			{
				e.CellData.Value = Icons.Class;
			} else
			{
				e.CellData.Value = mNode.MethodInfo.IsPublic ? Icons.Method : Icons.ProtectedMethod;
			}
			e.CellData.ShowText = false;
			e.CellData.ShowPreview = true;
			e.CellData.DrawPreviewBorder = false; 
		}

		private Font ScaledHeaderFont
		{
			get
			{
				// The font is rebuilt only when the zoom factor changes; at 1.25 zoom it is 9 ×
				// 1.25 = 11.25 points.
				float timeZoom = (float)MainForm.Instance.PercentageZoom;
				if( this.displayFont != null && this.lastZoomFactor == timeZoom )
					return this.displayFont;
				this.displayFont = new Font( StringTable.ReadString( 148 ), 9.0f * timeZoom, FontStyle.Bold );
				this.lastZoomFactor = timeZoom;
				return this.displayFont;
			}
		}

		public void ApplyRowStyle( GetCellDataEventArgs e )
		{
			// The cast below expects both GroupNode and CallNodeProxy items to be CallNode2;
			// proxies without children keep the default style.
			if( e.Row.Item is GroupNode || e.Row.Item is CallNodeProxy )
			{
				CallNode2 mNode = (CallNode2)e.Row.Item;
				if( e.Row.Item is CallNodeProxy )
				{
					if( mNode.Children.Count == 0 )
					{
						return;
					}
				}
				StyleDelta sd = new StyleDelta();
				sd.Font = ScaledHeaderFont;
				// The sort column cell gets only the header font; other columns get a light gray
				// background and, for childless rows, dark gray text.
				if( e.Column != e.Row.Tree.SortColumn )
				{
					if( mNode.Children.Count == 0 )
					{
						sd.ForeColor = Color.DarkGray;
					}
					sd.BackColor = Color.LightGray;
				}
				e.CellData.EvenStyle = new Style( e.CellData.EvenStyle, sd );
				e.CellData.OddStyle = new Style( e.CellData.OddStyle, sd );
			}
		}

		private void OnGetChildren( object sender, GetChildrenEventArgs e )
		{
			try
			{
				// Without a selected node whose root has data, e.Children is left untouched.
				CallNode source = this.selectedNode;
				if( source == null || source.RootNode?.NodeData == null )
				{ return;	}
				ArrayList childrenArray = new ArrayList();
				// In caller or callee mode the children come from GetCalleeRootChildren; the pie
				// chart is rebuilt from level-1 children, and levels 0 and 1 are expanded
				// automatically.
				if( this.callersButton.Checked || this.calleesButton2.Checked )
				{
					IList children = GetCalleeRootChildren( e );
					childrenArray = new ArrayList( (ICollection)children );
					if( e.Row.Level == 1 )
					{
						RebuildPieChart( source, childrenArray );
					}
					e.Children = children;
					if( e.Row.Level <= 1 )
					{
						e.Row.Expanded = true;
					}
				}
				else
				{
					// An empty list is assigned first, so rows that supply nothing below still get
					// an empty child list.
					e.Children = childrenArray;
					if( e.Row.ParentRow == null )
					{
						// At the root, the pie chart is fed each top-level child's statistics,
						// sorted by a CalleeModel keyed on the normalized sort key.
						List<CallNode2> children = source.RootNode.Children;

						foreach( CallNode2 child in children )
						{
							CallNode2 threadNode = child;
							childrenArray.Add( threadNode.Statistics );
						}

						CalleeModel nodeComparer = new CalleeModel
						{
							SortKey = NormalizeMethodName( this.callTreeModel.SortKey ),
							SortIndex = -1
						};

						childrenArray.Sort( nodeComparer );

						RebuildPieChart( source, childrenArray );
						
						// The rows themselves are the root's own children list, sorted in place
						// with callTreeModel, so the sort also reorders the source node's list.
						List<CallNode2> base_nodes = source.RootNode.Children;
						base_nodes.Sort( this.callTreeModel );
						e.Children = base_nodes;
						UpdateEmptyState( e );
					}
					else
					{
						CallNode2 methodNode = e.Row.Item as CallNode2;
						if( methodNode?.NodeData != null )
						{
							// Deeper rows get a sorted copy of the method's children, so the
							// node's own list keeps its order.
							childrenArray = new ArrayList( methodNode.Children );
							childrenArray.Sort( this.callTreeModel );
							e.Children = childrenArray;
						}
						UpdateEmptyState( e );
					}
				}
			} catch ( Exception ex )
			{
				MainForm.LogException( ex );
			}
		}

		private void UpdateEmptyState( GetChildrenEventArgs e )
		{
			// Only the top level decides whether the tree is empty; subtree requests leave the
			// state as it is.
			if( e.Row.Level > 0 )
			{
				return; // nothing to do in case of subtree
			}
			// An empty root hides the rows and shows emptyStateImage; any child clears the image
			// and marks the tree populated.
			if( e.Children.Count == 0 )
			{
				this.callerTree.IsPopulated = false;
				( (Control)this.callerTree ).BackgroundImage = this.emptyStateImage;
			} else
			{
				this.callerTree.IsPopulated = true;
				( (Control)this.callerTree ).BackgroundImage = null;
			}
		}
	}
}
