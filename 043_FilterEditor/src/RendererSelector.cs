/*
 * Chooses the renderer that ToolStripManager uses for the whole application. Setting Style maps
 * each ItemState value to a new renderer instance and then passes the stored Alpha to it as
 * MenuOpacity if it is a GradientToolStripRenderer. BackgroundImage and Alpha store their value
 * and reapply it: the image by running the Style setter again, the alpha by updating the current
 * renderer directly. Because ToolStripManager.Renderer is static, the choice affects every tool
 * strip that takes the manager's renderer, not only strips tied to this component.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FilterEditor
{
	public class RendererSelector : System.ComponentModel.Component
	{
		private IContainer components;
		private ItemState style;
		private Image backgroundImage;
		/// <summary>
		/// Passed to MenuOpacity unchanged, with no range check; 255 is the starting value.
		/// </summary>
		private int alpha = 255;

		public RendererSelector()
		{
			//This call is required by the Component Designer.
			components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Adding itself to the container lets the container dispose this component.
		/// </summary>
		public RendererSelector(System.ComponentModel.IContainer container)
		{
			/// <summary>
			/// Required for Windows.Forms Class Composition Designer support
			/// </summary>
			container.Add((System.ComponentModel.IComponent)this);
			//This call is required by the Component Designer.
			components = new System.ComponentModel.Container();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		public ItemState Style
		{
			get {
				return style; 
			}
			set {
				style = value;
				// Every set builds a new renderer, even when the value is unchanged; a value
				// matching no case keeps the current renderer but still has the alpha applied.
				switch (style)
				{
					case ItemState.Idle:
						ToolStripManager.Renderer = new PlainColorTable();
						break;
					case ItemState.Pending:
						ToolStripManager.Renderer = new OrangeColorTable();
						break;
					case ItemState.Queued:
						ToolStripManager.Renderer = new TransparentColorTable();
						break;
					case ItemState.Running:
						// Running needs an image; without one, the style falls back to Idle, and
						// the message box appears only in design mode.
						if (!(backgroundImage == null))
						{
							ToolStripManager.Renderer = new ImageToolStripRenderer2(backgroundImage);
						}
						else
						{
							if (DesignMode)
							{
								MessageBox.Show(StringPool.ReadString(693), StringPool.ReadString(827), MessageBoxButtons.OK, MessageBoxIcon.Hand);
							}
							// Goes through the setter again, so the plain renderer is installed
							// and gets the alpha; the recursion stops because Idle never recurses.
							Style = ItemState.Idle;
						}
						break;
					case ItemState.Paused:
						ToolStripManager.Renderer = new ImageToolStripRenderer();
						break;
					case ItemState.Stopped:
						ToolStripManager.Renderer = new ToolStripProfessionalRenderer();
						break;
					case ItemState.Failed:
						ToolStripManager.Renderer = new ToolStripSystemRenderer();
						break;
					case ItemState.Completed:
						ToolStripManager.Renderer = new RedColorTable();
						break;
				}

				// Only renderers derived from GradientToolStripRenderer get the opacity.
				// The professional and system renderers ignore Alpha.
				if (ToolStripManager.Renderer is GradientToolStripRenderer)
				{
					((GradientToolStripRenderer)ToolStripManager.Renderer).MenuOpacity = alpha;
				}
			}
		}

		public Image BackgroundImage {
			get { return backgroundImage; }
			set {
				backgroundImage = value;
				// Assigning Style to itself rebuilds the renderer, so under Running a new image
				// produces a new ImageToolStripRenderer2, and a null image drops the style to
				// Idle.
				Style = Style;
			}
		}

		public int Alpha {
			get { return alpha; }
			set {
				alpha = value;
				// Changes only the current renderer; a later Style change applies the stored value
				// again.
				if (ToolStripManager.Renderer is GradientToolStripRenderer)
				{
					((GradientToolStripRenderer)ToolStripManager.Renderer).MenuOpacity = alpha;
				}
			}
		}
		/// <summary>
		/// Content visibility together with the expandable converter shows and persists the active
		/// renderer's own properties as nested entries.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public GradientToolStripRenderer ActiveRenderer {
			// Returns null while the professional or system renderer is active.
			get { return ToolStripManager.Renderer as GradientToolStripRenderer; }
		}
	}

}
