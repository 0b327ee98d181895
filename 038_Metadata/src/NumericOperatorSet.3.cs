/*
 * Lazily builds and caches three arrays of binary operations, one per instance each: the first
 * uses the Multiply/MultiplyAlt overloads, the second Divide/DivideAlt and the third
 * Remainder/RemainderAlt. Each array covers int, uint, long, ulong, float, double and decimal, in
 * that order. Each getter reads its backing field through Atomic.Read and returns the array if one
 * is there. Otherwise it builds a fresh seven-element array, passes it through CollectChildren and
 * stores the result with Atomic.SetIfNull. The delegates given to every BinaryOperation are cached
 * in static fields, so all instances share them, while the arrays stay per instance. The three
 * getters are independent and may be called in any order.
 */
using System;

namespace Metadata
{
	internal sealed partial class NumericOperatorSet
	{
		/// <summary>
		/// Each BinaryOperation gets this instance plus two delegates of the same Func type: the
		/// first is bound to a Multiply overload and the second to a MultiplyAlt overload, and the
		/// Func signature picks which overload.
		/// </summary>
		public NumericOperatorSet.Operation[] PrimaryOperations
		{
			get
			{
				// Once primaryCache holds an array, every later call returns that same array
				// instance without rebuilding it.
				NumericOperatorSet.Operation[] array = Atomic.Read<NumericOperatorSet.Operation[]>(ref this.primaryCache);
				// A null read covers the first call and any call that overlaps it, and each such
				// call builds its own candidate array below.
				bool flag = array != null;
				NumericOperatorSet.Operation[] result;
				if (flag)
				{
					result = array;
				}
				else
				{
					// A ref to the field is taken so the store below goes into primaryCache itself
					// rather than into a copy of its value.
					ref NumericOperatorSet.Operation[] ptr = ref this.primaryCache;
					// Each `??` assigns its static delegate field only while that field is null.
					// The first build creates the delegates, and every later build, on this or any
					// other instance, reuses them. The parenthesised assignment yields the
					// delegate it stored, and that delegate is what reaches the constructor.
					NumericOperatorSet.Operation[] value = new NumericOperatorSet.Operation[]
					{
						new NumericOperatorSet.BinaryOperation<int, int>(this, NumericOperatorSet.PrimaryIntLeft ?? (NumericOperatorSet.PrimaryIntLeft = new Func<int, int, int>(Multiply)), NumericOperatorSet.PrimaryIntRight ?? (NumericOperatorSet.PrimaryIntRight = new Func<int, int, int>(MultiplyAlt))),
						new NumericOperatorSet.BinaryOperation<uint, uint>(this, NumericOperatorSet.PrimaryUIntLeft ?? (NumericOperatorSet.PrimaryUIntLeft = new Func<uint, uint, uint>(Multiply)), NumericOperatorSet.PrimaryUIntRight ?? (NumericOperatorSet.PrimaryUIntRight = new Func<uint, uint, uint>(MultiplyAlt))),
						new NumericOperatorSet.BinaryOperation<long, long>(this, NumericOperatorSet.PrimaryLongLeft ?? (NumericOperatorSet.PrimaryLongLeft = new Func<long, long, long>(Multiply)), NumericOperatorSet.PrimaryLongRight ?? (NumericOperatorSet.PrimaryLongRight = new Func<long, long, long>(MultiplyAlt))),
						new NumericOperatorSet.BinaryOperation<ulong, ulong>(this, NumericOperatorSet.PrimaryULongLeft ?? (NumericOperatorSet.PrimaryULongLeft = new Func<ulong, ulong, ulong>(Multiply)), NumericOperatorSet.PrimaryULongRight ?? (NumericOperatorSet.PrimaryULongRight = new Func<ulong, ulong, ulong>(MultiplyAlt))),
						new NumericOperatorSet.BinaryOperation<float, float>(this, NumericOperatorSet.PrimaryFloatLeft ?? (NumericOperatorSet.PrimaryFloatLeft = new Func<float, float, float>(Multiply)), NumericOperatorSet.PrimaryFloatRight ?? (NumericOperatorSet.PrimaryFloatRight = new Func<float, float, float>(MultiplyAlt))),
						new NumericOperatorSet.BinaryOperation<double, double>(this, NumericOperatorSet.PrimaryDoubleLeft ?? (NumericOperatorSet.PrimaryDoubleLeft = new Func<double, double, double>(Multiply)), NumericOperatorSet.PrimaryDoubleRight ?? (NumericOperatorSet.PrimaryDoubleRight = new Func<double, double, double>(MultiplyAlt))),
						new NumericOperatorSet.BinaryOperation<decimal, decimal>(this, NumericOperatorSet.PrimaryDecimalLeft ?? (NumericOperatorSet.PrimaryDecimalLeft = new Func<decimal, decimal, decimal>(Multiply)), NumericOperatorSet.PrimaryDecimalRight ?? (NumericOperatorSet.PrimaryDecimalRight = new Func<decimal, decimal, decimal>(MultiplyAlt)))
					};
					// The caller gets whatever Atomic.SetIfNull returns rather than the local
					// array, so what comes back depends on SetIfNull. CollectChildren runs on
					// every build attempt, before the store.
					result = Atomic.SetIfNull<NumericOperatorSet.Operation[]>(ref ptr, CollectChildren(value));
				}
				return result;
			}
		}

		/// <summary>
		/// Uses the same lazy pattern as PrimaryOperations, with ruleGroup07 as the backing field
		/// and the Divide/DivideAlt overloads in place of the multiply pair.
		/// </summary>
		public NumericOperatorSet.Operation[] SecondaryOperations
		{
			get
			{
				NumericOperatorSet.Operation[] array = Atomic.Read<NumericOperatorSet.Operation[]>(ref this.ruleGroup07);
				bool flag = array != null;
				NumericOperatorSet.Operation[] result;
				if (flag)
				{
					result = array;
				}
				else
				{
					ref NumericOperatorSet.Operation[] ptr = ref this.ruleGroup07;
					// Every type in this set, as in the other sets, puts the plain method in the
					// first slot and the alternate method in the second.
					NumericOperatorSet.Operation[] value = new NumericOperatorSet.Operation[]
					{
						new NumericOperatorSet.BinaryOperation<int, int>(this, NumericOperatorSet.SecondaryIntLeft ?? (NumericOperatorSet.SecondaryIntLeft = new Func<int, int, int>(Divide)), NumericOperatorSet.SecondaryIntRight ?? (NumericOperatorSet.SecondaryIntRight = new Func<int, int, int>(DivideAlt))),
						new NumericOperatorSet.BinaryOperation<uint, uint>(this, NumericOperatorSet.SecondaryUIntLeft ?? (NumericOperatorSet.SecondaryUIntLeft = new Func<uint, uint, uint>(Divide)), NumericOperatorSet.SecondaryUIntRight ?? (NumericOperatorSet.SecondaryUIntRight = new Func<uint, uint, uint>(DivideAlt))),
						new NumericOperatorSet.BinaryOperation<long, long>(this, NumericOperatorSet.SecondaryLongLeft ?? (NumericOperatorSet.SecondaryLongLeft = new Func<long, long, long>(Divide)), NumericOperatorSet.SecondaryLongRight ?? (NumericOperatorSet.SecondaryLongRight = new Func<long, long, long>(DivideAlt))),
						new NumericOperatorSet.BinaryOperation<ulong, ulong>(this, NumericOperatorSet.SecondaryULongLeft ?? (NumericOperatorSet.SecondaryULongLeft = new Func<ulong, ulong, ulong>(Divide)), NumericOperatorSet.SecondaryULongRight ?? (NumericOperatorSet.SecondaryULongRight = new Func<ulong, ulong, ulong>(DivideAlt))),
						new NumericOperatorSet.BinaryOperation<float, float>(this, NumericOperatorSet.SecondaryFloatLeft ?? (NumericOperatorSet.SecondaryFloatLeft = new Func<float, float, float>(Divide)), NumericOperatorSet.SecondaryFloatRight ?? (NumericOperatorSet.SecondaryFloatRight = new Func<float, float, float>(DivideAlt))),
						new NumericOperatorSet.BinaryOperation<double, double>(this, NumericOperatorSet.SecondaryDoubleLeft ?? (NumericOperatorSet.SecondaryDoubleLeft = new Func<double, double, double>(Divide)), NumericOperatorSet.SecondaryDoubleRight ?? (NumericOperatorSet.SecondaryDoubleRight = new Func<double, double, double>(DivideAlt))),
						new NumericOperatorSet.BinaryOperation<decimal, decimal>(this, NumericOperatorSet.SecondaryDecimalLeft ?? (NumericOperatorSet.SecondaryDecimalLeft = new Func<decimal, decimal, decimal>(Divide)), NumericOperatorSet.SecondaryDecimalRight ?? (NumericOperatorSet.SecondaryDecimalRight = new Func<decimal, decimal, decimal>(DivideAlt)))
					};
					// The entries are in the same type order as in the other two properties, so an
					// index means the same type in all three arrays: index 0 is int and index 6 is
					// decimal.
					result = Atomic.SetIfNull<NumericOperatorSet.Operation[]>(ref ptr, CollectChildren(value));
				}
				return result;
			}
		}

		/// <summary>
		/// Third lazy set, backed by ruleGroup08 and built from the Remainder/RemainderAlt
		/// overloads.
		/// </summary>
		public NumericOperatorSet.Operation[] TertiaryOperations
		{
			get
			{
				NumericOperatorSet.Operation[] array = Atomic.Read<NumericOperatorSet.Operation[]>(ref this.ruleGroup08);
				bool flag = array != null;
				NumericOperatorSet.Operation[] result;
				if (flag)
				{
					result = array;
				}
				else
				{
					ref NumericOperatorSet.Operation[] ptr = ref this.ruleGroup08;
					// For example, entry 4 is the float operation: it holds TertiaryFloatLeft
					// bound to Remainder(float, float) and TertiaryFloatRight bound to
					// RemainderAlt(float, float).
					NumericOperatorSet.Operation[] value = new NumericOperatorSet.Operation[]
					{
						new NumericOperatorSet.BinaryOperation<int, int>(this, NumericOperatorSet.TertiaryIntLeft ?? (NumericOperatorSet.TertiaryIntLeft = new Func<int, int, int>(Remainder)), NumericOperatorSet.TertiaryIntRight ?? (NumericOperatorSet.TertiaryIntRight = new Func<int, int, int>(RemainderAlt))),
						new NumericOperatorSet.BinaryOperation<uint, uint>(this, NumericOperatorSet.TertiaryUIntLeft ?? (NumericOperatorSet.TertiaryUIntLeft = new Func<uint, uint, uint>(Remainder)), NumericOperatorSet.TertiaryUIntRight ?? (NumericOperatorSet.TertiaryUIntRight = new Func<uint, uint, uint>(RemainderAlt))),
						new NumericOperatorSet.BinaryOperation<long, long>(this, NumericOperatorSet.TertiaryLongLeft ?? (NumericOperatorSet.TertiaryLongLeft = new Func<long, long, long>(Remainder)), NumericOperatorSet.TertiaryLongRight ?? (NumericOperatorSet.TertiaryLongRight = new Func<long, long, long>(RemainderAlt))),
						new NumericOperatorSet.BinaryOperation<ulong, ulong>(this, NumericOperatorSet.TertiaryULongLeft ?? (NumericOperatorSet.TertiaryULongLeft = new Func<ulong, ulong, ulong>(Remainder)), NumericOperatorSet.TertiaryULongRight ?? (NumericOperatorSet.TertiaryULongRight = new Func<ulong, ulong, ulong>(RemainderAlt))),
						new NumericOperatorSet.BinaryOperation<float, float>(this, NumericOperatorSet.TertiaryFloatLeft ?? (NumericOperatorSet.TertiaryFloatLeft = new Func<float, float, float>(Remainder)), NumericOperatorSet.TertiaryFloatRight ?? (NumericOperatorSet.TertiaryFloatRight = new Func<float, float, float>(RemainderAlt))),
						new NumericOperatorSet.BinaryOperation<double, double>(this, NumericOperatorSet.TertiaryDoubleLeft ?? (NumericOperatorSet.TertiaryDoubleLeft = new Func<double, double, double>(Remainder)), NumericOperatorSet.TertiaryDoubleRight ?? (NumericOperatorSet.TertiaryDoubleRight = new Func<double, double, double>(RemainderAlt))),
						new NumericOperatorSet.BinaryOperation<decimal, decimal>(this, NumericOperatorSet.TertiaryDecimalLeft ?? (NumericOperatorSet.TertiaryDecimalLeft = new Func<decimal, decimal, decimal>(Remainder)), NumericOperatorSet.TertiaryDecimalRight ?? (NumericOperatorSet.TertiaryDecimalRight = new Func<decimal, decimal, decimal>(RemainderAlt)))
					};
					// If CollectChildren throws, SetIfNull is never reached and ruleGroup08 keeps
					// the value that was read, so the next call rebuilds the array. Static
					// delegate fields already assigned stay assigned.
					result = Atomic.SetIfNull<NumericOperatorSet.Operation[]>(ref ptr, CollectChildren(value));
				}
				return result;
			}
		}
	}
}
