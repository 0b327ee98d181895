/*
 * Holds style values that are written later as spans through PathWriter.AppendSpan, with a prefix
 * and a suffix around each one. AlphaStyle stores a colour and, when needed, an extra
 * alpha-derived value; IndexedStyle stores an index and a level; GradientStyle only declares
 * fields here.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Charting
{
  internal partial class PathWriter
  {

    private abstract class SavedState
    {

      internal abstract void Render(PathWriter writer, System.Text.StringBuilder output,
        String prefix, String suffix);

    }

    private class AlphaStyle:SavedState
    {

      int Color;
      int Background;


      internal AlphaStyle(int color, double alpha)
      {
        Color = color;
        // 0xff000000 marks "no second span". Render skips the extra AppendSpan call when
        // Background still holds it.
        Background = unchecked((int)0xff000000);

        // Alpha above 1 is inverted: alpha 5 gives level 51 and background 0x33ffffff. Otherwise
        // alpha 0.2 gives level 51 and background 0x33000000. Levels of 255 or more leave the
        // marker unchanged.
        if (alpha > 1)
        {
          int level = (int) MathUtil.Round(255 / alpha);
          if (level < 255)
            Background = (level << 24) | 0xffffff;
        }
        else
        {
          int level = (int) MathUtil.Round(alpha * 255);
          if (level < 255)
            Background = (level) << 24;
        }
      }

      internal override void Render(PathWriter writer, StringBuilder output, String prefix, String suffix)
      {
        writer.AppendSpan(output, prefix, Color, suffix, 0);

        if (Background != unchecked((int)0xff000000))
          writer.AppendSpan(output, prefix, Background, suffix,
            0);
      }

    }

    private class IndexedStyle:SavedState
    {

      int Index;
      int Level;


      internal IndexedStyle(int index, int level)
      {
        Index = index;
        Level = level;
      }

      internal override void Render(PathWriter writer, StringBuilder output, String prefix, String suffix)
      {
        writer.AppendSpan(output, prefix, Index, suffix, Level);
      }

    }

    private partial class GradientStyle:SavedState
    {

      String Label;
      byte[] Data;
      double Start;
      double End;
      int Steps;

    }

  }
}
