/*
 * Binds a head value to an argument value immutably and gives the pair value equality for hashed
 * lookups and comparisons. The head is read through the Head() method and the argument through the
 * arg property. Equals and GetHashCode use the same fields and the same default comparers, so they
 * stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Metadata
{
    [System.Diagnostics.DebuggerDisplay("\\{ <>h__TransparentIdentifier2 = {<>h__TransparentIdentifier2}, arg = {arg} }", Type = "<Anonymous Type>")]
    internal sealed class HeadArgPair<THead, TArg>
    {
        /// <summary>
        /// Neither field shows in debugger browsing. Both are set only in the constructor, so a
        /// pair's hash cannot change while it is stored.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly THead headField;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TArg argField;

        [System.Diagnostics.DebuggerHidden]
        public HeadArgPair(THead head, TArg arg)
        {
            this.headField = head;
            this.argField = arg;
        }

        /// <summary>
        /// Head is exposed as a method, not a property, so callers must invoke it as Head().
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public THead Head()
        {
            return this.headField;
        }

        public TArg arg
        {
            get
            {
                return this.argField;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public override string ToString()
        {
            // The head value is labelled with the same text the DebuggerDisplay uses. A head of 5
            // and an arg of "a" give " <>h__TransparentIdentifier2 = 5, arg = a }".
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            _ = stringBuilder.Append(" <>h__TransparentIdentifier2 = ");
            _ = stringBuilder.Append(this.headField);
            _ = stringBuilder.Append(", arg = ");
            _ = stringBuilder.Append(this.argField);
            _ = stringBuilder.Append(" }");
            return stringBuilder.ToString();
        }

        [System.Diagnostics.DebuggerHidden]
        public override bool Equals(object value)
        {
            // Fails for null and for any object that is not a HeadArgPair with identical type
            // arguments. Null components compare equal to each other.
            HeadArgPair<THead, TArg> other = value as HeadArgPair<THead, TArg>;
            return other != null && System.Collections.Generic.EqualityComparer<THead>.Default.Equals(this.headField, other.headField) && System.Collections.Generic.EqualityComparer<TArg>.Default.Equals(this.argField, other.argField);
        }

        [System.Diagnostics.DebuggerHidden]
        public override int GetHashCode()
        {
            // Folds the head hash and then the arg hash into the seed with multiply-then-add, so
            // exchanging the two values normally alters the result. Null components contribute 0.
            int num = 860586781;
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<THead>.Default.GetHashCode(this.headField);
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TArg>.Default.GetHashCode(this.argField);
            return num;
        }
    }
}
