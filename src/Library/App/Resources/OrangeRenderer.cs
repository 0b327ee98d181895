/*
 * Orange-and-black toolstrip theme that only sets appearance values inherited from BaseRenderer
 * and overrides no drawing, so the base class does all painting with these settings. Most areas
 * get a Color1 and Color2 pair, with separate pairs for the highlight, pressed and disabled
 * states. Unlike the red themes it never assigns MenuDropDown_SeparatorColor, which keeps whatever
 * BaseRenderer gives it.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace App.Resources {
    using CustomToolStripRendererControls;

    sealed class OrangeRenderer : BaseRenderer {
        public OrangeRenderer() {
            ToolStripPanel_Angle = 0;
            ToolStripPanel_Color1 = Color.Orange;
            ToolStripPanel_Color2 = Color.Black;
            Themed_Tab_Angle = 0;
            Themed_Tab_BorderColor = Color.Orange;
            Themed_Tab_Color1 = Color.Orange;
            Themed_Tab_Color2 = Color.Black;
            // The font name comes from StringTable entry 588, the same entry every renderer in
            // these files reads, so changing that entry changes all their tab fonts.
            Themed_Tab_FontName = StringTable.GetString(588);
            Themed_Tab_ForeColor = Color.White;
            // The tab highlight uses angle 30 against the plain tab's 0, while the overflow button
            // uses 90 for all three of its states.
            Themed_Tab_HighlightAngle = 30;
            Themed_Tab_HighlightBorderColor = Color.Black;
            Themed_Tab_HighlightColor1 = Color.Black;
            Themed_Tab_HighlightColor2 = Color.Orange;
            Overflow_Angle = 90;
            Overflow_Color1 = Color.Orange;
            Overflow_Color2 = Color.Black;
            Overflow_HighlightAngle = 90;
            Overflow_HighlightColor1 = Color.Gray;
            Overflow_HighlightColor2 = Color.Orange;
            Overflow_PressedAngle = 90;
            Overflow_PressedColor1 = Color.Orange;
            Overflow_PressedColor2 = Color.Gray;
            Themed_ComboBox_HighlightBorderColor = Color.Orange;
            Themed_ComboBox_BorderColor = Color.Black;
            Themed_ComboBox_Color1 = Color.Black;
            Themed_ComboBox_Color2 = Color.Orange;
            Themed_ComboBox_DisabledColor1 = Color.Orange;
            Themed_ComboBox_DisabledColor2 = Color.Black;
            Themed_ComboBox_HighlightColor1 = Color.Orange;
            Themed_ComboBox_HighlightColor2 = Color.Black;
            Themed_ComboBox_PressedColor1 = Color.Black;
            Themed_ComboBox_PressedColor2 = Color.Orange;
            Themed_ProgressBar_ShowPercent = true;
            Themed_ProgressBar_TextColor = Color.Orange;
            // Progress bar text uses the shadowdownleft effect, while drop-down highlights below
            // use shadowdownright.
            Themed_ProgressBar_TextEffect = MenuHighlightImageEffect.shadowdownleft;
            Themed_ProgressBar_BorderColor = Color.Black;
            Themed_ProgressBar_BaseAngle = 0;
            Themed_ProgressBar_Color1 = Color.Black;
            Themed_ProgressBar_Color2 = Color.Orange;
            GripHandle_Color1 = Color.Orange;
            GripHandle_Color2 = Color.Black;
            Universal_Color1 = Color.Orange;
            Universal_Color2 = Color.Black;
            Universal_TextColor = Color.White;
            Universal_DisabledTextColor = Color.Gray;
            Menu_HighlightColor1 = Color.Black;
            Menu_HighlightColor2 = Color.Orange;
            Menu_ShadowHighlightColor1 = Color.Gray;
            Menu_ShadowHighlightColor2 = Color.Gray;
            // The bitmap bar and the drop-down highlight run from black to orange, the reverse of
            // the drop-down body's orange-to-black pair.
            MenuDropDown_BitmapBarColor1 = Color.Black;
            MenuDropDown_BitmapBarColor2 = Color.Orange;
            MenuDropDown_Color1 = Color.Orange;
            MenuDropDown_Color2 = Color.Black;
            MenuDropDown_HighlightColor1 = Color.Black;
            MenuDropDown_HighlightColor2 = Color.Orange;
            MenuDropDown_HighlightImageEffect = MenuHighlightImageEffect.shadowdownright;
            MenuDropDown_HighlightType = MenuHighlightType.WithColumn;
        }
    }
}
