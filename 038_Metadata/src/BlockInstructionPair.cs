/*
 * Holds two values, a block and an instruction, as one immutable unit that compares by value, so
 * it can be used as a key in dictionaries, sets or groupings. The constructor fixes both fields.
 * Equals and GetHashCode read the same two fields through EqualityComparer<T>.Default, so equal
 * pairs always hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Metadata
{
    [System.Diagnostics.DebuggerDisplay("\\{ block = {block}, instruction = {instruction} }", Type = "<Anonymous Type>")]
    internal sealed class BlockInstructionPair<TBlock, TInstruction>
    {
        /// <summary>
        /// Hidden from debugger variable views, so only the two properties appear there. The
        /// readonly fields keep the hash stable while a pair sits in a hashed collection.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TBlock blockField;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly TInstruction instructionField;

        [System.Diagnostics.DebuggerHidden]
        public BlockInstructionPair(TBlock block, TInstruction instruction)
        {
            this.blockField = block;
            this.instructionField = instruction;
        }

        public TBlock block
        {
            get
            {
                return this.blockField;
            }
        }

        public TInstruction instruction
        {
            get
            {
                return this.instructionField;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public override string ToString()
        {
            // For block 3 and instruction "nop" this builds " block = 3, instruction = nop }". A
            // null component appends nothing.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            _ = stringBuilder.Append(" block = ");
            _ = stringBuilder.Append(this.blockField);
            _ = stringBuilder.Append(", instruction = ");
            _ = stringBuilder.Append(this.instructionField);
            _ = stringBuilder.Append(" }");
            return stringBuilder.ToString();
        }

        [System.Diagnostics.DebuggerHidden]
        public override bool Equals(object value)
        {
            BlockInstructionPair<TBlock, TInstruction> other = value as BlockInstructionPair<TBlock, TInstruction>;
            // A pair with other type arguments fails the as-cast and is never equal. The default
            // comparers treat two null components as equal.
            return other != null && System.Collections.Generic.EqualityComparer<TBlock>.Default.Equals(this.blockField, other.blockField) && System.Collections.Generic.EqualityComparer<TInstruction>.Default.Equals(this.instructionField, other.instructionField);
        }

        [System.Diagnostics.DebuggerHidden]
        public override int GetHashCode()
        {
            // The running value is multiplied before each component is added, so order matters:
            // swapping the block and instruction values usually gives a different hash. A null
            // component adds 0.
            int num = 2135973609;
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TBlock>.Default.GetHashCode(this.blockField);
            num = -1521134295 * num + System.Collections.Generic.EqualityComparer<TInstruction>.Default.GetHashCode(this.instructionField);
            return num;
        }
    }
}
