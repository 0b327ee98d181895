/*
 * Holds one mutable pairing of a timestamp with a position; both start at zero and the properties
 * read and write them directly, with no checks.
 */
namespace Analysis
{
    internal sealed class PositionSample
    {
        #region Variables
        private ulong timestamp;
        /// <summary>
        /// Signed, unlike the unsigned timestamp, so a position may be negative.
        /// </summary>
        private long position;
        #endregion

        #region Construction
        public PositionSample()
        {
        }
        #endregion

        #region Properties
        public ulong Timestamp
        {
            get
            {
                return this.timestamp;
            }
            set
            {
                this.timestamp = value;
            }
        }
        #endregion

        #region Properties
        public long Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }
        #endregion

    }
}
