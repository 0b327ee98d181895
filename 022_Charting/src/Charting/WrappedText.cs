/*
 * Lays out styled text as a list of runs, one per token from a TextStyle plus optional margin
 * runs, and breaks them into lines for drawing on a DrawArea. The public constructor builds the
 * runs. For wrapped styles it also assigns a bidirectional level to each run and mirrors paired
 * characters in right-to-left runs. LayoutLine must be called before drawing or NextLine. It picks
 * where the current line ends, positions its runs, computes the line metrics and reorders
 * right-to-left runs in place. NextLine returns a new instance that shares the same run list and
 * levels, so each line object owns only its own range from startRun to endRun.
 */
using ChartDirector;
using System;
using System.Collections;
namespace Charting
{
	internal class WrappedText : TTFText
	{
		/// <summary>
		/// ResolveLevels needs one bidi class per run, so the runs are built first.
		/// MirrorCharacters reads the levels, so it must follow ResolveLevels. Leaving levels null
		/// for non-wrapped styles turns off reordering in LayoutLine.
		/// </summary>
		internal WrappedText(DrawArea drawArea, TextStyle style, Alignment direction, bool vertical, bool tightBounds)
		{
			this.drawArea = drawArea;
			this.BuildRuns(style);
			if (style.Wrapped)
			{
				this.ResolveLevels(direction);
				this.MirrorCharacters();
			}
			else
			{
				this.levels = null;
			}
			this.startRun = 0;
			this.vertical = vertical;
			this.tightBounds = tightBounds;
		}

		/// <summary>
		/// Used by NextLine for follow-on lines. The new line shares the run list and levels with
		/// the line that created it, and tight bounds are always off for it.
		/// </summary>
		private WrappedText(DrawArea drawArea, ArrayList runs, int[] levels, int startRun, bool vertical)
		{
			this.drawArea = drawArea;
			this.runs = runs;
			this.levels = levels;
			this.startRun = startRun;
			this.vertical = vertical;
			this.tightBounds = false;
		}

		public override int getWidth()
		{
			return this.width;
		}

		public override int getHeight()
		{
			return this.height;
		}

		public override int getLineDistance()
		{
			return this.lineDistance;
		}

		public override int getAscender()
		{
			return this.ascender;
		}

		public override int getDescender()
		{
			return this.descender;
		}

		/// <summary>
		/// A margin run is inserted before each token when a top or right margin is pending. One
		/// more check after the loop means a margin left pending by the final token still produces
		/// a run.
		/// </summary>
		private void BuildRuns(TextStyle style)
		{
			this.runs = new ArrayList();
			string token;
			while ((token = style.NextToken()) != null)
			{
				this.AddMarginRun(style);
				this.AddTextRun(style, token);
			}
			this.AddMarginRun(style);
		}

		/// <summary>
		/// Zeroing the margins after adding the run consumes them, so the same margin is never
		/// emitted twice. Margin runs have null text, which IsSpace never treats as a space.
		/// </summary>
		private void AddMarginRun(TextStyle style)
		{
			if (style.TopMargin > 0.0 || style.RightMargin > 0.0)
			{
				this.runs.Add(new TextRun(null, style.GetFont(this.drawArea), style.Depth, style.ForeColor, style.BackColor, style.LeftMargin, style.TopMargin, style.RightMargin));
				style.TopMargin = 0.0;
				style.RightMargin = 0.0;
			}
		}

		private void AddTextRun(TextStyle style, string text)
		{
			this.runs.Add(new TextRun(text, style.GetFont(this.drawArea), style.Depth, style.ForeColor, style.BackColor, style.LeftMargin, style.BottomMargin, style.BaselineShift));
		}

		/// <summary>
		/// Turns each run's bidi class into a level through passes that must run in this order,
		/// because each pass reads the types left by the one before. Example in left-to-right text:
		/// L, EN, CS, EN becomes L, EN, EN, EN after the separator pass, then all L after the
		/// number pass, giving levels 0, 0, 0, 0.
		/// </summary>
		private void ResolveLevels(Alignment direction)
		{
			Alignment[] types = new Alignment[this.runs.Count];
			for (int index = 0; index < this.runs.Count; index++)
			{
				types[index] = ((TextRun)this.runs[index]).GetBidiClass();
			}
			// With no explicit direction, the first strong type decides it, and an Arabic letter
			// counts as right-to-left. If no strong type is found, the direction falls back to
			// left-to-right.
			if (direction != Alignment.LeftToRight && direction != Alignment.RightToLeft)
			{
				for (int i = 0; i < types.Length; i++)
				{
					Alignment type = types[i];
					if (type == Alignment.LeftToRight || type == Alignment.RightToLeft || type == Alignment.ArabicLetter)
					{
						direction = ((type == Alignment.LeftToRight) ? type : Alignment.RightToLeft);
						break;
					}
				}
				if (direction != Alignment.RightToLeft)
				{
					direction = Alignment.LeftToRight;
				}
			}
			// A leading mark takes the paragraph direction. Each later mark copies the already
			// updated type on its left, so a chain of marks inherits the first non-mark before it.
			if (types.Length > 0 && types[0] == Alignment.NonSpacingMark)
			{
				types[0] = direction;
			}
			for (int j = 1; j < types.Length; j++)
			{
				if (types[j] == Alignment.NonSpacingMark)
				{
					types[j] = types[j - 1];
				}
			}
			// A European number becomes an Arabic number when the nearest earlier number or strong
			// type is an Arabic letter. An earlier European number or strong direction ends the
			// search with the type unchanged.
			for (int k = 1; k < types.Length; k++)
			{
				if (types[k] == Alignment.EuropeanNumber)
				{
					for (int l = k - 1; l >= 0; l--)
					{
						Alignment type = types[l];
						if (type == Alignment.EuropeanNumber || type == Alignment.RightToLeft || type == Alignment.LeftToRight || type == Alignment.ArabicLetter)
						{
							if (type != Alignment.ArabicLetter)
							{
								break;
							}
							types[k] = Alignment.ArabicNumber;
							break;
						}
					}
				}
			}
			// Arabic letters become plain right-to-left only after the number pass above, which
			// needs to see them.
			for (int m = 0; m < types.Length; m++)
			{
				if (types[m] == Alignment.ArabicLetter)
				{
					types[m] = Alignment.RightToLeft;
				}
			}
			// Only interior runs are checked because each test reads both neighbours, so fewer
			// than three runs skips this pass.
			for (int position = 1; position < types.Length - 1; position++)
			{
				Alignment current = types[position];
				if (current == Alignment.EuropeanSeparator)
				{
					if (types[position - 1] == Alignment.EuropeanNumber && types[position + 1] == Alignment.EuropeanNumber)
					{
						types[position] = Alignment.EuropeanNumber;
					}
				}
				else if (current == Alignment.CommonSeparator)
				{
					current = types[position - 1];
					if ((current == types[position + 1] && current == Alignment.EuropeanNumber) || current == Alignment.ArabicNumber)
					{
						types[position] = current;
					}
				}
			}
			// A whole sequence of terminators becomes numbers when a European number touches it on
			// either side. p then jumps to the end of the sequence, and the loop's increment
			// passes over a run that cannot be a terminator.
			for (int p = 0; p < types.Length; p++)
			{
				if (types[p] == Alignment.EuropeanTerminator)
				{
					int runEnd = p + 1;
					while (runEnd < types.Length && types[runEnd] == Alignment.EuropeanTerminator)
					{
						runEnd++;
					}
					if ((p > 0 && types[p - 1] == Alignment.EuropeanNumber) || (runEnd < types.Length && types[runEnd] == Alignment.EuropeanNumber))
					{
						while (p < runEnd)
						{
							types[p++] = Alignment.EuropeanNumber;
						}
					}
					p = runEnd;
				}
			}
			for (int s = 0; s < types.Length; s++)
			{
				Alignment current = types[s];
				if (current == Alignment.EuropeanSeparator || current == Alignment.EuropeanTerminator || current == Alignment.CommonSeparator)
				{
					types[s] = Alignment.OtherNeutral;
				}
			}
			// A European number becomes left-to-right when its nearest earlier strong type is
			// left-to-right, or when there is none and the direction is left-to-right. It then
			// receives the default level.
			for (int v = 0; v < types.Length; v++)
			{
				if (types[v] == Alignment.EuropeanNumber)
				{
					Alignment strong = direction;
					for (int x = v - 1; x >= 0; x--)
					{
						Alignment type = types[x];
						if (type == Alignment.LeftToRight || type == Alignment.RightToLeft)
						{
							strong = type;
							break;
						}
					}
					if (strong == Alignment.LeftToRight)
					{
						types[v] = Alignment.LeftToRight;
					}
				}
			}
			// A run of neutrals takes its neighbours' type when both sides agree, with numbers
			// counting as right-to-left and the text edges counting as the direction. Otherwise it
			// takes the direction. Example: R, ON, EN in left-to-right text has R before and R
			// (from EN) after, so the neutral becomes R.
			for (int z = 0; z < types.Length; z++)
			{
				if (types[z] == Alignment.OtherNeutral)
				{
					int runEnd = z + 1;
					while (runEnd < types.Length && types[runEnd] == Alignment.OtherNeutral)
					{
						runEnd++;
					}
					Alignment before = ((z > 0) ? types[z - 1] : direction);
					Alignment after = ((runEnd < types.Length) ? types[runEnd] : direction);
					if (before == Alignment.EuropeanNumber || before == Alignment.ArabicNumber)
					{
						before = Alignment.RightToLeft;
					}
					if (after == Alignment.EuropeanNumber || after == Alignment.ArabicNumber)
					{
						after = Alignment.RightToLeft;
					}
					if (before != after)
					{
						before = direction;
					}
					while (z < runEnd)
					{
						types[z++] = before;
					}
				}
			}
			// Right-to-left runs get level 1 and numbers get level 2. Every other run gets 0 in
			// left-to-right text or 2 in right-to-left text.
			this.levels = new int[types.Length];
			int defaultLevel = (direction == Alignment.LeftToRight) ? 0 : 2;
			for (int index = 0; index < this.levels.Length; index++)
			{
				Alignment type = types[index];
				if (type == Alignment.RightToLeft)
				{
					this.levels[index] = 1;
				}
				else if (type == Alignment.ArabicNumber || type == Alignment.EuropeanNumber)
				{
					this.levels[index] = 2;
				}
				else
				{
					this.levels[index] = defaultLevel;
				}
			}
		}

		/// <summary>
		/// Only single-character runs at odd levels change. Entries of the table pair up at
		/// positions 2k and 2k+1, and index XOR 1 picks the other member of the matching pair.
		/// </summary>
		private void MirrorCharacters()
		{
			for (int i = 0; i < this.runs.Count; i++)
			{
				if (this.levels[i] % 2 == 1)
				{
					TextRun run = (TextRun)this.runs[i];
					string text = run.Text;
					if (text != null && text.Length == 1)
					{
						int index = StringTable.GetMessage(29901).IndexOf(text[0]);
						if (index != -1 && StringTable.GetMessage(29901)[index] == text[0])
						{
							run.SetText(StringTable.GetMessage(29901).Substring(index ^ 1, 1));
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns one past the last run of the line that starts at startRun, laying runs out on
		/// trial to measure them; vertical text never breaks. breakIndex holds the first space of
		/// the latest space sequence, and afterSpace holds the run just after the latest space.
		/// </summary>
		private int FindBreak(int indent, int maxWidth, bool truncate)
		{
			if (this.vertical)
			{
				return this.runs.Count;
			}
			double x = 0.0;
			int breakIndex = 0;
			int afterSpace = 0;
			int i = this.startRun;
			while (i < this.runs.Count)
			{
				TextRun run = (TextRun)this.runs[i];
				if (this.IsSpace(run.Text))
				{
					if (afterSpace != i)
					{
						breakIndex = i;
					}
					afterSpace = i + 1;
				}
				run.Layout(indent, x, 0.0);
				x = run.NextX;
				if (x > (double)(maxWidth - indent))
				{
					// Working back from the overflowing run, each run's text is replaced with a
					// fixed string and re-measured at its position. A run that then fits ends the
					// line after it, and one whose new text has no bounds ends the line before it.
					if (truncate)
					{
						for (int j = i; j > this.startRun; j--)
						{
							TextRun lastRun = (TextRun)this.runs[j];
							lastRun.SetText(StringTable.GetMessage(13572));
							if (lastRun.Bounds == null)
							{
								return j;
							}
							lastRun.Layout(indent, lastRun.X, 0.0);
							if (Math.Floor(lastRun.NextX) <= (double)(maxWidth - indent))
							{
								return j + 1;
							}
						}
						return this.startRun + 1;
					}
					// Otherwise the line breaks at the latest space sequence. If the only space
					// opens an unindented line, the break falls after it; with no usable space the
					// break falls at the overflowing run, but the line always keeps at least one
					// run.
					if (breakIndex > this.startRun || indent > 0)
					{
						return breakIndex;
					}
					if (afterSpace > this.startRun)
					{
						return afterSpace;
					}
					return Math.Max(i, this.startRun + 1);
				}
				i++;
			}
			return this.runs.Count;
		}

		private int SkipSpaces(int from)
		{
			int i = from;
			while (i < this.runs.Count)
			{
				if (!this.IsSpace(((TextRun)this.runs[i]).Text))
				{
					return i;
				}
				i++;
			}
			return this.runs.Count;
		}

		/// <summary>
		/// Truncation applies only when lineCount is at most one. The method returns true only in
		/// that case, and only when runs remain past this line.
		/// </summary>
		internal override bool LayoutLine(int indent, int maxWidth, int lineCount)
		{
			this.width = 0;
			this.height = 0;
			this.lineDistance = 0;
			this.ascender = 0;
			this.descender = 0;
			this.endRun = this.FindBreak(indent, maxWidth, lineCount <= 1);
			double x = 0.0;
			double y = 0.0;
			// These extreme starting values are replaced by the first run's extents. They feed
			// only the tight bounds and the vertical width.
			int maxX = -32000;
			int minX = 32000;
			int maxY = -32000;
			int minY = 32000;
			int leading = 0;
			for (int i = this.startRun; i < this.endRun; i++)
			{
				TextRun run = (TextRun)this.runs[i];
				run.Layout(indent, x, y);
				if (!this.vertical)
				{
					x = run.NextX;
				}
				else
				{
					y = run.NextY;
				}
				this.ascender = Math.Max(run.Ascent, this.ascender);
				this.descender = Math.Max(run.Descent, this.descender);
				leading = Math.Max(run.Leading, leading);
				if (run.Bounds != null)
				{
					maxX = Math.Max(maxX, (int)run.X + run.Bounds.Left + run.Bounds.Width);
					minX = Math.Min(minX, (int)run.X + run.Bounds.Left);
					maxY = Math.Max(maxY, (int)run.Y + run.Bounds.Top);
					minY = Math.Min(minY, (int)run.Y + run.Bounds.Top - run.Bounds.Height);
				}
				else
				{
					maxX = Math.Max(maxX, (int)Math.Floor(run.NextX));
					minX = Math.Min(minX, (int)Math.Ceiling(run.NextX));
					maxY = Math.Max(maxY, (int)Math.Floor(run.NextY));
					minY = Math.Min(minY, (int)Math.Ceiling(run.NextY));
				}
			}
			// Tight bounds apply only when nothing but spaces follows this line. The inked extent
			// then sets the width and height, and the descender becomes zero.
			if (this.tightBounds && this.SkipSpaces(this.endRun) >= this.runs.Count)
			{
				this.width = maxX - minX;
				this.height = maxY - minY;
				this.lineDistance = this.height;
				this.ascender = this.height;
				this.descender = 0;
			}
			else
			{
				// Otherwise font ascent and descent set the line box. Horizontal width is the
				// total pen advance, and vertical height is the negated final pen y.
				maxY = this.ascender;
				minY = -this.descender;
				if (!this.vertical)
				{
					this.width = (int)MathUtil.Round(x);
					this.height = this.ascender + this.descender;
					this.lineDistance = this.ascender + leading;
				}
				else
				{
					this.width = maxX - minX;
					this.height = -(int)MathUtil.Round(y);
					this.ascender = this.height - this.descender;
					this.lineDistance = this.ascender + leading;
				}
			}
			// Each maximal span at level k or higher is reversed, from the highest level down to
			// one above the lowest, and the whole line is reversed when the lowest level is odd.
			// Example: levels 0, 1, 1, 0 reverse the middle pair once at k = 1 and leave the ends
			// in place.
			if (this.levels != null && this.endRun > this.startRun)
			{
				int maxLevel = -int.MaxValue;
				int minLevel = int.MaxValue;
				for (int j = this.startRun; j < this.endRun; j++)
				{
					int level = this.levels[j];
					if (level > maxLevel)
					{
						maxLevel = level;
					}
					if (level < minLevel)
					{
						minLevel = level;
					}
				}
				for (int k = maxLevel; k > minLevel; k--)
				{
					int l = this.startRun;
					while (l < this.endRun)
					{
						if (this.levels[l] >= k)
						{
							int runEnd = l + 1;
							while (runEnd < this.endRun && this.levels[runEnd] >= k)
							{
								runEnd++;
							}
							// Setting l to runEnd before the increment skips runEnd, whose level
							// is below k.
							this.runs.Reverse(l, runEnd - l);
							l = runEnd;
						}
						l++;
					}
				}
				if (minLevel % 2 != 0)
				{
					this.runs.Reverse(this.startRun, this.endRun - this.startRun);
				}
				// Reversal moves runs but not their stored positions. Positions are therefore
				// reassigned from zero, using each run's own advance in the new order.
				if (minLevel % 2 != 0 || maxLevel > minLevel)
				{
					if (!this.vertical)
					{
						double position = 0.0;
						for (int m = this.startRun; m < this.endRun; m++)
						{
							TextRun run = (TextRun)this.runs[m];
							double advance = run.NextX - run.X;
							run.X = position;
							position += advance;
						}
					}
					else
					{
						double position = 0.0;
						for (int n = this.startRun; n < this.endRun; n++)
						{
							TextRun run = (TextRun)this.runs[this.startRun + n];
							double advance = run.NextY - run.Y;
							run.Y = position;
							position += advance;
						}
					}
				}
			}
			// maxY is either the ascender or the inked top, so this shift measures each run's y
			// from the top of the line.
			for (int index = this.startRun; index < this.endRun; index++)
			{
				((TextRun)this.runs[index]).Y -= (double)maxY;
			}
			return this.endRun < this.runs.Count && lineCount <= 1;
		}

		/// <summary>
		/// Returns null when only spaces remain, which ends the line sequence. Spaces at the break
		/// are dropped rather than starting the next line.
		/// </summary>
		internal override TTFText NextLine()
		{
			int next = this.SkipSpaces(this.endRun);
			if (next >= this.runs.Count)
			{
				return null;
			}
			return new WrappedText(this.drawArea, this.runs, this.levels, next, this.vertical);
		}

		/// <summary>
		/// Null text and multi-character runs never count as spaces, so only a single space, a tab
		/// or a character in a fixed code-point range qualifies.
		/// </summary>
		private bool IsSpace(string text)
		{
			if (text == null || text.Length != 1)
			{
				return false;
			}
			char c = text[0];
			return c == ' ' || c == '\t' || MathUtil.InRange(8192, (int)c, 8203);
		}

		public override void draw(int x, int y, int color, int alignment)
		{
			this.DrawTo(this.drawArea, x, y, color, alignment);
		}

		/// <summary>
		/// An empty line draws nothing. Alignment offsets move x and y to the line box, and
		/// backgrounds are filled before the text so the text paints over them.
		/// </summary>
		internal override void DrawTo(DrawArea target, int x, int y, int color, int alignment)
		{
			if (this.startRun >= this.endRun)
			{
				return;
			}
			color = target.getARGBColor(color);
			x -= DrawArea.GetHorizontalOffset(this.width, alignment);
			y -= DrawArea.GetVerticalOffset(this.height, alignment);
			for (int i = this.startRun; i < this.endRun; i++)
			{
				TextRun run = (TextRun)this.runs[i];
				if (run.BackgroundColor != -16777216)
				{
					int left = x + (int)MathUtil.Round(run.X);
					int top = this.vertical ? (y - (int)MathUtil.Round(run.Y) + run.Ascent) : y;
					int right = x + (int)MathUtil.Round(run.NextX) - 1;
					int bottom = y - (int)MathUtil.Round(run.Y) + this.descender - 1;
					target.rect(left, top, right, bottom, run.BackgroundColor, run.BackgroundColor);
				}
			}
			target.DrawTextRuns(this.runs, this.startRun, this.endRun, x, y, color);
			// Underlines of adjacent runs with the same colour, y and thickness merge into one
			// line. A pending segment is drawn when the next run differs and once more after the
			// loop, and this colour marks that no segment is pending.
			int lineColor = -16777216;
			int lineStart = 0;
			int lineEnd = 0;
			int lineY = 0;
			int lineWidth = 0;
			for (int j = this.startRun; j < this.endRun; j++)
			{
				TextRun run = (TextRun)this.runs[j];
				// A run colour of -1 means the run uses the line's colour.
				int runColor = (run.Color == -1) ? color : run.Color;
				if (run.Underline > 0)
				{
					int left = x + (int)MathUtil.Round(run.X);
					int right = x + (int)MathUtil.Round(run.NextX) - 1;
					int underlineY = y + this.height - this.descender + 1 + run.Underline / 2;
					if (runColor == lineColor && left == lineEnd + 1 && underlineY == lineY && run.Underline == lineWidth)
					{
						lineEnd = right;
					}
					else
					{
						if (lineColor != -16777216)
						{
							target.line((double)lineStart, (double)lineY, (double)lineEnd, (double)lineY, lineColor, lineWidth);
						}
						lineStart = left;
						lineEnd = right;
						lineY = underlineY;
						lineColor = runColor;
						lineWidth = run.Underline;
					}
				}
			}
			if (lineColor != -16777216)
			{
				target.line((double)lineStart, (double)lineY, (double)lineEnd, (double)lineY, lineColor, lineWidth);
			}
		}

		/// <summary>
		/// Concatenates the text of this line's runs between two copies of the same fixed string;
		/// margin runs contribute nothing because their text is null.
		/// </summary>
		public override string GetDescription()
		{
			string text = StringTable.GetMessage(23189);
			for (int i = this.startRun; i < this.endRun; i++)
			{
				text += ((TextRun)this.runs[i]).Text;
			}
			return text + StringTable.GetMessage(23189);
		}

		private DrawArea drawArea;

		private ArrayList runs;

		/// <summary>
		/// Holds one level per run, built before any reordering; it is null when the style is not
		/// wrapped.
		/// </summary>
		private int[] levels;

		private int startRun;

		/// <summary>
		/// endRun is exclusive, while startRun is inclusive; LayoutLine sets endRun.
		/// </summary>
		private int endRun;

		private int width;

		private int height;

		private int ascender;

		private int descender;

		private int lineDistance;

		private bool vertical;

		/// <summary>
		/// Only a line built by the public constructor can use tight bounds.
		/// </summary>
		private bool tightBounds;
	}
}
