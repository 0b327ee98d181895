/*
 * Public, unsealed toolstrip theme built almost entirely from Color.Transparent and from shades
 * derived from it with ControlPaint.Dark and ControlPaint.LightLight. Its only fixed hues are
 * white tab text and borders, gray text and shadows, and a deep sky blue combo box border. Like
 * the simple color themes, it only sets values inherited from BaseRenderer and leaves all drawing
 * to the base class.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace CustomToolStripRendererControls{
    public class ColorIce : BaseRenderer
    {

        public ColorIce()
        {
            ToolStripPanel_Angle = 0;
            ToolStripPanel_Color1 = Color.Transparent;
            // ControlPaint.Dark and LightLight are evaluated once, when the renderer is built, so
            // each derived shade stays fixed for the life of the instance.
            ToolStripPanel_Color2 = ControlPaint.Dark(Color.Transparent);
            Themed_Tab_Angle = 0;
            Themed_Tab_BorderColor = Color.White;
            Themed_Tab_Color1 = ControlPaint.LightLight(Color.Transparent);
            Themed_Tab_Color2 = Color.Transparent;
            Themed_Tab_FontName = App.Resources.StringTable.GetString(588);
            Themed_Tab_ForeColor = Color.White;
            Themed_Tab_HighlightAngle = 30;
            Themed_Tab_HighlightBorderColor = Color.Transparent;
            Themed_Tab_HighlightColor1 = Color.Transparent;
            Themed_Tab_HighlightColor2 = ControlPaint.LightLight(Color.Transparent);
            Overflow_Angle = 90;
            Overflow_Color1 = Color.Transparent;
            Overflow_Color2 = Color.Transparent;
            Overflow_HighlightAngle = 90;
            Overflow_HighlightColor1 = Color.Transparent;
            Overflow_HighlightColor2 = Color.Transparent;
            Overflow_PressedAngle = 90;
            Overflow_PressedColor1 = ControlPaint.LightLight(Color.Transparent);
            Overflow_PressedColor2 = Color.Transparent;
            // Percent display is on, as in every theme here, but the text color is
            // Color.Transparent and the text effect is none, where the other themes use a shadow.
            Themed_ProgressBar_ShowPercent = true;
            Themed_ProgressBar_TextColor = Color.Transparent;
            Themed_ProgressBar_TextEffect = MenuHighlightImageEffect.none;
            Themed_ComboBox_HighlightBorderColor = Color.Transparent;
            Themed_ComboBox_BorderColor = Color.DeepSkyBlue;
            Themed_ComboBox_Color1 = ControlPaint.Dark(Color.Transparent);
            Themed_ComboBox_Color2 = Color.Transparent;
            Themed_ComboBox_DisabledColor1 = ControlPaint.Dark(Color.Transparent);
            Themed_ComboBox_DisabledColor2 = Color.Transparent;
            Themed_ComboBox_HighlightColor1 = Color.Transparent;
            Themed_ComboBox_HighlightColor2 = ControlPaint.Dark(Color.Transparent);
            Themed_ComboBox_PressedColor1 = ControlPaint.Dark(Color.Transparent);
            Themed_ComboBox_PressedColor2 = Color.Transparent;
            Themed_ProgressBar_BorderColor = Color.Transparent;
            Themed_ProgressBar_BaseAngle = 0;
            Themed_ProgressBar_Color1 = ControlPaint.Dark(Color.Transparent);
            Themed_ProgressBar_Color2 = Color.Transparent;
            GripHandle_Color1 = Color.Transparent;
            GripHandle_Color2 = ControlPaint.Dark(Color.Transparent);
            // Universal_Angle is set to 0 here, and no other theme in these files assigns it, so
            // they keep the BaseRenderer value.
            Universal_Angle = 0;
            Universal_Color1 = Color.Transparent;
            Universal_Color2 = ControlPaint.Dark(Color.Transparent);
            Universal_TextColor = Color.White;
            Universal_DisabledTextColor = Color.Gray;
            Menu_HighlightColor1 = ControlPaint.Dark(Color.Transparent);
            Menu_HighlightColor2 = Color.Transparent;
            Menu_ShadowHighlightColor1 = Color.Gray;
            Menu_ShadowHighlightColor2 = Color.Gray;
            MenuDropDown_BitmapBarColor1 = ControlPaint.Dark(Color.Transparent);
            MenuDropDown_BitmapBarColor2 = Color.Transparent;
            // The separator color is plain Color.Transparent, where the red themes use red.
            MenuDropDown_SeparatorColor = Color.Transparent;
            MenuDropDown_Color1 = Color.Transparent;
            MenuDropDown_Color2 = ControlPaint.Dark(Color.Transparent);
            MenuDropDown_HighlightColor1 = ControlPaint.Dark(Color.Transparent);
            MenuDropDown_HighlightColor2 = Color.Transparent;
            // Drop-down highlights get no image effect, unlike the shadow effects in the other
            // themes. The WithColumn highlight type matches every theme here.
            MenuDropDown_HighlightImageEffect = MenuHighlightImageEffect.none;
            MenuDropDown_HighlightType = MenuHighlightType.WithColumn;
        }
    }
}
