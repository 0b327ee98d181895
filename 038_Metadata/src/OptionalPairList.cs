/*
 * Wraps an item as a fixed-size array of OptionalPair ranges and appends their text to the base
 * label and description. A null range list stands for a single unset pair, so ItemCount, Elements
 * and IsEmpty all treat it as one default element.
 */
using System;
using System.Text;

namespace Metadata
{
    public sealed class OptionalPairList : ItemWrapper
    {
        private ChildList<OptionalPair> m_ranges;

        public OptionalPairList(NamedValue2 item)
               : base(item)
        {
            CompatibilityChecks.CheckArgument(item);
            ElementKind = ElementType.Array;
        }

        public OptionalPairList(NamedValue2 item, int size)
               : this(item)
        {
            CompatibilityChecks.CheckArgument(item);

            // A size of one keeps the list null and relies on that implicit single element; the
            // chained constructor has already set ElementKind.
            if (size == 1)
                return;

            // For other sizes the list is filled with unset pairs, so size 3 gives three default
            // elements and size 0 gives an empty list.
            m_ranges = new ChildList<OptionalPair>(size);

            for (int i = 0; i < size ; i++)
            {
                m_ranges.Add(default(OptionalPair));
            }
            ElementKind = ElementType.Array;
        }

        public ChildList<OptionalPair> Elements
        {
            get
            {
                // Turns the implicit single element into a real one so callers can edit it.
                if (m_ranges == null)
                {
                    m_ranges = new ChildList<OptionalPair>();
                    m_ranges.Add(default(OptionalPair));
                }
                return m_ranges;
            }
        }

        public int ItemCount
        {
            get
            {
                int count = 0;
                if (m_ranges != null)
                {
                    count = m_ranges.Count;
                }
                else
                {
                    count = 1;
                }
                return count;
            }

        }

        public bool IsEmpty
        {
            get
            {
                bool defaultRange = true;
                if (m_ranges != null)
                {
                    // More than one range counts as non-empty even when every range is unset; zero
                    // ranges count as empty.
                    if (m_ranges.Count > 1)
                    {
                        defaultRange = false;
                    }
                    else if (m_ranges.Count == 1)
                    {
                        defaultRange = !m_ranges[0].IsSet;
                    }

                }
                return defaultRange;
            }

        }

        public override bool IsReadOnly
        {
            get
            {
                // The list is never read-only, and trying to change that throws.
                return false;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override string Label
        {
            get
            {
                string retVal = base.Label + ReferenceDescriptionBody;
                return retVal;
            }
        }
         public override string Description
        {
            get
            {
                string retVal = base.Description + ReferenceDescriptionBody;
                return retVal;
            }
        }

         private string ReferenceDescriptionBody
         {
             get
             {
                 
                 // When not empty, the list holds at least two ranges or one set range, so
                 // m_ranges is non-null below.
                 if (IsEmpty)
                 {
                     return Messages.GetCode(204295);
                 }
                 else
                 {
                     StringBuilder outStringBuilder = new StringBuilder();
                     outStringBuilder.Append(" [");
                     for (int i = 0; i < m_ranges.Count; i++)
                     {
                         if (i > 0)
                         {
                             outStringBuilder.Append(" or ");
                         }
                         // For ranges (1,2) and (3, unset), the text is the two pair strings
                         // joined by " or " inside brackets, after a leading space.
                         outStringBuilder.Append(m_ranges[i].ToString());
                     }
                     outStringBuilder.Append("]");
                     return outStringBuilder.ToString();
                 }
             }
         }

        public override bool IsFixedSize
        {
            get { return true; }
        }
    }
}
