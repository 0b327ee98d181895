/*
 * Produces a repeatable stream of 32-bit pseudo-random words from an integer seed and scales them
 * into a double range. The constructor copies the seed into every output slot, then Seed scrambles
 * eight running words, folds in the output buffer and then the new state to fill all 16 state
 * words, and calls Refill. Each Refill rewrites all 16 state and output words; Next hands the
 * outputs out from the last slot down and refills when they run out.
 */
namespace Charting
{ // ChartDirector

    /// <summary>
    /// Seeded pseudo-random number generator.
    /// </summary>
    internal class SeededRandom
    {
        private const int Lanes = 4;
        private const int StateSize = 16;
        private const int IndexMask = 60;

        /// <summary>
        /// Counts outputs not yet handed out; Next decrements it and reads output[remaining], so
        /// slots are used from 15 down to 0.
        /// </summary>
        private uint remaining; // values left in the output buffer
        private uint[] output;
        private uint[] state;
        /// <summary>
        /// mix, carry and counter start at zero and persist across Refill calls, so each refill
        /// continues from the previous one.
        /// </summary>
        private uint mix;
        private uint carry;
        private uint counter;

        internal SeededRandom(int seed)
        {
            state = new uint[StateSize];
            output = new uint[StateSize];
            // A negative seed wraps on the cast, e.g. -1 becomes 4294967295; the copies reach the
            // state because the constructor passes true to Seed.
            for (int i = 0; i < output.Length; ++i)
                output[i] = (uint)seed;
            Seed(true);
        }

        /// <summary>
        /// Compute next random values.
        /// </summary>
        private void Refill()
        {
            // counter grows by one per refill and is added into carry, so the first refill runs
            // with counter = 1 and carry = 1.
            carry += counter += 1u;

            for (int i = 0; i < StateSize; ++i)
            {
                // get the current value
                uint current = state[i];

                // The shift applied to mix cycles every four slots (left 13, right 6, left 2,
                // right 16); mix then takes in the slot eight positions away, e.g. i = 3 reads
                // state[11] and i = 10 reads state[2].
                switch (i & 3)
                {
                    case 0: mix ^= (mix << 13); break;
                    case 1: mix ^= (mix >> 6); break;
                    case 2: mix ^= (mix << 2); break;
                    case 3: mix ^= (mix >> 16); break;
                }

                // mix it
                mix += state[(i + 8) & 15];

                // make new state value
                uint next;
                // Bits 2-5 of the old value pick the slot to add, e.g. current = 44 gives (44 &
                // 60) >> 2 = 11; the output line uses bits 6-9 of the new value the same way.
                // Earlier slots are already overwritten in this pass, so lookups can see new
                // values, and each output becomes the carry for the next slot.
                state[i] = next = state[(int)((current & 60) >> 2)] + mix + carry;

                // make out value
                output[i] = carry = state[(int)((next >> 4 & 60) >> 2)] + current;
            }
        }

        /// <summary>
        /// Seed the generator.
        /// </summary>
        /// <param name="mixBuffers">If true then the current buffers are mixed in.</param>
        private void Seed(bool mixBuffers)
        {
            // All eight mix words start from this one constant; four scramble rounds with no input
            // spread it before any buffer is added.
            const uint golden = 2654435769u; // hex=9e3779b9

            // seed it
            uint mix0 = golden;
            uint mix1 = golden;
            uint mix2 = golden;
            uint mix3 = golden;
            uint mix4 = golden;
            uint mix5 = golden;
            uint mix6 = golden;
            uint mix7 = golden;

            for (int i = 0; i < 4; ++i)
            {
                // scramble it
                mix0 ^= mix1 << 11;
                mix3 += mix0;

                mix1 += mix2;
                mix1 ^= mix2 >> 2;
                mix4 += mix1;

                mix2 += mix3;
                mix2 ^= mix3 << 8;
                mix5 += mix2;

                mix3 += mix4;
                mix3 ^= mix4 >> 16;
                mix6 += mix3;

                mix4 += mix5;
                mix4 ^= mix5 << 10;
                mix7 += mix4;

                mix5 += mix6;
                mix5 ^= mix6 >> 4;
                mix0 += mix5;

                mix6 += mix7;
                mix6 ^= mix7 << 8;
                mix1 += mix6;

                mix7 += mix0;
                mix7 ^= mix0 >> 9;
                mix2 += mix7;

                mix0 += mix1;
            }

            // fill out initial values by scrambling the seed
            for (int i = 0; i < StateSize; i += 8)
            {
                // mix with the last output values
                if (mixBuffers)
                {
                    // Runs for i = 0 and i = 8; the mix words carry over from the first half, so
                    // state[8..15] depends on all 16 seed words.
                    mix0 += output[i];
                    mix1 += output[i + 1];
                    mix2 += output[i + 2];
                    mix3 += output[i + 3];
                    mix4 += output[i + 4];
                    mix5 += output[i + 5];
                    mix6 += output[i + 6];
                    mix7 += output[i + 7];
                }

                // scramble it
                mix0 ^= mix1 << 11;
                mix3 += mix0;

                mix1 += mix2;
                mix1 ^= mix2 >> 2;
                mix4 += mix1;

                mix2 += mix3;
                mix2 ^= mix3 << 8;
                mix5 += mix2;

                mix3 += mix4;
                mix3 ^= mix4 >> 16;
                mix6 += mix3;

                mix4 += mix5;
                mix4 ^= mix5 << 10;
                mix7 += mix4;

                mix5 += mix6;
                mix5 ^= mix6 >> 4;
                mix0 += mix5;

                mix6 += mix7;
                mix6 ^= mix7 << 8;
                mix1 += mix6;

                mix7 += mix0;
                mix7 ^= mix0 >> 9;
                mix2 += mix7;

                mix0 += mix1;

                // store the mix
                state[i] = mix0;
                state[i + 1] = mix1;
                state[i + 2] = mix2;
                state[i + 3] = mix3;
                state[i + 4] = mix4;
                state[i + 5] = mix5;
                state[i + 6] = mix6;
                state[i + 7] = mix7;
            }

            // remix the state values, which should now have some random values in them
            if (mixBuffers)
            {
                // This second pass adds the state just written, so the first half, which saw only
                // output[0..7], now depends on every seed word too.
                for (int i = 0; i < StateSize; i += 8)
                {
                    mix0 += state[i];
                    mix1 += state[i + 1];
                    mix2 += state[i + 2];
                    mix3 += state[i + 3];
                    mix4 += state[i + 4];
                    mix5 += state[i + 5];
                    mix6 += state[i + 6];
                    mix7 += state[i + 7];

                    // scramble it
                    mix0 ^= mix1 << 11;
                    mix3 += mix0;

                    mix1 += mix2;
                    mix1 ^= mix2 >> 2;
                    mix4 += mix1;

                    mix2 += mix3;
                    mix2 ^= mix3 << 8;
                    mix5 += mix2;

                    mix3 += mix4;
                    mix3 ^= mix4 >> 16;
                    mix6 += mix3;

                    mix4 += mix5;
                    mix4 ^= mix5 << 10;
                    mix7 += mix4;

                    mix5 += mix6;
                    mix5 ^= mix6 >> 4;
                    mix0 += mix5;

                    mix6 += mix7;
                    mix6 ^= mix7 << 8;
                    mix1 += mix6;

                    mix7 += mix0;
                    mix7 ^= mix0 >> 9;
                    mix2 += mix7;

                    mix0 += mix1;

                    // store the mix
                    state[i] = mix0;
                    state[i + 1] = mix1;
                    state[i + 2] = mix2;
                    state[i + 3] = mix3;
                    state[i + 4] = mix4;
                    state[i + 5] = mix5;
                    state[i + 6] = mix6;
                    state[i + 7] = mix7;
                }
            }

            // generate our first random values
            Refill();

            // the whole output buffer is available
            remaining = StateSize;
        }

        /// <returns>A random number.</returns>
        private uint Next()
        {
            // When remaining was 0 the post-decrement wraps it, and it is then reset to 15. After
            // Seed it is 16, so the 1st call returns output[15], the 16th output[0], and the 17th
            // refills and returns the new output[15].
            if (remaining-- == 0)
            {
                Refill();
                remaining = StateSize - 1;
            }

            return output[remaining];
        }

        /// <returns>A random number between 0 and range (inclusive).</returns>
        internal double NextScaled(double range)
        {
            double value = (double) (Next() & 0xffffffff);
            // The mask keeps all 32 bits, so value runs 0 to 4294967295; dividing by that maximum
            // maps the largest word exactly to range, e.g. 2147483648 gives just over 0.5 * range.
            return value / 4294967295.0 * range;
        }
    }
}
