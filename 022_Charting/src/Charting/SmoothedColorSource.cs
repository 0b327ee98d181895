using System;

namespace Charting
{ // ChartDirector

    /// <summary>
    /// Color source that adds smoothed random jitter to a base color.
    /// </summary>
    internal class SmoothedColorSource : ColorSource
    {
        private const int FilterSize = 100;	// size of filter array

        private ChartDirector.DrawArea drawArea;

        private int baseColor;

        private int scale;	// divisor for the jitter amount
        private int lastX;		// last x pos
        private int lastY;		// last y pos
        private int weightTotal;		// weight total
        private int[] weights = new int[FilterSize]; // position weights

        /// <summary>
        /// amount sets the jitter strength. At 0 the scale is int.MaxValue, so every delta rounds
        /// to 0 and the base color passes through unchanged. 100000 / amount is integer division
        /// done before the multiply: amount 50 gives 2000 * 10 = scale 20000.
        /// </summary>
        internal SmoothedColorSource(ChartDirector.DrawArea area, int color, int amount)
        {
            drawArea = area;
            baseColor = color;
            if (amount == 0)
                scale = int.MaxValue;
            else
                scale = (int)MathUtil.Round(100000 / amount * Math.Sqrt(FilterSize));
            lastX = -2147483647;
            lastY = -2147483647;		// forces a recalculation on the first call
            weightTotal = 0;
        }

        // integer hash used as the random source

        private uint Hash(uint value)
        {
            // unchecked keeps the shifts, adds and multiply wrapping even when the build checks
            // overflow.
            unchecked
            {
                value = ~value + (value << 15);
                value ^= (value >> 12);
                value += (value << 2);
                value ^= (value >> 4);
                value *= 2057;
                value ^= (value >> 16);
            }

            return value;
        }

        // adds a delta to each color channel of the pixel

        private int AdjustColor(int color, int delta)
        {
            // preserve alpha

            return color & unchecked((int)0xff000000) |

                // red

                MathUtil.Clamp(0, (color & 0xff0000) +
                    (delta << 16), 0xff0000) |

                // green
                MathUtil.Clamp(0, (color & 0xff00) +
                    (delta << 8), 0xff00) |

                // blue

                MathUtil.Clamp(0, (color & 0xff) + delta, 0xff);
        }

        /// <summary>
        /// Samples are hashed from (y &lt;&lt; 16) + x, so the jitter depends on position. Short
        /// moves along a row update the 100-wide window of samples instead of rehashing all of it.
        /// </summary>
        internal override int GetColor(int x, int y)
        {
            //
            // The weight table. As we progress, we need to remove pixels from the table (x - FilterSize) and add new pixels
            // to the table. Rather than shifting the array, we use a wrap around index.
            //
            int index = x % FilterSize;

            // hash seed depends on the position
            uint seed = unchecked((uint)((y << 16) + x));

            // A step of 0, or of 50 or more, falls to the final else and forces a full rebuild, so
            // repeating the same pixel also rebuilds.
            if (y == lastY)
            { // same row as last pixel

                // One step left drops column lastX and adds column x - 99. Both map to slot lastX
                // % 100, which is why that slot and seed - 99 are used below.
                int step = x - lastX;	// column diff

                if (step == 1)
                {
                    // moving 1 to the right

                    // remove oldest pixel sample

                    weightTotal -= weights[index];

                    // overwrite oldest sample with newest sample

                    // add newest pixel sample to the total weight (0...65535 scale)

                    weightTotal += weights[index] =
                        (int) (Hash(seed) & 0xffff);
                }

                else if (step == -1)
                {
                    // moving 1 to the left

                    // calculate the index for the previous pixel (where the new value will go)
                    int previousIndex = lastX % FilterSize;

                    // remove youngest pixel sample (the end of the queue)
                    weightTotal -= weights[previousIndex];

                    // overwrite youngest sample (the end of the queue)
                    // add newest pixel sample
                    weightTotal +=
                        weights[previousIndex] =
                        (int) (Hash(seed - (FilterSize - 1)) & 0xffff);
                }

                else if (step > 1 && step < 50)
                {
                    // moving a small amount to the right - replace the pixels we jumped over

                    int stopIndex = lastX % FilterSize;

                    // Walks from x's slot back to just after lastX's slot, one fresh sample per
                    // skipped column, with the seed falling in step with the index.
                    while (index != stopIndex)
                    {
                        weightTotal -= weights[index];
                        weightTotal += weights[index] =
                            (int) (Hash(seed--) & 0xffff);

                        // Wrap the circular index from 0 back to 99.
                        if (--index < 0)
                            index = FilterSize - 1;
                    }
                }

                else if (step < -1 && step > -50)
                {
                    // moving a small amount to the left - replace the pixels we jumped over

                    int stopIndex = lastX % FilterSize;
                    seed -= (uint) FilterSize;

                    do
                    {
                        // The index advances before use, so this refills the slots after x's slot
                        // up to and including lastX's slot.
                        if (++index >= FilterSize)
                            index = 0;
                        weightTotal -= weights[index];
                        weightTotal += weights[index] =
                            (int) (Hash(seed++) & 0xffff);
                    } while (index != stopIndex);
                }

                else
                    lastY = y - 1; // must recalc - moved too far
            }

            // Full rebuild fills all 100 slots moving left from x's slot, with seeds for columns x
            // down to x - 99.
            if (lastY != y)
            {
                // must recalc the whole table - new row
                int startIndex = index;
                lastY = y; // remember last row
                weightTotal = 0;

                do
                {
                    weightTotal += weights[index] =
                       (int) (Hash(seed--) & 0xffff);

                    if (--index < 0)
                        index = FilterSize - 1;
                } while (index != startIndex);
            }

            // remember last x
            lastX = x;

            // Each sample averages about 32768, so 100 of them center near 3276800. With scale
            // 20000, a total 200000 above center lightens each channel by 10. AdjustColor clamps
            // each channel so a large delta saturates instead of carrying into the next channel.
            return AdjustColor(drawArea.getARGBColor(baseColor, x, y),
                (weightTotal - 3276800) / scale); // center on the mean weight and scale
        }
    }
}
