/*
 * Pairs an expression value with an index value in a read-only object that has structural
 * equality. It suits lookups keyed on both parts together. Construction sets both fields once.
 * Equals and GetHashCode agree because both use the default equality comparer of each component
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Metadata
{
    [System.Diagnostics.DebuggerDisplay("\\{ expr = {expr}, i = {i} }", Type = "<Anonymous Type>")]
    internal sealed class ExprIndexPair<TExpr, TIndex>
    {
        /// <summary>
        /// Kept out of debugger browsing so the inspector lists the expr and i properties instead.
        /// Being readonly, the fields cannot drift after the pair is hashed into a collection.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TExpr exprField;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TIndex indexField;

        [System.Diagnostics.DebuggerHidden]
        public ExprIndexPair(TExpr expr, TIndex i)
        {
            this.exprField = expr;
            this.indexField = i;
        }

        public TExpr expr
        {
            get
            {
                return this.exprField;
            }
        }

        public TIndex i
        {
            get
            {
                return this.indexField;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public override string ToString()
        {
            // With expr "x" and index 2 the result is " expr = x, i = 2 }". A null expr or index
            // is appended as empty text.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            _ = stringBuilder.Append(" expr = ");
            _ = stringBuilder.Append(this.exprField);
            _ = stringBuilder.Append(", i = ");
            _ = stringBuilder.Append(this.indexField);
            _ = stringBuilder.Append(" }");
            return stringBuilder.ToString();
        }

        [System.Diagnostics.DebuggerHidden]
        public override bool Equals(object value)
        {
            // The as-cast returns null for any object of another closed type, including an
            // ExprIndexPair with different type arguments. In that case the result is false.
            ExprIndexPair<TExpr, TIndex> other = value as ExprIndexPair<TExpr, TIndex>;
            return other != null && System.Collections.Generic.EqualityComparer<TExpr>.Default.Equals(this.exprField, other.exprField) && System.Collections.Generic.EqualityComparer<TIndex>.Default.Equals(this.indexField, other.indexField);
        }

        [System.Diagnostics.DebuggerHidden]
        public override int GetHashCode()
        {
            // Combines the seed with the expr hash and then the index hash. Each step scales the
            // running total first, so the result depends on which field holds which value. Null
            // fields hash as 0.
            int num = 963569820;
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TExpr>.Default.GetHashCode(this.exprField);
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TIndex>.Default.GetHashCode(this.indexField);
            return num;
        }
    }
}
