/*
 * Carries a value and a name as one immutable object whose equality and hash depend on both
 * contents. It is suitable as a composite key. The constructor sets both fields for good. Equals
 * and GetHashCode rely on EqualityComparer<T>.Default for each part, so they always agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Metadata
{
    [System.Diagnostics.DebuggerDisplay("\\{ p = {p}, Name = {Name} }", Type = "<Anonymous Type>")]
    internal sealed class ValueNamePair<TValue, TName>
    {
        /// <summary>
        /// The debugger does not browse these fields, so it shows p and Name instead. Because they
        /// are readonly, a pair's hash stays valid while stored.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TValue valueField;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TName nameField;

        [System.Diagnostics.DebuggerHidden]
        public ValueNamePair(TValue p, TName name)
        {
            this.valueField = p;
            this.nameField = name;
        }

        public TValue p
        {
            get
            {
                return this.valueField;
            }
        }

        public TName Name
        {
            get
            {
                return this.nameField;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public override string ToString()
        {
            // A value of 1 and the name "id" give " p = 1, Name = id }". A null value or name is
            // written as nothing.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            _ = stringBuilder.Append(" p = ");
            _ = stringBuilder.Append(this.valueField);
            _ = stringBuilder.Append(", Name = ");
            _ = stringBuilder.Append(this.nameField);
            _ = stringBuilder.Append(" }");
            return stringBuilder.ToString();
        }

        [System.Diagnostics.DebuggerHidden]
        public override bool Equals(object value)
        {
            // Objects of any other type, including ValueNamePair with different type arguments,
            // cast to null and compare unequal. Matching null components count as equal.
            ValueNamePair<TValue, TName> other = value as ValueNamePair<TValue, TName>;
            return other != null && System.Collections.Generic.EqualityComparer<TValue>.Default.Equals(this.valueField, other.valueField) && System.Collections.Generic.EqualityComparer<TName>.Default.Equals(this.nameField, other.nameField);
        }

        [System.Diagnostics.DebuggerHidden]
        public override int GetHashCode()
        {
            // Adds the value hash and then the name hash, scaling the running total before each
            // addition. Reversing the two contents thus usually yields another hash. Null parts
            // add 0.
            int num = -186781982;
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TValue>.Default.GetHashCode(this.valueField);
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TName>.Default.GetHashCode(this.nameField);
            return num;
        }
    }
}
