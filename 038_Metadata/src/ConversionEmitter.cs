/*
 * Maps a pair of type categories, read from the c2be8215bb116748d647272237b777a19 field of a
 * source and a target ClrType, to a node that converts an operand from the source to the target.
 * An outer switch picks the source category and an inner switch picks the target. Each handled
 * pair builds one of four things: an OpCodeConversion carrying one System.Reflection.Emit
 * conversion opcode, an UnsignedFloatConversion carrying two, a Halt, or the result of
 * ConversionHelper.c85b2ac7227cc198a47bb0931d0a8ae12. Unlisted pairs return null, while listed
 * pairs with a null operand return ConstantNode.Unmatched, so callers can tell an unsupported pair
 * from a supported one that lacks an operand.
 */
using System.Reflection.Emit;

#pragma warning disable 1591

namespace Metadata
{
    /// <summary>
    /// Holds no fields, so the result depends only on the two categories and whether an operand was
    /// passed, and calls can come in any order.
    /// </summary>
    internal static class ConversionEmitter
    {
        /// <summary>
        /// Returns null when the pair has no case, ConstantNode.Unmatched when the pair has a case
        /// but operand is null, and otherwise a new node built from operand and target. For
        /// example, Initial to Pending matches no inner case, breaks and returns null, while
        /// Initial to Saving with a null operand returns ConstantNode.Unmatched. Equal categories,
        /// such as Saving to Saving, also have no case and give null.
        /// </summary>
        private static ComponentInitializer EmitConversion(ComponentInitializer operand, ClrType source, ClrType target)
        {
            // Each inner switch below ends in a break that falls to the final return null for any
            // target category it does not list.
            switch (source.c2be8215bb116748d647272237b777a19)
            {
                // From Initial every listed target gets one opcode or a Halt; unlike the Opened,
                // Loading, Pending and Closing sources, none goes through ConversionHelper.
                case Phases.Stage.Initial:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        case Phases.Stage.Saving:
                            {
                            	// conv.i4 converts the value on the evaluation stack to a 32-bit
                            	// integer.
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_I4);
                            }

                        case Phases.Stage.Cancelled:
                            {
                            	// conv.i8 sign-extends to a 64-bit integer, so a negative value
                            	// keeps its sign.
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_I8);
                            }

                        case Phases.Stage.Archived:
                            {
                            	// conv.r8 converts to a 64-bit float, so -3 becomes -3.0.
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R4);
                            }

                        // conv.i2 truncates to 16 bits and pushes the result sign-extended to a
                        // 32-bit stack value; for example, 70000 becomes 4464.
                        case Phases.Stage.Loading:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_I2);
                            }

                        // Every source except Finished lists Restart as a target, and each of them
                        // builds a Halt from operand and target with no opcode argument.
                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    // Other targets from Initial, such as Opened or Paused, reach this break and
                    // then the final return null.
                    break;
                case Phases.Stage.Opened:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        // These four targets share one case and hand the work to the helper, so
                        // this method picks no opcode for them.
                        case Phases.Stage.Loading:
                        case Phases.Stage.Pending:
                        case Phases.Stage.Saving:
                        case Phases.Stage.Active:
                            {
                            	// The null check runs first, so this method never passes a null
                            	// operand to the helper; the helper's result is returned as is.
                            	return operand == null ? ConstantNode.Unmatched : ConversionHelper.c85b2ac7227cc198a47bb0931d0a8ae12(operand, target);
                            }

                        // conv.u8 zero-extends, while Cancelled below uses conv.i8, which
                        // sign-extends: a 32-bit -1 reaches Paused as 0x00000000FFFFFFFF and
                        // Cancelled as -1.
                        case Phases.Stage.Paused:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_U8);
                            }

                        case Phases.Stage.Cancelled:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_I8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R4);
                            }

                        case Phases.Stage.Archived:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    break;
                // Loading has fewer targets than Opened: only Saving goes through the helper, and
                // Pending, Active and Paused are not listed, so those pairs return null.
                case Phases.Stage.Loading:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        case Phases.Stage.Saving:
                            {
                            	return operand == null ? ConstantNode.Unmatched : ConversionHelper.c85b2ac7227cc198a47bb0931d0a8ae12(operand, target);
                            }

                        case Phases.Stage.Cancelled:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_I8);
                            }

                        case Phases.Stage.Archived:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R4);
                            }

                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    break;
                // Pending reaches Saving and Active through the helper and Paused through conv.u8;
                // Loading and Pending itself are not listed and return null.
                case Phases.Stage.Pending:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        case Phases.Stage.Saving:
                        case Phases.Stage.Active:
                            {
                            	return operand == null ? ConstantNode.Unmatched : ConversionHelper.c85b2ac7227cc198a47bb0931d0a8ae12(operand, target);
                            }

                        case Phases.Stage.Paused:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_U8);
                            }

                        case Phases.Stage.Cancelled:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_I8);
                            }

                        case Phases.Stage.Archived:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R4);
                            }

                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    break;
                // From Saving only Cancelled, the two conv.r targets and Restart are listed;
                // Loading, Pending, Active and Paused return null.
                case Phases.Stage.Saving:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        case Phases.Stage.Cancelled:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_I8);
                            }

                        case Phases.Stage.Archived:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R4);
                            }

                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    break;
                // Active is the one source whose conversion to Cancelled uses conv.u8 rather than
                // conv.i8, so it zero-extends where the other sources sign-extend; Paused gets the
                // same opcode.
                case Phases.Stage.Active:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        case Phases.Stage.Cancelled:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_U8);
                            }

                        case Phases.Stage.Paused:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_U8);
                            }

                        // UnsignedFloatConversion gets conv.r.un, which reads the integer as
                        // unsigned when turning it into a floating value, and then conv.r8 to set
                        // the width; with conv.r8 alone, a 32-bit 0xFFFFFFFF would give -1.0
                        // instead of 4294967295.0.
                        case Phases.Stage.Archived:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new UnsignedFloatConversion(operand, target, OpCodes.Conv_R_Un, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	// Same two-step sequence, ending in conv.r4 for the 32-bit float
                            	// target.
                            	return operand == null ? ConstantNode.Unmatched : new UnsignedFloatConversion(operand, target, OpCodes.Conv_R_Un, OpCodes.Conv_R4);
                            }

                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    break;
                // From Cancelled only Archived, Finished and Restart are listed; every other
                // target returns null.
                case Phases.Stage.Cancelled:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        case Phases.Stage.Archived:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R4);
                            }

                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    break;
                case Phases.Stage.Paused:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        // Like Active, Paused goes to floating targets through conv.r.un first, so
                        // its bits are read as unsigned; it lists no integer targets.
                        case Phases.Stage.Archived:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new UnsignedFloatConversion(operand, target, OpCodes.Conv_R_Un, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new UnsignedFloatConversion(operand, target, OpCodes.Conv_R_Un, OpCodes.Conv_R4);
                            }

                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    break;
                // Closing lists the same targets as Opened except Loading, which returns null from
                // here.
                case Phases.Stage.Closing:
                    switch (target.c2be8215bb116748d647272237b777a19)
                    {
                        case Phases.Stage.Pending:
                        case Phases.Stage.Saving:
                        case Phases.Stage.Active:
                            {
                            	return operand == null ? ConstantNode.Unmatched : ConversionHelper.c85b2ac7227cc198a47bb0931d0a8ae12(operand, target);
                            }

                        case Phases.Stage.Paused:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_U8);
                            }

                        case Phases.Stage.Cancelled:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_I8);
                            }

                        case Phases.Stage.Finished:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R4);
                            }

                        case Phases.Stage.Archived:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R8);
                            }

                        case Phases.Stage.Restart:
                            {
                            	return operand == null ? ConstantNode.Unmatched : new Halt(operand, target);
                            }

                    }

                    break;
                // Finished has a single target, Archived, reached with conv.r8; every other
                // target, Restart included, breaks to the final return null.
                case Phases.Stage.Finished:
                    if (target.c2be8215bb116748d647272237b777a19 != Phases.Stage.Archived)
                        break;

                    // This branch returns straight after the if rather than from an inner switch,
                    // but it still gives ConstantNode.Unmatched for a null operand.
                    return operand == null ? ConstantNode.Unmatched : new OpCodeConversion(operand, target, OpCodes.Conv_R8);
            }

            // Reached through a break for an unlisted target, or directly for a source the outer
            // switch does not list, Archived and Restart among them; this null differs from
            // ConstantNode.Unmatched.
            return null;
        }
    }
}
