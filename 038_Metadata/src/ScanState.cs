/*
 * A mutable cursor record: an owning ValueHeader plus position, limit, count and mark integers,
 * which start at zero and are set freely by callers with no range checks.
 */
namespace Metadata
{
    public sealed class ScanState
    {
        private ValueHeader m_owner;
        private int m_position;
        private int m_limit;
        private int m_count;
        private int m_mark;

        public ScanState(ValueHeader owner)
        {
            // No null check is made, and Owner can replace the owner later.
            m_owner = owner;
        }

        public int Position
        {
            get { return m_position; }

            set { m_position = value; }
        }

        public int Limit
        {
            get { return m_limit; }

            set { m_limit = value; }
        }

        public int Count
        {
            get { return m_count; }

            set { m_count = value; }
        }

        public int Mark
        {
            get { return m_mark; }

            set { m_mark = value; }
        }

        public ValueHeader Owner
        {
            get { return m_owner; }

            set { m_owner = value; }
        }
    }
}
