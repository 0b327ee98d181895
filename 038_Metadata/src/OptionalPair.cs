/*
 * A value type holding two nullable integers, printed as the two values joined by a message
 * separator.
 */
namespace Metadata
{
    /// <summary>
    /// A pair of optional values; set when either value is present.
    /// </summary>
    public struct OptionalPair
    {
        private int? m_first;
        private int? m_second;

        public OptionalPair(int? first, int? second)
        {
            m_first = first;
            m_second = second;
        }

        public int? First
        {
            get { return m_first; }

            set { m_first = value; }
        }

        public int? Second
        {
            get { return m_second; }

            set { m_second = value; }
        }

        public bool IsSet
        {
            get { return m_first.HasValue || m_second.HasValue; }
        }

        public override string ToString()
        {
            if (!IsSet)
            {
                // A pair with neither value prints as nothing rather than as a lone separator.
                return string.Empty;
            }
            // string.Concat prints a missing value as empty, so First 3 with no Second gives "3"
            // followed by the separator.
            return string.Concat(m_first, Messages.GetCode(14577), m_second);
        }
    }
}
