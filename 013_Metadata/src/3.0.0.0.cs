/*
 * Defines small generic value tuples of two to nine fields, and one comparer that gives value
 * equality and hashing for string pairs, uint pairs and uint triples. Each constructor only copies
 * its arguments into assembly-visible fields. Because these are structs, assigning one copies
 * every field. Equal values always hash alike here, because each hash uses exactly the fields its
 * Equals compares.
 */
using System.Collections.Generic;

using StringPairComparer = System.Collections.Generic.IEqualityComparer<Metadata.Pair<string, string>>;
using UIntPairComparer = System.Collections.Generic.IEqualityComparer<Metadata.Pair<uint, uint>>;
using UIntTripleComparer = System.Collections.Generic.IEqualityComparer<Metadata.Triple<uint, uint, uint>>;

namespace Metadata
{
	/// <summary>
	/// Fields are mutable, so changing a copy leaves the original unchanged.
	/// </summary>
	internal struct Pair<TFirst, TSecond>
	{
		internal TFirst First;
		internal TSecond Second;

		public Pair
			(TFirst first,
			 TSecond second)
		{
			First = first;
			Second = second;
		}
	}


	internal struct Triple<TFirst, TSecond, TThird>
	{
		internal TFirst First;
		internal TSecond Second;
		internal TThird Third;

		public Triple
			(TFirst first,
			 TSecond second,
			 TThird third)
		{
			First = first;
			Second = second;
			Third = third;
		}
	}


	internal struct Quadruple<TFirst, TSecond, TThird, TFourth>
	{
		internal TFirst First;
		internal TSecond Second;
		internal TThird Third;
		internal TFourth Fourth;

		public Quadruple
			(TFirst first,
			 TSecond second,
			 TThird third,
			 TFourth fourth)
		{
			First = first;
			Second = second;
			Third = third;
			Fourth = fourth;
		}
	}


	internal struct Quintuple<TFirst, TSecond, TThird, TFourth, TFifth>
	{
		internal TFirst First;
		internal TSecond Second;
		internal TThird Third;
		internal TFourth Fourth;
		internal TFifth Fifth;

		public Quintuple
			(TFirst first,
			 TSecond second,
			 TThird third,
			 TFourth fourth,
			 TFifth fifth)
		{
			First = first;
			Second = second;
			Third = third;
			Fourth = fourth;
			Fifth = fifth;
		}
	}


	internal struct Sextuple<TFirst, TSecond, TThird, TFourth, TFifth, TSixth>
	{
		internal TFirst First;
		internal TSecond Second;
		internal TThird Third;
		internal TFourth Fourth;
		internal TFifth Fifth;
		internal TSixth Sixth;

		public Sextuple
			(TFirst first,
			 TSecond second,
			 TThird third,
			 TFourth fourth,
			 TFifth fifth,
			 TSixth sixth)
		{
			First = first;
			Second = second;
			Third = third;
			Fourth = fourth;
			Fifth = fifth;
			Sixth = sixth;
		}
	}


	internal struct Nonuple<TFirst, TSecond, TThird, TFourth, TFifth, TSixth, TSeventh, TEighth, TNinth>
	{
		internal TFirst First;
		internal TSecond Second;
		internal TThird Third;
		internal TFourth Fourth;
		internal TFifth Fifth;
		internal TSixth Sixth;
		internal TSeventh Seventh;
		internal TEighth Eighth;
		internal TNinth Ninth;

		public Nonuple
			(TFirst first,
			 TSecond second,
			 TThird third,
			 TFourth fourth,
			 TFifth fifth,
			 TSixth sixth,
			 TSeventh seventh,
			 TEighth eighth,
			 TNinth ninth)
		{
			First = first;
			Second = second;
			Third = third;
			Fourth = fourth;
			Fifth = fifth;
			Sixth = sixth;
			Seventh = seventh;
			Eighth = eighth;
			Ninth = ninth;
		}
	}


	/// <summary>
	/// Implements the equality interface three times, so one instance can be passed wherever a
	/// comparer for any of these three tuple shapes is needed.
	/// </summary>
	internal sealed class TupleEqualityComparer :
		StringPairComparer, UIntPairComparer, UIntTripleComparer
	{
		public bool Equals(Pair<string, string> x, Pair<string, string> y)
		{
			// String == compares by value and ordinally, and two null fields count as equal.
			return x.First == y.First
				&& x.Second == y.Second;
		}

		public int GetHashCode(Pair<string, string> obj)
		{
			string hash1 = obj.First;
			string hash2 = obj.Second;

			// A null field contributes 0 instead of throwing, so pairs holding nulls can still be
			// hashed. The two field hashes are then combined with XOR.
			return (hash1 != null ? hash1.GetHashCode() : 0) ^ (hash2 != null ? hash2.GetHashCode() : 0);
		}

		public bool Equals(Pair<uint, uint> x, Pair<uint, uint> y)
		{
			return x.First == y.First
				&& x.Second == y.Second;
		}

		public int GetHashCode(Pair<uint, uint> obj)
		{
			// XOR is done in uint and the result is cast to int. For example, First 3 and Second 5
			// give a hash of 6.
			return (int)(obj.First ^ obj.Second);
		}

		public bool Equals(Triple<uint, uint, uint> x, Triple<uint, uint, uint> y)
		{
			return x.First == y.First
				&& x.Second == y.Second
				&& x.Third == y.Third;
		}

		public int GetHashCode(Triple<uint, uint, uint> obj)
		{
			// Uses the same XOR scheme over three fields, so 1, 2 and 3 give a hash of 0.
			return (int)(obj.First ^ obj.Second ^ obj.Third);
		}
	}
}
