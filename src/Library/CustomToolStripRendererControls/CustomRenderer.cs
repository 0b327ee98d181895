/*
 * Wraps the application-wide ToolStripManager.Renderer in a component that can be dropped on a
 * form and set from the property grid. Choosing a Renderer value installs a matching renderer
 * instance globally, which raises ToolStripManager.RendererChanged for any listening controls.
 * Setting CustomImage or Menu_Transparency re-applies that state to the installed instance. The
 * picture theme needs an image first, otherwise the choice falls back to the dark theme.
 * CustomRendererData exposes the active renderer so that its own properties serialize with the
 * form.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using App.Resources;

namespace CustomToolStripRendererControls
{
    /// <summary>
    /// Summary description for CustomRenderer.
    /// </summary>
    public class CustomRenderer : System.ComponentModel.Component
    {
      //--Variables-----------------------------------------------------------
      private System.ComponentModel.IContainer components = null;
      /// <summary>
      /// Last requested theme; after the CustomPicture fallback it holds ColorDarkness.
      /// </summary>
      private Renderer m_CustomRenderer;
      private Image m_Image = null;
      /// <summary>
      /// Copied onto each BaseRenderer this component installs; defaults to 255.
      /// </summary>
      private int m_Menu_Transparency = 255;
      //------------------------------------------------------------- Variables--
      //--SubNew--------------------------------------------------------------
      public CustomRenderer()
      {
        // This call is required by the Windows.Forms Component Designer.
        components = new System.ComponentModel.Container();
      }
      public CustomRenderer(IContainer container)
      {
        container.Add(this);
        // This call is required by the Windows.Forms Component Designer.
        components = new System.ComponentModel.Container();
      }
      //------------------------------------------------------------- SubNew--
      //--SubDispose----------------------------------------------------------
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
      //---------------------------------------------------------- SubDispose--
      //--CustomRender-PropertyController-------------------------------------
      public Renderer CustomRender
      {
        get{return m_CustomRenderer;}
        set
        {
          m_CustomRenderer = value;
          // Each case replaces the global renderer with a new instance, and only Menu_Transparency
          // is copied onto it afterwards.
          switch (m_CustomRenderer)
          {
            case Renderer.ColorDarkness:
              ToolStripManager.Renderer = new DefaultRenderer();
              break;
            case Renderer.ColorHalloween:
              ToolStripManager.Renderer = new OrangeRenderer();
              break;
            case Renderer.ColorIce:
              ToolStripManager.Renderer = new ColorIce();
              break;
            case Renderer.CustomPicture:
                // Without an image the picture theme cannot be built. The setter warns in the
                // designer and calls itself with ColorDarkness, and that nested call installs the
                // dark renderer and applies the transparency before this call continues.
                if (m_Image != null)
                {
                    ToolStripManager.Renderer = new CustomPicture(m_Image);
                }
                else
                {
                    if (DesignMode)
                    {
                        DialogResult dr = MessageBox.Show("You Must Click 'CustomImage' And Select An Image Before You Can Use This Setting.", "Theme Not Set", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    CustomRender = Renderer.ColorDarkness;
                }
              break;
            case Renderer.Blood:
              ToolStripManager.Renderer = new BitmapBackgroundRenderer();
              break;
            case Renderer.Professional:
              ToolStripManager.Renderer = new ToolStripProfessionalRenderer();
              break;
            case Renderer.System:
              ToolStripManager.Renderer = new ToolStripSystemRenderer();
              break;
            case Renderer.ColorBlood:
              ToolStripManager.Renderer = new RedRenderer();
              break;
          }
          // Any renderer derived from BaseRenderer matches; the Professional and System renderers
          // are never touched.
          if (ToolStripManager.Renderer is BaseRenderer)
          {
            ((BaseRenderer)ToolStripManager.Renderer).Menu_Transparency = m_Menu_Transparency;
          }
        }
      }
      public Image CustomImage
      {
        get{return m_Image;}
        set
        {
          m_Image = value;
          // Assigning the current theme to itself reruns the setter. A new image therefore
          // rebuilds the CustomPicture renderer, while setting an image under another theme only
          // stores it for later.
          this.CustomRender = this.CustomRender;
        }
      }
      public int Menu_Transparency
      {
        get{return m_Menu_Transparency;}
        set
        {
          m_Menu_Transparency = value;
          // Updates the live renderer immediately only when it is a BaseRenderer. Otherwise the
          // value is kept and applied the next time a themed renderer is chosen.
          if (ToolStripManager.Renderer is BaseRenderer)
          {
            ((BaseRenderer)ToolStripManager.Renderer).Menu_Transparency = m_Menu_Transparency;
          }
        }
      }
      /// <summary>
      /// Content serialization makes the designer write the renderer's own properties rather than
      /// replace the object. The expandable converter shows those properties as a nested group in
      /// the property grid.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [TypeConverter(typeof(ExpandableObjectConverter))]
      public BaseRenderer CustomRendererData 
      {
        // Returns null when the active renderer is the Professional or
        // System one, since neither derives from BaseRenderer.
        get{return ToolStripManager.Renderer as BaseRenderer;}
      }
      //---------------------------------------------CustomRender-PropertyController--
    }
}
