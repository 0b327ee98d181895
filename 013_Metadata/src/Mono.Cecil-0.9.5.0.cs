/*
 * Serializes in-memory metadata rows through a PairWriter, with one class per row shape. Each
 * WriteEntries walks the first Length entries of the inherited Rows and writes each tuple's fields
 * in a fixed order. A field goes out as a plain 16- or 32-bit integer, a string or blob reference,
 * a row index into a named MetadataTable, or a coded index of a given SizeKind. Classes derived
 * from ComparerBase also supply Compare, which reduces a row to one uint key and hands it to the
 * inherited comparison. RecordWriter writes a single Record instead of a row list, and
 * SequenceComparer alone keeps extra state: the writer's SourceIndex at the start of its output.
 */
namespace Metadata
{
    internal sealed class UintPairComparer : ComparerBase<Pair<uint, uint>>
    {
        public UintPairComparer() { }

        public override void WriteEntries(PairWriter writer)
        {
            // Only entries 0 through Length-1 are written, so Rows may hold more slots than are in
            // use; with Length zero nothing is emitted.
            for (int i = 0; i < Length; i++)
            {
                // Each row is a coded index of kind Item3 followed by a blob column, and swapping
                // these two writes would change the layout of every row.
                writer.WriteCodedRid(Rows[i].First, SizeKind.Item3);
                writer.WriteBlob(Rows[i].Second);
            }
        }

        /// <summary>
        /// Order depends on First alone: rows (5, 9) and (5, 2) compare equal, so their relative
        /// order is not decided by Second.
        /// </summary>
        public override int Compare(Pair<uint, uint> x, Pair<uint, uint> y)
        {
            return Compare(x.First, y.First);
        }
    }

    internal sealed class TaggedUintPairComparer : ComparerBase<Triple<SecurityAction, uint, uint>>
    {
        public TaggedUintPairComparer() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // The enum is narrowed to a 16-bit field, so its value has to fit in 0..65535.
                writer.WriteUInt16((ushort)Rows[i].First);
                writer.WriteCodedRid(Rows[i].Second, SizeKind.Item4);
                writer.WriteBlob(Rows[i].Third);
            }
        }

        /// <summary>
        /// Keyed on the coded index in Second, not the leading action, so two rows with different
        /// actions but the same Second compare equal.
        /// </summary>
        public override int Compare(Triple<SecurityAction, uint, uint> x, Triple<SecurityAction, uint, uint> y)
        {
            return Compare(x.Second, y.Second);
        }
    }

    internal sealed class ShortKeyComparer : ComparerBase<Triple<ushort, uint, uint>>
    {
        public ShortKeyComparer() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // First and Second go out as raw 16- and 32-bit values. Third is a TypeDef row
                // index and is also the Compare key.
                writer.WriteUInt16(Rows[i].First);
                writer.WriteUInt32(Rows[i].Second);
                writer.WriteRid(Rows[i].Third, MetadataTable.TypeDef);
            }
        }

        public override int Compare(Triple<ushort, uint, uint> x, Triple<ushort, uint, uint> y)
        {
            return Compare(x.Third, y.Third);
        }
    }

    internal sealed class UintKeyComparer : ComparerBase<Pair<uint, uint>>
    {
        public UintKeyComparer() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // First is a raw 32-bit value. Second is a Field row index and is the only part
                // Compare looks at.
                writer.WriteUInt32(Rows[i].First);
                writer.WriteRid(Rows[i].Second, MetadataTable.Field);
            }
        }

        public override int Compare(Pair<uint, uint> x, Pair<uint, uint> y)
        {
            return Compare(x.Second, y.Second);
        }
    }

    internal sealed class UintListWriter : RecordSerializerBase<uint>
    {
        public UintListWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            // Each row is one uint written as a single blob column, with no other columns.
            for (int i = 0; i < Length; i++)
                writer.WriteBlob(Rows[i]);
        }
    }

    internal sealed class EventMapWriter : RecordSerializerBase<Pair<uint, uint>>
    {
        public EventMapWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // Both columns are row indexes, each written with its own target table: First into
                // TypeDef, Second into Event.
                writer.WriteRid(Rows[i].First, MetadataTable.TypeDef);
                writer.WriteRid(Rows[i].Second, MetadataTable.Event);
            }
        }
    }

    internal sealed class ShortUintPairWriter : RecordSerializerBase<Triple<EventAttributes, uint, uint>>
    {
        public ShortUintPairWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // The attribute flags go out as 16 bits, then a string column, then a coded index
                // of kind Item0.
                writer.WriteUInt16((ushort)Rows[i].First);
                writer.WriteString(Rows[i].Second);
                writer.WriteCodedRid(Rows[i].Third, SizeKind.Item0);
            }
        }
    }

    internal sealed class UintPairKindWriter : RecordSerializerBase<Pair<uint, uint>>
    {
        public UintPairKindWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // Same two-index shape as EventMapWriter, but the second column targets Property
                // instead of Event.
                writer.WriteRid(Rows[i].First, MetadataTable.TypeDef);
                writer.WriteRid(Rows[i].Second, MetadataTable.Property);
            }
        }
    }

    internal sealed class ShortUintTripleWriter : RecordSerializerBase<Triple<PropertyAttributes, uint, uint>>
    {
        public ShortUintTripleWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // Same flags-then-string start as ShortUintPairWriter, but the final column is a
                // blob rather than a coded index.
                writer.WriteUInt16((ushort)Rows[i].First);
                writer.WriteString(Rows[i].Second);
                writer.WriteBlob(Rows[i].Third);
            }
        }
    }

    internal sealed class ShortTaggedComparer : ComparerBase<Triple<Region, uint, uint>>
    {
        public ShortTaggedComparer() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // The region is narrowed to 16 bits, followed by a Method row index and a coded
                // index of kind Item6.
                writer.WriteUInt16((ushort)Rows[i].First);
                writer.WriteRid(Rows[i].Second, MetadataTable.Method);
                writer.WriteCodedRid(Rows[i].Third, SizeKind.Item6);
            }
        }

        /// <summary>
        /// Only the Item6 coded index in Third decides order, so rows sharing it compare equal
        /// whatever their Method index.
        /// </summary>
        public override int Compare(Triple<Region, uint, uint> x, Triple<Region, uint, uint> y)
        {
            return Compare(x.Third, y.Third);
        }
    }

    internal sealed class UintTripleWriter : RecordSerializerBase<Triple<uint, uint, uint>>
    {
        public UintTripleWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // First is a TypeDef row index, and the next two columns are both written with
                // coded-index kind Item7.
                writer.WriteRid(Rows[i].First, MetadataTable.TypeDef);
                writer.WriteCodedRid(Rows[i].Second, SizeKind.Item7);
                writer.WriteCodedRid(Rows[i].Third, SizeKind.Item7);
            }
        }
    }

    internal sealed class UintSingleWriter : RecordSerializerBase<uint>
    {
        public UintSingleWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            // Each row is one uint written as a single string column.
            for (int i = 0; i < Length; i++)
                writer.WriteString(Rows[i]);
        }
    }

    internal sealed class UintRefWriter : RecordSerializerBase<uint>
    {
        public UintRefWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            // Same single blob column as UintListWriter.
            for (int i = 0; i < Length; i++)
                writer.WriteBlob(Rows[i]);
        }
    }

    internal sealed class QuadComparer : ComparerBase<Quadruple<EntryKind, uint, uint, uint>>
    {
        public QuadComparer() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // Four columns: a 16-bit kind, a coded index of kind Item8, a string column and a
                // ModuleRef row index. The Item8 coded index is also the Compare key.
                writer.WriteUInt16((ushort)Rows[i].First);
                writer.WriteCodedRid(Rows[i].Second, SizeKind.Item8);
                writer.WriteString(Rows[i].Third);
                writer.WriteRid(Rows[i].Fourth, MetadataTable.ModuleRef);
            }
        }

        public override int Compare(Quadruple<EntryKind, uint, uint, uint> x, Quadruple<EntryKind, uint, uint, uint> y)
        {
            return Compare(x.Second, y.Second);
        }
    }

    internal sealed class SequenceComparer : ComparerBase<Pair<uint, uint>>
    {
        /// <summary>
        /// Set from the writer at the start of each WriteEntries call, so it reflects the writer's
        /// most recent pass over this table. It stays at its default of zero until WriteEntries
        /// runs.
        /// </summary>
        internal int SourceIndex;

        public SequenceComparer() { }

        public override void WriteEntries(PairWriter writer)
        {
            // Reading it here, before any row is written, records the value at the start of these
            // rows rather than after them.
            SourceIndex = writer.SourceIndex;
            for (int i = 0; i < Length; i++)
            {
                // The row layout matches UintKeyComparer: a raw 32-bit value, then a Field row
                // index that is also the sort key.
                writer.WriteUInt32(Rows[i].First);
                writer.WriteRid(Rows[i].Second, MetadataTable.Field);
            }
        }

        public override int Compare(Pair<uint, uint> x, Pair<uint, uint> y)
        {
            return Compare(x.Second, y.Second);
        }
    }

    internal sealed class RecordWriter : RecordBase<Nonuple<ResourceKind, ushort, ushort, ushort, ushort, Flags2, uint, uint, uint>>
    {
        public RecordWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            // Writes exactly one record from Record, whatever the row count: a 32-bit kind, four
            // 16-bit values, 32-bit flags, then one blob and two string columns, in that order.
            writer.WriteUInt32((uint)Record.First);
            writer.WriteUInt16(Record.Second);
            writer.WriteUInt16(Record.Third);
            writer.WriteUInt16(Record.Fourth);
            writer.WriteUInt16(Record.Fifth);
            // Flags2 is widened through uint to a full 32-bit field.
            writer.WriteUInt32((uint)Record.Sixth);
            writer.WriteBlob(Record.Seventh);
            writer.WriteString(Record.Eighth);
            writer.WriteString(Record.Ninth);
        }
    }

    internal sealed class NineFieldWriter : RecordSerializerBase<Nonuple<ushort, ushort, ushort, ushort, Flags2, uint, uint, uint, uint>>
    {
        public NineFieldWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // Each of the Length rows has the same layout as RecordWriter without the leading
                // 32-bit kind, plus a trailing blob column.
                writer.WriteUInt16(Rows[i].First);
                writer.WriteUInt16(Rows[i].Second);
                writer.WriteUInt16(Rows[i].Third);
                writer.WriteUInt16(Rows[i].Fourth);
                writer.WriteUInt32((uint)Rows[i].Fifth);
                writer.WriteBlob(Rows[i].Sixth);
                writer.WriteString(Rows[i].Seventh);
                writer.WriteString(Rows[i].Eighth);
                writer.WriteBlob(Rows[i].Ninth);
            }
        }
    }

    internal sealed class TripleKeyWriter : RecordSerializerBase<Triple<Switch, uint, uint>>
    {
        public TripleKeyWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // The Switch value is written as 32 bits, unlike the enums narrowed to 16 bits
                // elsewhere.
                writer.WriteUInt32((uint)Rows[i].First);
                writer.WriteString(Rows[i].Second);
                writer.WriteBlob(Rows[i].Third);
            }
        }
    }

    internal sealed class QuintWriter : RecordSerializerBase<Quintuple<Stamp, uint, uint, uint, uint>>
    {
        public QuintWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // Stamp goes out as 32 bits, followed by a raw uint, two string columns and a
                // coded index of kind Item9.
                writer.WriteUInt32((uint)Rows[i].First);
                writer.WriteUInt32(Rows[i].Second);
                writer.WriteString(Rows[i].Third);
                writer.WriteString(Rows[i].Fourth);
                writer.WriteCodedRid(Rows[i].Fifth, SizeKind.Item9);
            }
        }
    }

    internal sealed class PairRecordWriter : RecordSerializerBase<Quadruple<uint, ValueFlags, uint, uint>>
    {
        public PairRecordWriter() { }

        public override void WriteEntries(PairWriter writer)
        {
            for (int i = 0; i < Length; i++)
            {
                // Ends with the same string and Item9 coded-index columns as QuintWriter, but has
                // only one string column, and ValueFlags is written as a 32-bit second field.
                writer.WriteUInt32(Rows[i].First);
                writer.WriteUInt32((uint)Rows[i].Second);
                writer.WriteString(Rows[i].Third);
                writer.WriteCodedRid(Rows[i].Fourth, SizeKind.Item9);
            }
        }
    }
}
