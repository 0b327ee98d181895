/*
 * Defines small metadata records that each read themselves from an ArchiveReader and write
 * themselves to an ArchiveWriter in the same field order, so a value written by WriteTo can be
 * read back by the matching internal constructor. Folder2 groups FieldValue and RankedTitle
 * records, writing a format number followed by count-prefixed lists of each. ConstraintSpec's
 * reader also accepts an optional trailing block that it skips, and its Id comes from the caller
 * rather than the stream. ToString on each type fills a message template looked up by number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Metadata
{
    public class ConstraintSpec
    {
        /// <summary>
        /// Id is not part of the stored form: the reading constructor takes it as an argument and
        /// WriteTo does not write it.
        /// </summary>
        public int Id;

        public int Level;

        public ConstraintSpec.FrameKind Kind;

        public int Offset;

        public int Length;

        /// <summary>
        /// Length is left at zero here until SetLength is called.
        /// </summary>
        public ConstraintSpec(int id, int level, ConstraintSpec.FrameKind kind, int offset)
        {
            this.Id = id;
            this.Level = level;
            this.Kind = kind;
            this.Offset = offset;
        }

        internal ConstraintSpec(int id, ArchiveReader reader)
        {
            this.Id = id;

            // The first compact integer packs the kind into its low six bits and uses bit 64 to
            // mark an extra block; for example, 66 gives Kind Secondary (2) with an extra block
            // present.
            int flags = reader.ReadCompactInt();

            this.Kind = (ConstraintSpec.FrameKind)(flags & 63);
            this.Level = reader.ReadCompactInt();
            this.Offset = reader.ReadCompactInt();
            this.Length = reader.ReadCompactInt();

            bool hasNoExtra = (flags & 64) == 0;

            // The extra block is a 16-bit length followed by that many bytes, which are skipped by
            // moving the stream position rather than parsed. This skip has to come after Length is
            // read so that the next record starts at the right place.
            if (!hasNoExtra)
            {
                int extraLength = reader.ReadInt16();

                reader.BaseStream.Position += extraLength;
            }
        }

        public void SetLength(int length)
        {
            this.Length = length;
        }

        internal void WriteTo(ArchiveWriter writer)
        {
            // Kind is written as the whole flags value, so bit 64 is not set and no extra block
            // follows. Kind values up to 63 keep the low-bit layout that the reader expects.
            writer.WriteCompactInt((int)this.Kind);
            writer.WriteCompactInt(this.Level);
            writer.WriteCompactInt(this.Offset);
            writer.WriteCompactInt(this.Length);
        }

        public override string ToString()
        {
            string format = Messages.GetCode(143753);

            object[] args = new object[] { this.Id, this.Level, this.Kind, this.Offset, this.Length };

            string text = string.Format(format, args);

            return text;
        }

        public enum FrameKind : int
        {
            Primary = 1,

            Secondary = 2,

            Tertiary = 3,

            Quaternary = 4
        }
    }

    public struct IndexSpec
    {
        public readonly int Id;

        public readonly string Label;

        public readonly int Index;

        public IndexSpec(int id, string name, int index)
        {
            this.Id = id;
            this.Label = name;
            this.Index = index;
        }

        internal IndexSpec(ArchiveFile file, ArchiveReader reader)
        {
            // Reads Id, Label and Index in the same order that WriteTo writes them.
            this.Id = reader.ReadCompactInt();
            this.Label = reader.ReadString();
            this.Index = reader.ReadCompactInt();
        }

        internal void WriteTo(ArchiveFile file, ArchiveWriter writer)
        {
            writer.WriteCompactInt(this.Id);
            writer.Write(this.Label);
            writer.WriteCompactInt(this.Index);
        }

        public override string ToString()
        {
            // Index is shown one lower than its stored value, so a stored 1 displays as 0.
            string text = string.Format(Messages.GetCode(143816), this.Label, this.Id, this.Index - 1);

            return text;
        }
    }

    public struct FieldValue
    {
        public readonly string Name;

        public readonly string Value;

        public readonly FieldValue.ValueKind Kind;

        public FieldValue(string name, string value, FieldValue.ValueKind kind)
        {
            this.Name = name;
            this.Value = value;
            this.Kind = kind;
        }

        internal FieldValue(ArchiveReader reader)
        {
            this.Name = reader.ReadString();
            this.Value = reader.ReadString();
            // Kind is stored as a single byte, matching the byte-backed ValueKind enum.
            this.Kind = (FieldValue.ValueKind)reader.ReadByte();
        }

        internal void WriteTo(ArchiveWriter writer)
        {
            writer.Write(this.Name);
            writer.Write(this.Value);
            writer.Write((byte)this.Kind);
        }

        public override string ToString()
        {
            string text = string.Format(Messages.GetCode(143871), this.Name, this.Value, this.Kind);

            return text;
        }

        public enum ValueKind : byte
        {
            Unspecified = 0,

            Required = 1,

            Optional = 2
        }
    }

    public struct RankedTitle
    {
        public readonly int Rank;

        public readonly string Title;

        public RankedTitle(int rank, string value)
        {
            this.Rank = rank;
            this.Title = value;
        }

        internal RankedTitle(ArchiveReader reader)
        {
            // Rank is read as a compact integer and then Title as a string, the order WriteTo
            // uses.
            this.Rank = reader.ReadCompactInt();
            this.Title = reader.ReadString();
        }

        internal void WriteTo(ArchiveWriter writer)
        {
            writer.WriteCompactInt(this.Rank);
            writer.Write(this.Title);
        }

        public override string ToString()
        {
            string text = string.Format(Messages.GetCode(143932), this.Rank, this.Title);

            return text;
        }
    }

    public struct ColumnSpec
    {
        public readonly int Rank;

        public readonly int Id;

        public ColumnSpec(int rank, int id)
        {
            this.Rank = rank;
            this.Id = id;
        }

        internal ColumnSpec(ArchiveReader reader)
        {
            // Rank comes before Id here and in WriteTo, and both are compact integers.
            this.Rank = reader.ReadCompactInt();
            this.Id = reader.ReadCompactInt();
        }

        internal void WriteTo(ArchiveWriter writer)
        {
            writer.WriteCompactInt(this.Rank);
            writer.WriteCompactInt(this.Id);
        }

        public override string ToString()
        {
            string text = string.Format(Messages.GetCode(143979), this.Rank, this.Id);

            return text;
        }
    }

    public class Folder2
    {
        public readonly int Format;

        private List<FieldValue> entries = new List<FieldValue>();

        private List<RankedTitle> titles = new List<RankedTitle>();

        public Folder2(int format)
        {
            this.Format = format;
        }

        internal Folder2(ArchiveReader reader)
        {
            this.Format = reader.ReadCompactInt();

            // A count comes before each list, and a count of zero or less reads no items.
            int entryCount = reader.ReadCompactInt();

            for (int i = 0; i < entryCount; i++)
            {
                this.entries.Add(new FieldValue(reader));
            }

            int titleCount = reader.ReadCompactInt();

            for (int i = 0; i < titleCount; i++)
            {
                this.titles.Add(new RankedTitle(reader));
            }
        }

        internal void AddEntry(string name, string value, FieldValue.ValueKind kind)
        {
            this.entries.Add(new FieldValue(name, value, kind));
        }

        /// <summary>
        /// Returns a new array copy, so callers cannot add to or reorder the internal list;
        /// additions go through AddEntry.
        /// </summary>
        public FieldValue[] Entries
        {
            get
            {
                FieldValue[] copy = new FieldValue[this.entries.Count];

                this.entries.CopyTo(copy, 0);

                FieldValue[] result = copy;

                return result;
            }
        }

        internal void AddTitle(int rank, string value)
        {
            this.titles.Add(new RankedTitle(rank, value));
        }

        /// <summary>
        /// Like Entries, this returns a copy; titles are added only through AddTitle.
        /// </summary>
        public RankedTitle[] Titles
        {
            get
            {
                RankedTitle[] copy = new RankedTitle[this.titles.Count];

                this.titles.CopyTo(copy, 0);

                RankedTitle[] result = copy;

                return result;
            }
        }

        /// <summary>
        /// Writes in exactly the order the reading constructor reads: format, entry count, entries,
        /// title count, titles.
        /// </summary>
        internal void WriteTo(ArchiveWriter writer)
        {
            writer.WriteCompactInt(this.Format);
            writer.WriteCompactInt(this.entries.Count);

            foreach (FieldValue entry in this.entries)
            {
                entry.WriteTo(writer);
            }

            writer.WriteCompactInt(this.titles.Count);

            foreach (RankedTitle title in this.titles)
            {
                title.WriteTo(writer);
            }
        }

        public override string ToString()
        {
            string text = string.Format(Messages.GetCode(144026), this.Format);

            return text;
        }
    }
}
