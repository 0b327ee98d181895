/*
 * Configures the base gradient renderer so that nearly every surface uses Color.Transparent or
 * ControlPaint variants of it. Visible colour is kept mainly for text, the selected tab border,
 * the button outline and pressed menu items. It is the only table here that is public and the only
 * one that sets ToolStripGradientAngle. It also uses Rank.Lowest for slider text and images, where
 * the other tables use Highest and High.
 */
using System.Windows.Forms;
using System.Drawing;

namespace FilterEditor
{
    public class TransparentColorTable : GradientToolStripRenderer
    {
        public TransparentColorTable()
        {
            MarginWidth = 0;
            MenuBorderColor = Color.Transparent;
            // ControlPaint.Dark and LightLight derive colours from Color.Transparent, and these
            // derived colours form the other end of many gradients below.
            MenuBorderShadowColor = ControlPaint.Dark(Color.Transparent);
            TabSelectedGradientAngle = 0;
            // A white border marks the selected tab, whose fill uses only transparent-based
            // colours.
            TabSelectedBorderColor = Color.White;
            TabSelectedStartColor = ControlPaint.LightLight(Color.Transparent);
            TabSelectedEndColor = Color.Transparent;
            // Same StringPool index as the other tables, so the tab font name is shared.
            TabFontName = StringPool.ReadString(588);
            TabTextColor = Color.White;
            TabGradientAngle = 30;
            TabBorderColor = Color.Transparent;
            TabStartColor = Color.Transparent;
            TabEndColor = ControlPaint.LightLight(Color.Transparent);
            OverflowGradientAngle = 90;
            OverflowColor = Color.Transparent;
            OverflowColorEnd = Color.Transparent;
            OverflowSelectedGradientAngle = 90;
            OverflowSelectedStartColor = Color.Transparent;
            OverflowSelectedEndColor = Color.Transparent;
            OverflowPressedGradientAngle = 90;
            OverflowPressedStartColor = ControlPaint.LightLight(Color.Transparent);
            OverflowPressedEndColor = Color.Transparent;
            // Slider text is turned on but coloured Color.Transparent.
            ShowSliderText = true;
            SliderTextColor = Color.Transparent;
            SliderTextStyle = Rank.Lowest;
            ArrowColor = Color.Transparent;
            // DeepSkyBlue is the only colour in this table that is neither white, gray nor based
            // on Transparent.
            ButtonOutlineColor = Color.DeepSkyBlue;
            ButtonCheckedStartColor = ControlPaint.Dark(Color.Transparent);
            ButtonCheckedEndColor = Color.Transparent;
            ButtonPressedStartColor = ControlPaint.Dark(Color.Transparent);
            ButtonPressedEndColor = Color.Transparent;
            ButtonNormalStartColor = Color.Transparent;
            ButtonNormalEndColor = ControlPaint.Dark(Color.Transparent);
            ButtonSelectedStartColor = ControlPaint.Dark(Color.Transparent);
            ButtonSelectedEndColor = Color.Transparent;
            OverflowButtonBorderColor = Color.Transparent;
            SliderGradientAngle = 0;
            SliderStartColor = ControlPaint.Dark(Color.Transparent);
            SliderEndColor = Color.Transparent;
            GripStartColor = Color.Transparent;
            GripEndColor = ControlPaint.Dark(Color.Transparent);
            // Explicit zero angle for the strip gradient; the other tables leave this at the base
            // value.
            ToolStripGradientAngle = 0;
            ToolStripStartColor = Color.Transparent;
            ToolStripEndColor = ControlPaint.Dark(Color.Transparent);
            // White enabled text and gray disabled text, as in the other tables.
            TextColorEnabled = Color.White;
            TextColorDisabled = Color.Gray;
            MenuSelectedStartColor = ControlPaint.Dark(Color.Transparent);
            MenuSelectedEndColor = Color.Transparent;
            // Gray at both ends gives pressed menu items a flat, visible fill.
            MenuPressedStartColor = Color.Gray;
            MenuPressedEndColor = Color.Gray;
            DropDownBorderEndColor = ControlPaint.Dark(Color.Transparent);
            DropDownBorderStartColor = Color.Transparent;
            SeparatorColor = Color.Transparent;
            DropDownStartColor = Color.Transparent;
            DropDownEndColor = ControlPaint.Dark(Color.Transparent);
            ButtonStartColor = ControlPaint.Dark(Color.Transparent);
            ButtonEndColor = Color.Transparent;
            // Rank.Lowest here, where the other tables use Rank.High.
            ImageStyle = Rank.Lowest;
            ItemBorderStyle = ToggleState.Off;

        }
    }
}
