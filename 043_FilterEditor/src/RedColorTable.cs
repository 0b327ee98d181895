/*
 * Configures the base gradient renderer with a red, black and white palette in the constructor and
 * adds no drawing code. Its values equal ImageToolStripRenderer's except for the menu selection,
 * drop-down border, drop-down fill and button gradients. Those use solid black and red here
 * instead of light red fading to transparent. Unlike OrangeColorTable, it sets a separator colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FilterEditor
{
    class RedColorTable : GradientToolStripRenderer
    {
        public RedColorTable()
        {
            // Zero margin width, matching the orange and image tables.
            MarginWidth = 0;
            MenuBorderColor = Color.Red;
            MenuBorderShadowColor = Color.Black;
            TabSelectedGradientAngle = 0;
            TabSelectedBorderColor = Color.Red;
            TabSelectedStartColor = Color.Red;
            TabSelectedEndColor = Color.Black;
            // Same StringPool index as the other tables, so the tab font name is shared.
            TabFontName = StringPool.ReadString(588);
            TabTextColor = Color.White;
            TabGradientAngle = 30;
            TabBorderColor = Color.Black;
            TabStartColor = Color.Black;
            TabEndColor = Color.Red;
            OverflowGradientAngle = 90;
            OverflowColor = Color.Red;
            OverflowColorEnd = Color.Black;
            OverflowSelectedGradientAngle = 90;
            OverflowSelectedStartColor = Color.Gray;
            OverflowSelectedEndColor = Color.Red;
            OverflowPressedGradientAngle = 90;
            OverflowPressedStartColor = Color.Red;
            OverflowPressedEndColor = Color.Gray;
            ArrowColor = Color.Red;
            ButtonOutlineColor = Color.Black;
            ButtonCheckedStartColor = Color.Black;
            ButtonCheckedEndColor = Color.Red;
            ButtonPressedStartColor = Color.Red;
            ButtonPressedEndColor = Color.Black;
            ButtonNormalStartColor = Color.Red;
            ButtonNormalEndColor = Color.Black;
            ButtonSelectedStartColor = Color.Black;
            ButtonSelectedEndColor = Color.Red;
            // Slider text is shown and drawn in red.
            ShowSliderText = true;
            SliderTextColor = Color.Red;
            SliderTextStyle = Rank.Highest;
            OverflowButtonBorderColor = Color.Black;
            SliderGradientAngle = 0;
            SliderStartColor = Color.Black;
            SliderEndColor = Color.Red;
            GripStartColor = Color.Red;
            GripEndColor = Color.Black;
            // Tool strip gradient runs red to black; its angle is not assigned and keeps the base
            // value.
            ToolStripStartColor = Color.Red;
            ToolStripEndColor = Color.Black;
            TextColorEnabled = Color.White;
            TextColorDisabled = Color.Gray;
            MenuSelectedStartColor = Color.Black;
            MenuSelectedEndColor = Color.Red;
            // Gray at both ends gives pressed menu items a flat fill.
            MenuPressedStartColor = Color.Gray;
            MenuPressedEndColor = Color.Gray;
            // The end colour is assigned first, but the result is black at the start of the border
            // and red at its end.
            DropDownBorderEndColor = Color.Red;
            DropDownBorderStartColor = Color.Black;
            SeparatorColor = Color.Red;
            // Black at both ends gives drop-downs a flat black fill.
            DropDownStartColor = Color.Black;
            DropDownEndColor = Color.Black;
            ButtonStartColor = Color.Black;
            ButtonEndColor = Color.Red;
            ImageStyle = Rank.High;
            ItemBorderStyle = ToggleState.Off;
        }
    }
}
