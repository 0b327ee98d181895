namespace Metadata {
    /// <summary>
    /// Writes the pairs as two TypeDef table indexes each, First then Second, and can order them
    /// through Compare.
    /// </summary>
    sealed class UIntPairComparer : ComparerBase<Pair<uint, uint>> {
        public override void WriteTo (PairWriter writer)
        {
            for (int i = 0; i < length; i++) {
                writer.WriteTableIndex(rows[i].First, MetadataTable.TypeDef);
                writer.WriteTableIndex(rows[i].Second, MetadataTable.TypeDef);
            }
        }

        public override int Compare (Pair<uint, uint> x, Pair<uint, uint> y)
        {
            // Only First is compared, so pairs with equal First and different Second compare as
            // equal (0).
            return CompareValues(x.First, y.First);
        }
    }

    internal sealed class UShortRecordSerializer : RecordSerializerBase<Quadruple<ushort, RecordTag, uint, uint>> {
        public override void WriteTo (PairWriter writer)
        {
            // Only the first length entries of rows are written, and each row becomes four fields
            // in member order.
            for (int i = 0; i < length; i++) {
                writer.WriteUInt16(rows[i].First);
                // The RecordTag is cast to ushort, so it takes 16 bits, the same as First.
                writer.WriteUInt16((ushort) rows[i].Second);
                writer.WriteCodedIndex(rows[i].Third, SizeKind.Item12);
                writer.WriteHeapIndex(rows[i].Fourth);
            }
        }
    }

    sealed class PairMarkerSerializer : RecordSerializerBase<Pair<uint, uint>> {
        public override void WriteTo (PairWriter writer)
        {
            for (int i = 0; i < length; i++) {
                // First is written as a coded index of kind Item7, and Second through
                // WriteDataIndex.
                writer.WriteCodedIndex(rows[i].First, SizeKind.Item7);
                writer.WriteDataIndex(rows[i].Second);
            }
        }
    }

    sealed class PairFlagSerializer : RecordSerializerBase<Pair<uint, uint>> {
        public override void WriteTo (PairWriter writer)
        {
            for (int i = 0; i < length; i++) {
                // First goes out as a GenericParam table index, and Second as a coded index of
                // kind Item0.
                writer.WriteTableIndex(rows[i].First, MetadataTable.GenericParam);
                writer.WriteCodedIndex(rows[i].Second, SizeKind.Item0);
            }
        }
    }
}
