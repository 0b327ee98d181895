/*
 * Configures the base gradient renderer with an orange, black and white palette in the constructor
 * and adds no drawing code. Its values match RedColorTable's with orange in place of red, apart
 * from three differences. Its drop-down border runs orange to black instead of black to red. Its
 * drop-down fill is an orange to black gradient rather than flat black. It assigns no separator
 * colour, so SeparatorColor keeps the base class value.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FilterEditor
{
    class OrangeColorTable : GradientToolStripRenderer
    {
        public OrangeColorTable()
        {
            // Zero margin width, as in the red and image tables.
            MarginWidth = 0;
            MenuBorderColor = Color.Orange;
            MenuBorderShadowColor = Color.Black;
            TabSelectedGradientAngle = 0;
            TabSelectedBorderColor = Color.Orange;
            TabSelectedStartColor = Color.Orange;
            TabSelectedEndColor = Color.Black;
            // Same StringPool index as the other tables, so they share one tab font name.
            TabFontName = StringPool.ReadString(588);
            TabTextColor = Color.White;
            TabGradientAngle = 30;
            TabBorderColor = Color.Black;
            TabStartColor = Color.Black;
            TabEndColor = Color.Orange;
            OverflowGradientAngle = 90;
            OverflowColor = Color.Orange;
            OverflowColorEnd = Color.Black;
            OverflowSelectedGradientAngle = 90;
            OverflowSelectedStartColor = Color.Gray;
            OverflowSelectedEndColor = Color.Orange;
            OverflowPressedGradientAngle = 90;
            OverflowPressedStartColor = Color.Orange;
            OverflowPressedEndColor = Color.Gray;
            ArrowColor = Color.Orange;
            ButtonOutlineColor = Color.Black;
            ButtonCheckedStartColor = Color.Black;
            ButtonCheckedEndColor = Color.Orange;
            ButtonPressedStartColor = Color.Orange;
            ButtonPressedEndColor = Color.Black;
            ButtonNormalStartColor = Color.Orange;
            ButtonNormalEndColor = Color.Black;
            ButtonSelectedStartColor = Color.Black;
            ButtonSelectedEndColor = Color.Orange;
            // Slider text is shown and drawn in orange.
            ShowSliderText = true;
            SliderTextColor = Color.Orange;
            SliderTextStyle = Rank.Highest;
            OverflowButtonBorderColor = Color.Black;
            SliderGradientAngle = 0;
            SliderStartColor = Color.Black;
            SliderEndColor = Color.Orange;
            GripStartColor = Color.Orange;
            GripEndColor = Color.Black;
            // Tool strip gradient runs orange to black; its angle is not assigned here and keeps
            // the base value.
            ToolStripStartColor = Color.Orange;
            ToolStripEndColor = Color.Black;
            TextColorEnabled = Color.White;
            TextColorDisabled = Color.Gray;
            MenuSelectedStartColor = Color.Black;
            MenuSelectedEndColor = Color.Orange;
            // Gray at both ends gives pressed menu items a flat fill rather than a gradient.
            MenuPressedStartColor = Color.Gray;
            MenuPressedEndColor = Color.Gray;
            // The drop-down border starts orange and ends black, the reverse order of
            // RedColorTable's black to red.
            DropDownBorderEndColor = Color.Black;
            DropDownBorderStartColor = Color.Orange;
            // The drop-down fill is a real gradient here, where the red table uses black at both
            // ends.
            DropDownStartColor = Color.Orange;
            DropDownEndColor = Color.Black;
            ButtonStartColor = Color.Black;
            ButtonEndColor = Color.Orange;
            ImageStyle = Rank.High;
            ItemBorderStyle = ToggleState.Off;
        }


    }
}
