/*
 * Red-and-black toolstrip theme that sets appearance values inherited from BaseRenderer and
 * overrides no drawing, so the base class paints everything with these settings. Up to
 * Universal_DisabledTextColor its values match BitmapBackgroundRenderer's constructor line for
 * line. In the menu entries this theme uses solid black and red, where that one uses a lightened
 * red paired with transparent.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace App.Resources {
    using CustomToolStripRendererControls;

    sealed class RedRenderer : BaseRenderer {
        public RedRenderer() {
            ToolStripPanel_Angle = 0;
            ToolStripPanel_Color1 = Color.Red;
            ToolStripPanel_Color2 = Color.Black;
            Themed_Tab_Angle = 0;
            Themed_Tab_BorderColor = Color.Red;
            Themed_Tab_Color1 = Color.Red;
            Themed_Tab_Color2 = Color.Black;
            // The font name comes from StringTable entry 588, the entry the other renderers here
            // read as well.
            Themed_Tab_FontName = StringTable.GetString(588);
            Themed_Tab_ForeColor = Color.White;
            Themed_Tab_HighlightAngle = 30;
            Themed_Tab_HighlightBorderColor = Color.Black;
            Themed_Tab_HighlightColor1 = Color.Black;
            Themed_Tab_HighlightColor2 = Color.Red;
            Overflow_Angle = 90;
            Overflow_Color1 = Color.Red;
            Overflow_Color2 = Color.Black;
            Overflow_HighlightAngle = 90;
            Overflow_HighlightColor1 = Color.Gray;
            Overflow_HighlightColor2 = Color.Red;
            Overflow_PressedAngle = 90;
            Overflow_PressedColor1 = Color.Red;
            Overflow_PressedColor2 = Color.Gray;
            Themed_ComboBox_HighlightBorderColor = Color.Red;
            Themed_ComboBox_BorderColor = Color.Black;
            Themed_ComboBox_Color1 = Color.Black;
            Themed_ComboBox_Color2 = Color.Red;
            Themed_ComboBox_DisabledColor1 = Color.Red;
            Themed_ComboBox_DisabledColor2 = Color.Black;
            Themed_ComboBox_HighlightColor1 = Color.Red;
            Themed_ComboBox_HighlightColor2 = Color.Black;
            Themed_ComboBox_PressedColor1 = Color.Black;
            Themed_ComboBox_PressedColor2 = Color.Red;
            Themed_ProgressBar_ShowPercent = true;
            Themed_ProgressBar_TextColor = Color.Red;
            Themed_ProgressBar_TextEffect = MenuHighlightImageEffect.shadowdownleft;
            Themed_ProgressBar_BorderColor = Color.Black;
            Themed_ProgressBar_BaseAngle = 0;
            Themed_ProgressBar_Color1 = Color.Black;
            Themed_ProgressBar_Color2 = Color.Red;
            GripHandle_Color1 = Color.Red;
            GripHandle_Color2 = Color.Black;
            Universal_Color1 = Color.Red;
            Universal_Color2 = Color.Black;
            Universal_TextColor = Color.White;
            Universal_DisabledTextColor = Color.Gray;
            // Menu and drop-down highlights go from black to red, the reverse of the bitmap bar's
            // red-to-black pair.
            Menu_HighlightColor1 = Color.Black;
            Menu_HighlightColor2 = Color.Red;
            Menu_ShadowHighlightColor1 = Color.Gray;
            Menu_ShadowHighlightColor2 = Color.Gray;
            MenuDropDown_BitmapBarColor1 = Color.Red;
            MenuDropDown_BitmapBarColor2 = Color.Black;
            // Unlike OrangeRenderer, this theme sets the separator color explicitly, so it does
            // not fall back to the BaseRenderer value.
            MenuDropDown_SeparatorColor = Color.Red;
            // Both drop-down body colors are black, so this pair has no contrast between its two
            // ends.
            MenuDropDown_Color1 = Color.Black;
            MenuDropDown_Color2 = Color.Black;
            MenuDropDown_HighlightColor1 = Color.Black;
            MenuDropDown_HighlightColor2 = Color.Red;
            MenuDropDown_HighlightImageEffect = MenuHighlightImageEffect.shadowdownright;
            MenuDropDown_HighlightType = MenuHighlightType.WithColumn;


        }
    }
}
