/*
 * Stores an identifier and a value together as a read-only pair that compares by content rather
 * than by reference. This lets such pairs be deduplicated or looked up by both parts. Both fields
 * are fixed in the constructor. Equals and GetHashCode use the default equality comparer of each
 * type, so equal pairs produce equal hashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Metadata
{
    [System.Diagnostics.DebuggerDisplay("\\{ ident = {ident}, v = {v} }", Type = "<Anonymous Type>")]
    internal sealed class IdentValuePair<TIdent, TValue>
    {
        /// <summary>
        /// Suppressed from debugger browsing, so the ident and v properties are what the inspector
        /// shows. Readonly storage keeps the pair's hash constant after insertion into a set or
        /// dictionary.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TIdent identField;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TValue valueField;

        [System.Diagnostics.DebuggerHidden]
        public IdentValuePair(TIdent ident, TValue v)
        {
            this.identField = ident;
            this.valueField = v;
        }

        public TIdent ident
        {
            get
            {
                return this.identField;
            }
        }

        public TValue v
        {
            get
            {
                return this.valueField;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public override string ToString()
        {
            // For ident "count" and v 10 the output is " ident = count, v = 10 }". Null parts
            // become empty text.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            _ = stringBuilder.Append(" ident = ");
            _ = stringBuilder.Append(this.identField);
            _ = stringBuilder.Append(", v = ");
            _ = stringBuilder.Append(this.valueField);
            _ = stringBuilder.Append(" }");
            return stringBuilder.ToString();
        }

        [System.Diagnostics.DebuggerHidden]
        public override bool Equals(object value)
        {
            // Only an IdentValuePair of the same type arguments can pass the cast. Two pairs whose
            // fields are both null are equal.
            IdentValuePair<TIdent, TValue> other = value as IdentValuePair<TIdent, TValue>;
            return other != null && System.Collections.Generic.EqualityComparer<TIdent>.Default.Equals(this.identField, other.identField) && System.Collections.Generic.EqualityComparer<TValue>.Default.Equals(this.valueField, other.valueField);
        }

        [System.Diagnostics.DebuggerHidden]
        public override int GetHashCode()
        {
            // The ident hash is mixed in before the v hash, and the running total is multiplied
            // each time. Because of this, a pair and its swapped counterpart usually hash
            // differently. Null fields count as 0.
            int num = -301099359;
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TIdent>.Default.GetHashCode(this.identField);
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TValue>.Default.GetHashCode(this.valueField);
            return num;
        }
    }
}
