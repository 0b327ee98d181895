/*
 * Keeps one operator table per service host, holding arrays of operations and typed delegate slots
 * for eight primitive kinds: int, uint, long, ulong, float, double, decimal and bool. GetInstance
 * is the entry point: it looks the table up in the host's service container and builds and
 * registers a new one only on a miss, so later calls for the same host reuse it. Construction
 * stores the host first and then runs InitializeCodecs. CollectChildren flattens a set of
 * operations together with the single child each one may report.
 */
using System;
using System.Collections.Generic;

namespace Metadata {
	sealed partial class NumericOperatorSet {
		/// <summary>
		/// Host whose service container owns this object; it is set once in the constructor and,
		/// being readonly, never reassigned.
		/// </summary>
		readonly IServiceHost instance;

		/// <summary>
		/// Instance arrays of operations, one per group; as reference fields they start null until
		/// something assigns them.
		/// </summary>
		NumericOperatorSet.Operation[] primaryValues;
		NumericOperatorSet.Operation[] ruleGroup02;
		NumericOperatorSet.Operation[] ruleGroup03;
		NumericOperatorSet.Operation[] flagValues;
		NumericOperatorSet.Operation[] ruleGroup05;
		NumericOperatorSet.Operation[] primaryCache;
		NumericOperatorSet.Operation[] ruleGroup07;
		NumericOperatorSet.Operation[] ruleGroup08;
		NumericOperatorSet.Operation[] ruleGroup09;
		NumericOperatorSet.Operation[] ruleGroup10;

		NumericOperatorSet.Operation[] ruleGroup11;
		NumericOperatorSet.Operation[] ruleGroup12;
		NumericOperatorSet.Operation[] ruleGroup13;
		NumericOperatorSet.Operation[] ruleGroup14;
		NumericOperatorSet.Operation[] ruleGroup15;

		NumericOperatorSet.Operation[] ruleGroup16;
		NumericOperatorSet.Operation[] ruleGroup17;
		NumericOperatorSet.Operation[] ruleGroup18;
		NumericOperatorSet.Operation[] ruleGroup19;
		NumericOperatorSet.Operation[] ruleGroup20;

		NumericOperatorSet.Operation[] ruleGroup21;
		NumericOperatorSet.Operation[] ruleGroup22;
		NumericOperatorSet.Operation[] ruleGroup23;
		NumericOperatorSet.Operation[] ruleGroup24;
		NumericOperatorSet.Operation[] ruleGroup25;

		/// <summary>
		/// Unary delegate slots; being static, they are shared by every NumericOperatorSet across
		/// all hosts, and each group lists its kinds in the same order as supportedTypeCodes.
		/// </summary>
		static Func<int, int> intUnary1;
		static Func<uint, uint> primaryUIntReader;
		static Func<long, long> longUnary1;
		static Func<ulong, ulong> primaryULongReader;
		static Func<float, float> floatUnary1;
		static Func<double, double> doubleUnary1;
		static Func<decimal, decimal> decimalUnary1;

		/// <summary>
		/// These two unary groups have no uint or ulong slot, only int, long, float, double and
		/// decimal.
		/// </summary>
		static Func<int, int> intUnary2;
		static Func<long, long> longUnary2;
		static Func<float, float> floatUnary2;
		static Func<double, double> doubleUnary2;
		static Func<decimal, decimal> decimalUnary2;

		static Func<int, int> intUnary3;
		static Func<long, long> longUnary3;
		static Func<float, float> floatUnary3;
		static Func<double, double> doubleUnary3;
		static Func<decimal, decimal> decimalUnary3;

		/// <summary>
		/// A unary group for bool alone, the last entry of supportedTypeCodes.
		/// </summary>
		static Func<bool, bool> boolUnary1;

		/// <summary>
		/// Only the four integer kinds appear in this unary group; float, double and decimal have
		/// no slot.
		/// </summary>
		static Func<int, int> intUnary4;
		static Func<uint, uint> uintUnary2;
		static Func<long, long> longUnary4;
		static Func<ulong, ulong> ulongUnary2;

		/// <summary>
		/// Binary slots come in Left/Right pairs per kind, each taking two operands of that kind
		/// and returning the same kind.
		/// </summary>
		static Func<int, int, int> PrimaryIntLeft;
		static Func<int, int, int> PrimaryIntRight;

		static Func<uint, uint, uint> PrimaryUIntLeft;
		static Func<uint, uint, uint> PrimaryUIntRight;

		static Func<long, long, long> PrimaryLongLeft;
		static Func<long, long, long> PrimaryLongRight;

		static Func<ulong, ulong, ulong> PrimaryULongLeft;
		static Func<ulong, ulong, ulong> PrimaryULongRight;

		static Func<float, float, float> PrimaryFloatLeft;
		static Func<float, float, float> PrimaryFloatRight;

		static Func<double, double, double> PrimaryDoubleLeft;
		static Func<double, double, double> PrimaryDoubleRight;

		static Func<decimal, decimal, decimal> PrimaryDecimalLeft;
		static Func<decimal, decimal, decimal> PrimaryDecimalRight;

		static Func<int, int, int> SecondaryIntLeft;
		static Func<int, int, int> SecondaryIntRight;

		static Func<uint, uint, uint> SecondaryUIntLeft;
		static Func<uint, uint, uint> SecondaryUIntRight;

		static Func<long, long, long> SecondaryLongLeft;
		static Func<long, long, long> SecondaryLongRight;

		static Func<ulong, ulong, ulong> SecondaryULongLeft;
		static Func<ulong, ulong, ulong> SecondaryULongRight;

		static Func<float, float, float> SecondaryFloatLeft;
		static Func<float, float, float> SecondaryFloatRight;

		static Func<double, double, double> SecondaryDoubleLeft;
		static Func<double, double, double> SecondaryDoubleRight;

		static Func<decimal, decimal, decimal> SecondaryDecimalLeft;
		static Func<decimal, decimal, decimal> SecondaryDecimalRight;

		static Func<int, int, int> TertiaryIntLeft;
		static Func<int, int, int> TertiaryIntRight;

		static Func<uint, uint, uint> TertiaryUIntLeft;
		static Func<uint, uint, uint> TertiaryUIntRight;

		static Func<long, long, long> TertiaryLongLeft;
		static Func<long, long, long> TertiaryLongRight;

		static Func<ulong, ulong, ulong> TertiaryULongLeft;
		static Func<ulong, ulong, ulong> TertiaryULongRight;

		static Func<float, float, float> TertiaryFloatLeft;
		static Func<float, float, float> TertiaryFloatRight;

		static Func<double, double, double> TertiaryDoubleLeft;
		static Func<double, double, double> TertiaryDoubleRight;

		static Func<decimal, decimal, decimal> TertiaryDecimalLeft;
		static Func<decimal, decimal, decimal> TertiaryDecimalRight;

		static Func<int, int, int> intBinary7;
		static Func<int, int, int> intBinary8;

		static Func<uint, uint, uint> uintBinary7;
		static Func<uint, uint, uint> uintBinary8;

		static Func<long, long, long> longBinary7;
		static Func<long, long, long> longBinary8;

		static Func<ulong, ulong, ulong> ulongBinary7;
		static Func<ulong, ulong, ulong> ulongBinary8;

		static Func<float, float, float> floatBinary7;
		static Func<float, float, float> floatBinary8;

		static Func<double, double, double> doubleBinary7;
		static Func<double, double, double> doubleBinary8;

		static Func<decimal, decimal, decimal> decimalBinary7;
		static Func<decimal, decimal, decimal> decimalBinary8;

		static Func<int, int, int> intBinary9;
		static Func<int, int, int> intBinary10;

		static Func<uint, uint, uint> uintBinary9;
		static Func<uint, uint, uint> uintBinary10;

		static Func<long, long, long> longBinary9;
		static Func<long, long, long> longBinary10;

		static Func<ulong, ulong, ulong> ulongBinary9;
		static Func<ulong, ulong, ulong> ulongBinary10;

		static Func<float, float, float> floatBinary9;
		static Func<float, float, float> floatBinary10;

		static Func<double, double, double> doubleBinary9;
		static Func<double, double, double> doubleBinary10;

		static Func<decimal, decimal, decimal> decimalBinary9;
		static Func<decimal, decimal, decimal> decimalBinary10;

		static Func<int, int, int> intBinary11;
		/// <summary>
		/// Here the first operand and the result keep their type while the second operand is always
		/// int, matching how C# types its shift operators.
		/// </summary>
		static Func<uint, int, uint> uintShift1;
		static Func<long, int, long> longShift1;
		static Func<ulong, int, ulong> ulongShift1;

		static Func<int, int, int> intBinary12;
		static Func<uint, int, uint> uintShift2;
		static Func<long, int, long> longShift2;
		static Func<ulong, int, ulong> ulongShift2;

		/// <summary>
		/// Comparison groups: each delegate takes two operands of one numeric kind and returns
		/// bool, across all seven numeric kinds.
		/// </summary>
		static Func<int, int, bool> intCompare1;
		static Func<uint, uint, bool> uintCompare1;
		static Func<long, long, bool> longCompare1;
		static Func<ulong, ulong, bool> ulongCompare1;
		static Func<float, float, bool> floatCompare1;
		static Func<double, double, bool> doubleCompare1;
		static Func<decimal, decimal, bool> decimalCompare1;

		static Func<int, int, bool> intCompare2;
		static Func<uint, uint, bool> uintCompare2;
		static Func<long, long, bool> longCompare2;
		static Func<ulong, ulong, bool> ulongCompare2;
		static Func<float, float, bool> floatCompare2;
		static Func<double, double, bool> doubleCompare2;
		static Func<decimal, decimal, bool> decimalCompare2;

		static Func<int, int, bool> intCompare3;
		static Func<uint, uint, bool> uintCompare3;
		static Func<long, long, bool> longCompare3;
		static Func<ulong, ulong, bool> ulongCompare3;
		static Func<float, float, bool> floatCompare3;
		static Func<double, double, bool> doubleCompare3;
		static Func<decimal, decimal, bool> decimalCompare3;

		static Func<int, int, bool> intCompare4;
		static Func<uint, uint, bool> uintCompare4;
		static Func<long, long, bool> longCompare4;
		static Func<ulong, ulong, bool> ulongCompare4;
		static Func<float, float, bool> floatCompare4;
		static Func<double, double, bool> doubleCompare4;
		static Func<decimal, decimal, bool> decimalCompare4;

		/// <summary>
		/// From here each binary group covers either bool alone or only the four integer kinds;
		/// none has a float, double or decimal slot.
		/// </summary>
		static Func<bool, bool, bool> boolBinary1;

		static Func<int, int, int> intBinary13;
		static Func<uint, uint, uint> uintBinary11;
		static Func<long, long, long> longBinary11;
		static Func<ulong, ulong, ulong> ulongBinary11;

		static Func<bool, bool, bool> boolBinary2;

		static Func<int, int, int> intBinary14;
		static Func<uint, uint, uint> uintBinary12;
		static Func<long, long, long> longBinary12;
		static Func<ulong, ulong, ulong> ulongBinary12;

		static Func<int, int, int> intBinary15;
		static Func<uint, uint, uint> uintBinary13;
		static Func<long, long, long> longBinary13;
		static Func<ulong, ulong, ulong> ulongBinary13;

		static Func<bool, bool, bool> boolBinary3;

		/// <summary>
		/// Fixed sizes of 18 and 13; field initializers run before the constructor body, so both
		/// arrays already exist when InitializeCodecs is called.
		/// </summary>
		Codec[] primaryCodecs = new Codec[18];
		Codec[] binaryBindings = new Codec[13];

		/// <summary>
		/// Private, so instances come only from GetInstance or other members of this class.
		/// </summary>
		NumericOperatorSet(IServiceHost instance) {
			this.instance = instance;
			// The host is stored before this call, so anything InitializeCodecs does with the
			// instance field sees it already set.
			InitializeCodecs();
		}

		/// <summary>
		/// The eight kinds this set covers, in the order the delegate groups above follow: seven
		/// numeric kinds, then bool.
		/// </summary>
		static readonly TypeCode[] supportedTypeCodes = new TypeCode[] {
			TypeCode.Int32, TypeCode.UInt32, TypeCode.Int64, TypeCode.UInt64, TypeCode.Single,
			TypeCode.Double, TypeCode.Decimal, TypeCode.Boolean,
		};

		/// <summary>
		/// A null host throws NullReferenceException when Services is read; otherwise repeated
		/// calls with the same host return the registered object instead of building another.
		/// </summary>
		public static NumericOperatorSet GetInstance(IServiceHost instance) {
			NumericOperatorSet result;
			var services = instance.Services;
			result = (NumericOperatorSet)services.GetService(typeof(NumericOperatorSet));
			// A new object is built only on a miss, and the value AddService returns, cast back,
			// becomes the result, so callers get whatever the container keeps.
			if (result == null)
				result = (NumericOperatorSet)services.AddService(typeof(NumericOperatorSet), new NumericOperatorSet(instance));

			return result;
		}

		/// <summary>
		/// Returns the inputs followed by each non-null child, for example A, B, C where only B
		/// reports child B2 gives A, B, C, B2; a null operations array makes the List constructor
		/// throw ArgumentNullException.
		/// </summary>
		NumericOperatorSet.Operation[] CollectChildren(params NumericOperatorSet.Operation[] operations) {
			// The list starts as a copy of the inputs, so the originals come first in their given
			// order and children are appended after all of them.
			var result = new List<NumericOperatorSet.Operation>(operations);
			foreach (var operation in operations) {
				// Each operation is asked for one child with this set passed in; a null element
				// throws NullReferenceException here, and children are not searched for children
				// of their own.
				var child = operation.CollectChildren(this);
				if (child != null)
					result.Add(child);
			}
			// A new array is returned; the params array passed in is not modified.
			return result.ToArray();
		}
	}
}
