/*
 * A named value of a given kind that can carry a Content payload, which stays null unless passed
 * to the constructor or assigned later.
 */
namespace Metadata
{
    public sealed class BoundValue : ValueBase
    {
        private Content m_payload;

        public BoundValue(string name, ValueKind kind)
               : base(name, kind)
        {
        }

        public BoundValue(string name, ValueKind kind, Content payload)
               : base(name, kind)
        {
            m_payload = payload;
        }

        public Content Payload
        {
            get { return m_payload; }

            set { m_payload = value; }
        }

        public override Placeholder Fallback
        {
            // Unlike the payload, the fallback is the same for every instance.
            get { return Placeholder.Bound; }
        }

    }
}
