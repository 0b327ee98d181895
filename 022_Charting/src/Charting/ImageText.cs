/*
 * Turns an inline image specification into a block that text layout can measure and draw like a
 * glyph run. The constructor picks one of three sources: a chart object looked up by number ("@@"
 * then a number), a shape keyword after "@" with an optional numeric parameter, built into a
 * bitmap by ShapeRenderer, or an image file loaded at a path and cached on the owning DrawArea by
 * path and size. Every metric and drawing method uses layer when it is set and falls back to image
 * otherwise.
 */
using ChartDirector;
using System;
namespace Charting
{
	internal class ImageText : TTFText
	{
		/// <summary>
		/// DrawArea that draw() paints onto, and the area that holds the image cache.
		/// </summary>
		private DrawArea owner;
		private DrawArea image;
		private ChartLayer layer;
		internal ImageText(DrawArea drawArea, string source, int width, int height, int fillColor, int edgeColor)
		{
			this.owner = drawArea;
			this.image = null;
			this.layer = null;
			if (!MathUtil.IsNullOrEmpty(source))
			{
				bool handled = false;
				if (source.Length > 2 && source[0] == '@')
				{
					if (source[1] == '@')
					{
						// For example, "@@3" looks up chart object 3; image stays null, so this
						// text defers to the layer.
						this.layer = drawArea.GetChartObject((int)MathUtil.ParseDouble(source.Substring(2)));
						handled = true;
					}
					else
					{
						// The keyword is trimmed and lowercased before matching. For example,
						// "@Name(6)" and "@name 6" both give text "name" with param 6.
						string text = source.Substring(1).Trim().ToLower();
						// Marks "no parameter given", so the branches below can choose their own
						// defaults.
						double param = 1.7E+308;
						int pos = text.IndexOf('(', 1);
						if (pos == -1)
						{
							pos = text.IndexOf(' ', 1);
						}
						if (pos != -1)
						{
							// A trailing ')' is dropped from the parameter text, so both "(6)" and
							// " 6" parse to 6.
							param = ((text[text.Length - 1] == ')') ? MathUtil.ParseDouble(text.Substring(pos + 1, text.Length - pos - 2)) : MathUtil.ParseDouble(text.Substring(pos + 1)));
							text = text.Substring(0, pos);
						}
						// Stays 0 when no keyword matches; the source is then treated as a file
						// path below.
						int shape = 0;
						if (text.Equals(StringTable.GetMessage(29631)))
						{
							shape = 1;
						}
						else
						{
							if (text.Equals(StringTable.GetMessage(29644)))
							{
								shape = 2;
							}
							else
							{
								if (text.Equals(StringTable.GetMessage(29659)))
								{
									shape = 3;
								}
								else
								{
									if (text.Equals(StringTable.GetMessage(29676)))
									{
										shape = 4;
									}
									else
									{
										if (text.Equals(StringTable.GetMessage(29703)))
										{
											shape = 5;
										}
										else
										{
											if (text.Equals(StringTable.GetMessage(29728)))
											{
												shape = 6;
											}
											else
											{
												if (text.Equals(StringTable.GetMessage(29761)))
												{
													shape = 7;
												}
												else
												{
													if (text.Equals(StringTable.GetMessage(29774)))
													{
														shape = 15;
													}
													else
													{
														if (text.Equals(StringTable.GetMessage(29797)))
														{
															shape = 16;
														}
														else
														{
															if (text.Equals(StringTable.GetMessage(29822)))
															{
																shape = 17;
															}
															else
															{
																if (text.Equals(StringTable.GetMessage(29845)))
																{
																	// Without a parameter the count defaults to 5.
																	shape = Chart.StarShape((param == 1.7E+308) ? 5 : ((int)param));
																}
																else
																{
																	if (text.Equals(StringTable.GetMessage(27404)))
																	{
																		shape = Chart.PolygonShape((param == 1.7E+308) ? 5 : ((int)param));
																	}
																	else
																	{
																		if (text.Equals(StringTable.GetMessage(29854)))
																		{
																			shape = Chart.PolygonShape((param == 1.7E+308) ? 5 : ((int)param));
																		}
																		else
																		{
																			if (text.Equals(StringTable.GetMessage(29871)))
																			{
																				shape = ((param == 1.7E+308) ? Chart.CrossShape() : Chart.CrossShape(param));
																			}
																			else
																			{
																				if (text.Equals(StringTable.GetMessage(29882)))
																				{
																					shape = ((param == 1.7E+308) ? Chart.Cross2Shape() : Chart.Cross2Shape(param));
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
						if (shape != 0)
						{
							handled = true;
							// A missing dimension borrows the other one, so width -1 with height
							// 12 gives a 12x12 shape; when both are missing the shape is 7x7.
							int shapeWidth = (width == -1) ? height : width;
							int shapeHeight = (height == -1) ? width : height;
							if (shapeWidth == -1 && shapeHeight == -1)
							{
								shapeHeight = (shapeWidth = 7);
							}
							// A zero or negative size renders nothing, but handled stays true, so
							// the string is not retried as a file path.
							if (shapeWidth > 0)
							{
								ShapeRenderer renderer = new ShapeRenderer();
								// An edge color of -1 makes the edge the same as the fill.
								renderer.ConfigureLayout(shape, shapeWidth, shapeHeight, fillColor, (edgeColor == -1) ? fillColor : edgeColor, 1);
								renderer.Initialize(drawArea);
								renderer.ApplyColors(drawArea, fillColor, edgeColor);
								this.image = renderer.GetTarget();
							}
						}
					}
				}
				if (!handled)
				{
					string cacheKey = null;
					// A leading '*' loads the path without caching it, because cacheKey stays
					// null.
					if (source[0] == '*')
					{
						source = source.Substring(1);
					}
					else
					{
						// A leading backslash before '@' is removed, so a path that starts with
						// '@' can still be loaded as a file.
						if (source.Length > 1 && source[0] == '\\')
						{
							if (source[1] == '@')
							{
								source = source.Substring(1);
							}
						}
						// The key joins path, width and height, so the same file requested at two
						// sizes is cached as two separate entries.
						cacheKey = string.Concat(new object[]
						{
							source,
							StringTable.GetMessage(29895),
							width,
							StringTable.GetMessage(20015),
							height
						});
						this.image = drawArea.FindLayer(cacheKey);
					}
					if (this.image == null)
					{
						this.image = drawArea.CreateSubArea(1, 1);
						this.image.load(source);
						// Resizes only when a requested dimension differs from the loaded one. A
						// missing dimension keeps the aspect ratio: a 200x100 image with height 50
						// gets width round(200*50/100)=100.
						if ((width != -1 && width != this.image.getWidth()) || (height != -1 && height != this.image.getHeight()))
						{
							if (width == -1)
							{
								width = (int)MathUtil.Round((double)this.image.getWidth() * (double)height / (double)this.image.getHeight());
							}
							if (height == -1)
							{
								height = (int)MathUtil.Round((double)this.image.getHeight() * (double)width / (double)this.image.getWidth());
							}
							this.image.resize(width, height);
						}
						if (cacheKey != null)
						{
							drawArea.AddLayer(cacheKey, this.image);
						}
					}
				}
			}
			// Ensures an image of at least 1x1 exists whenever nothing else was produced, so the
			// metric methods always have an object to read.
			if (this.image == null && this.layer == null)
			{
				this.image = drawArea.CreateSubArea(Math.Max(1, width), Math.Max(1, height));
			}
		}
		public override int getWidth()
		{
			if (this.layer != null)
			{
				return this.layer.Width();
			}
			return this.image.getWidth();
		}
		public override int getHeight()
		{
			if (this.layer != null)
			{
				return this.layer.Height();
			}
			return this.image.getHeight();
		}
		public override int getLineDistance()
		{
			return this.getHeight();
		}
		/// <summary>
		/// The block rises its full height above the baseline and has no descender, so it sits on
		/// the baseline.
		/// </summary>
		public override int getAscender()
		{
			return this.getHeight();
		}
		public override int getDescender()
		{
			return 0;
		}
		public override void draw(int x, int y, int color, int alignment)
		{
			this.DrawAt(this.owner, x, y, color, alignment);
		}
		internal override void DrawAt(DrawArea target, int x, int y, int color, int alignment)
		{
			if (this.layer == null)
			{
				target.merge(this.image, x, y, alignment, 0);
				return;
			}
			// Chart layers draw from a top-left point, so the alignment offset is subtracted here;
			// bitmaps pass the alignment straight to merge instead.
			this.layer.Draw(target, x - DrawArea.GetAlignOffsetX(this.getWidth(), alignment), y - DrawArea.GetAlignOffsetY(this.getHeight(), alignment));
		}
		internal override bool IsInside(int x, int y, int alignment)
		{
			return false;
		}
		internal override TTFText GetFallback()
		{
			return null;
		}
		public override string ToString()
		{
			return StringTable.GetMessage(29601) + this.getWidth() + StringTable.GetMessage(29622) + this.getHeight() + StringTable.GetMessage(20370);
		}
	}
}
