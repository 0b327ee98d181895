/*
 * Provides value equality and hashing for string pairs, uint pairs and uint triples, so that these
 * tuples can serve as keys in hash-based collections. Equals compares the items position by
 * position, and each GetHashCode combines the items with XOR.
 */
using System.Collections.Generic;
namespace Metadata;
internal sealed class TupleComparer
: IEqualityComparer<Tuple2<string, string>>,
    IEqualityComparer<Tuple2<uint, uint>>,
    IEqualityComparer<Tuple3<uint, uint, uint>>
{
    public TupleComparer()
    {
    }

    public bool Equals(Tuple2<string, string> x, Tuple2<string, string> y)
    {
        bool equal = x.Item1 == y.Item1 &&
                                                                 x.Item2 == y.Item2;
        return equal;
    }

    public int GetHashCode(Tuple2<string, string> obj)
    {
        string first = obj.Item1;
        string second = obj.Item2;
        // A null item counts as 0. Because XOR ignores order, ("a","b") and ("b","a") get the same
        // hash and only Equals tells them apart.
        int hash = (first != null ? first.GetHashCode() : 0) ^
                                (second != null ? second.GetHashCode() : 0);
        return hash;
    }

    public bool Equals(Tuple2<uint, uint> x, Tuple2<uint, uint> y)
    {
        bool equal = x.Item1 == y.Item1 &&
                                                                 x.Item2 == y.Item2;
        return equal;
    }

    public int GetHashCode(Tuple2<uint, uint> obj)
    {
        // For example, (5, 3) hashes to 5 ^ 3 = 6, while any pair of equal items such as (7, 7)
        // hashes to 0.
        int hash = (int)(obj.Item1 ^ obj.Item2);
        return hash;
    }

    public bool Equals(Tuple3<uint, uint, uint> x, Tuple3<uint, uint, uint> y)
    {
        bool equal = x.Item1 == y.Item1 &&
                                                                 x.Item2 == y.Item2 &&
                                                                 x.Item3 == y.Item3;
        return equal;
    }

    public int GetHashCode(Tuple3<uint, uint, uint> obj)
    {
        // For example, (1, 2, 3) hashes to 1 ^ 2 ^ 3 = 0, the same as (0, 0, 0).
        int hash = (int)(obj.Item1 ^
                                  obj.Item2 ^
                                  obj.Item3);
        return hash;
    }
}
