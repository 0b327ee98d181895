/*
 * Reads and writes table records in an archive. Each table has a fixed header (sort key, data
 * offset, root offset) that points to an encoded data block, and that block holds the offsets of
 * the table's file, subfolder and chunk lists, its name and its root. Those parts are loaded
 * lazily under a lock on the owning ArchiveFile, whose shared reader is repositioned and then
 * restored. Save must run before WriteHeader, because Save fills in the offsets that the header
 * records. ReferenceRecord is a small name/depth/size/aliases record that is read and written in
 * the same field order.
 */
using System;
using System.Collections.Generic;

namespace Metadata {
public class Table : System.IComparable
{
	/// <summary>
	/// Size of the three Int32 values written by WriteHeader, 3 × 4 = 12 bytes.
	/// </summary>
	public const int HeaderSize = 12;

	public readonly int Id;

	public readonly int SortKey;

	public readonly int Revision;

	[System.Flags]
	public enum TableOptions
	{
		DuplicateNames = 1
	}

	private int dataOffset;

	private int filesOffset;

	private int rootOffset;

	private int subfoldersOffset;

	private int chunksOffset;

	private int nameOffset;

	private TableOptions attributes;

	private int depth;

	public readonly FolderNode2 Container;

	private IndexSpec[] files;

	private ConstraintSpec[] subfolders;

	private ColumnSpec[] chunks;

	private RootFolder root;

	private string name;

	public readonly ArchiveFile Owner;

	public TableOptions Attributes
	{
		get
		{
			int result = (int)attributes;
			return (Table.TableOptions)result;
		}
	}

	/// <summary>
	/// Tables built in memory start at -1, and Save and WriteHeader both throw until this is set to
	/// a positive value.
	/// </summary>
	public int Depth
	{
		get
		{
			int result = depth;
			return result;
		}
		set
		{
			depth = value;
		}
	}

	/// <summary>
	/// Reads one header entry, then seeks to the data block for the seven encoded fields. It
	/// restores the stream position so the caller can read the next header entry. The lists
	/// themselves stay unloaded until a getter asks for them.
	/// </summary>
	internal Table(ArchiveFile file, ArchiveReader reader, int depth)
	{
		Owner = file;
		this.depth = depth;
		SortKey = reader.ReadInt32();
		dataOffset = reader.ReadInt32();
		rootOffset = reader.ReadInt32();
		long position = reader.BaseStream.Position;
		reader.BaseStream.Position = dataOffset;
		Id = reader.ReadEncodedInt();
		filesOffset = reader.ReadEncodedInt();
		Revision = reader.ReadEncodedInt();
		subfoldersOffset = reader.ReadEncodedInt();
		chunksOffset = reader.ReadEncodedInt();
		nameOffset = reader.ReadEncodedInt();
		attributes = (TableOptions)reader.ReadEncodedInt();
		reader.BaseStream.Position = position;
		Container = file.GetBlock(Id);
	}

	/// <summary>
	/// Builds a table from in-memory parts. Depth is -1, so the table cannot be saved until Depth
	/// is set. The archive's Revision grows by the number of relations.
	/// </summary>
	internal Table(ArchiveFile file, FolderNode2 container, int sortKey, ColumnSpec[] chunks, IndexSpec[] files, RelationSpec[] relations, ConstraintSpec[] subfolders, string name, TableOptions attributes, int revision)
	{
		Owner = file;
		this.name = name;
		this.files = files;
		this.subfolders = subfolders;
		this.chunks = chunks;
		this.attributes = attributes;
		depth = -1;
		SortKey = sortKey;
		Id = container.Id;
		Container = container;
		Revision = revision;
		ValidateRelations(relations);
		root = new RootFolder(file, relations);
		file.Revision += ((relations != null) ? relations.Length : 0);
		int num = ((files != null) ? files.Length : 0);
		// Up to 32 labels are compared pairwise, and larger sets use a dictionary. For labels
		// "a","b","a", the pair i=0, j=2 matches, so DuplicateNames is set and the scan stops.
		if (num <= 32)
		{
			for (int i = 0; i < num; i++)
			{
				string label = files[i].Label;
				for (int j = i + 1; j < num; j++)
				{
					if (files[j].Label == label)
					{
						this.attributes |= TableOptions.DuplicateNames;
						return;
					}
				}
			}
			return;
		}
		Dictionary<string, IndexSpec> dictionary = new Dictionary<string, IndexSpec>();
		IndexSpec[] array = files;
		foreach (IndexSpec value in array)
		{
			if (dictionary.ContainsKey(value.Label))
			{
				this.attributes |= TableOptions.DuplicateNames;
				break;
			}
			dictionary.Add(value.Label, value);
		}
	}

	/// <summary>
	/// Rejects negative counts and counts larger than the bytes left in the stream. For example,
	/// with a length of 100 and a position of 90, a count of 11 throws.
	/// </summary>
	private static int ReadCount(ArchiveReader reader)
	{
		int count = reader.ReadEncodedInt();
		if (count < 0 || count > reader.BaseStream.Length - reader.BaseStream.Position)
		{
			throw new ArchiveException();
		}
		return count;
	}

	/// <summary>
	/// A null array passes. Any entry equal to RelationSpec.Zero throws, and Patch values must not
	/// decrease, so Patch 3 after Patch 5 throws.
	/// </summary>
	private static void ValidateRelations(RelationSpec[] relations)
	{
		int num = -1;
		int num2 = -1;
		if (relations == null)
		{
			return;
		}
		for (int i = 0; i < relations.Length; i++)
		{
			RelationSpec relation = relations[i];
			if (relation.Equals(RelationSpec.Zero))
			{
				throw new ArchiveException();
			}
			if (relation.Patch < num)
			{
				throw new ArchiveException();
			}
			if (relation.Patch > num)
			{
				num2 = relation.Minor;
				num = relation.Patch;
			}
			else if (relation.Minor > num2)
			{
				num2 = relation.Minor;
			}
		}
	}

	internal void WriteHeader(ArchiveWriter writer)
	{
		// A nonzero dataOffset exists only after Save or when the table was read from an archive,
		// so calling this before Save fails.
		if (depth <= 0 || dataOffset == 0)
		{
			throw new InvalidOperationException();
		}
		// Same field order that the reading constructor expects.
		writer.Write(SortKey);
		writer.Write(dataOffset);
		writer.Write(rootOffset);
	}

	/// <summary>
	/// Each section's offset is the stream position just before its count is written. The data
	/// block is written last so it can record every offset, and dataOffset points at it. If name is
	/// null, nameOffset keeps its previous value.
	/// </summary>
	internal void Save(ArchiveFile file, ArchiveWriter writer)
	{
		if (depth <= 0)
		{
			throw new InvalidOperationException();
		}
		filesOffset = (int)writer.BaseStream.Position;
		int num = ((files != null) ? files.Length : 0);
		writer.WriteEncodedInt(num);
		for (int i = 0; i < num; i++)
		{
			files[i].WriteTo(file, writer);
		}
		// The archive's CachedPageCount grows by the number of files written.
		file.CachedPageCount += num;
		subfoldersOffset = (int)writer.BaseStream.Position;
		int num2 = ((subfolders != null) ? subfolders.Length : 0);
		writer.WriteEncodedInt(num2);
		for (int j = 0; j < num2; j++)
		{
			subfolders[j].WriteTo(writer);
		}
		chunksOffset = (int)writer.BaseStream.Position;
		int num3 = ((chunks != null) ? chunks.Length : 0);
		writer.WriteEncodedInt(num3);
		for (int k = 0; k < num3; k++)
		{
			chunks[k].WriteTo(writer);
		}
		if (name != null)
		{
			nameOffset = (int)writer.BaseStream.Position;
			writer.Write(name);
		}
		rootOffset = (int)writer.BaseStream.Position;
		root.WriteTo(file, writer);
		dataOffset = (int)writer.BaseStream.Position;
		writer.WriteEncodedInt(Id);
		writer.WriteEncodedInt(filesOffset);
		writer.WriteEncodedInt(Revision);
		writer.WriteEncodedInt(subfoldersOffset);
		writer.WriteEncodedInt(chunksOffset);
		writer.WriteEncodedInt(nameOffset);
		writer.WriteEncodedInt((int)attributes);
	}

	/// <summary>
	/// The lock serializes use of the Owner's shared reader across threads. Position is saved and
	/// restored so any read in progress elsewhere continues from the right place. A zero offset
	/// means the part is absent, so the method returns null.
	/// </summary>
	public RootFolder GetRoot()
	{
		lock (Owner)
		{
			if (root != null)
			{
				return root;
			}
			if (rootOffset == 0)
			{
				return null;
			}
			ArchiveReader reader = Owner.Reader;
			long position = reader.BaseStream.Position;
			reader.BaseStream.Position = rootOffset;
			root = RootFolder.Load(Owner, reader);
			reader.BaseStream.Position = position;
			return root;
		}
	}

	public IndexSpec[] GetFiles()
	{
		lock (Owner)
		{
			if (files != null)
			{
				return files;
			}
			if (filesOffset == 0)
			{
				return null;
			}
			ArchiveReader reader = Owner.Reader;
			long position = reader.BaseStream.Position;
			reader.BaseStream.Position = filesOffset;
			// The count is bounds-checked before the array is allocated, so a corrupt value cannot
			// request a huge array.
			int num = ReadCount(reader);
			files = new IndexSpec[num];
			for (int i = 0; i < num; i++)
			{
				files[i] = new IndexSpec(Owner, reader);
			}
			reader.BaseStream.Position = position;
			return files;
		}
	}

	public ConstraintSpec[] GetSubfolders()
	{
		lock (Owner)
		{
			if (subfolders != null)
			{
				return subfolders;
			}
			if (subfoldersOffset == 0)
			{
				return null;
			}
			ArchiveReader reader = Owner.Reader;
			long position = reader.BaseStream.Position;
			reader.BaseStream.Position = subfoldersOffset;
			int num = ReadCount(reader);
			subfolders = new ConstraintSpec[num];
			for (int i = 0; i < num; i++)
			{
				// Each constraint is given its index in the list.
				subfolders[i] = new ConstraintSpec(i, reader);
			}
			reader.BaseStream.Position = position;
			return subfolders;
		}
	}

	public ColumnSpec[] GetChunks()
	{
		lock (Owner)
		{
			if (chunks != null)
			{
				return chunks;
			}
			if (chunksOffset == 0)
			{
				return null;
			}
			ArchiveReader reader = Owner.Reader;
			long position = reader.BaseStream.Position;
			reader.BaseStream.Position = chunksOffset;
			int num = ReadCount(reader);
			chunks = new ColumnSpec[num];
			for (int i = 0; i < num; i++)
			{
				chunks[i] = new ColumnSpec(reader);
			}
			reader.BaseStream.Position = position;
			return chunks;
		}
	}

	public string GetName()
	{
		lock (Owner)
		{
			if (name != null)
			{
				return name;
			}
			if (nameOffset == 0)
			{
				return null;
			}
			// Reads at the offset directly and does not move the shared stream position itself.
			name = Owner.Reader.ReadStringAt(nameOffset);
			return name;
		}
	}

	/// <summary>
	/// Orders by SortKey in ascending order. Comparing instead of subtracting avoids overflow at
	/// extreme values. A non-Table argument throws at the cast.
	/// </summary>
	public int CompareTo(object obj)
	{
		Table other = (Table)obj;
		if (other.SortKey < SortKey)
		{
			return 1;
		}
		if (other.SortKey > SortKey)
		{
			return -1;
		}
		return 0;
	}

	public override string ToString()
	{
		string format = Messages.GetString(144250);
		// The format takes four arguments: depth, sort key, Id and container.
		object[] obj = new object[4] { depth, SortKey, Id, Container };
		return string.Format(format, obj);
	}
}
public struct ReferenceRecord
{
	public readonly string Name;

	public readonly int Depth;

	public readonly int Size;

	public readonly string[] Aliases;

	public ReferenceRecord(string name, int depth, string[] aliases, int size)
	{
		Name = name;
		Depth = depth;
		Size = size;
		// A null argument becomes an empty array, so WriteTo can always use Aliases.Length.
		Aliases = ((aliases != null) ? aliases : new string[0]);
	}

	internal ReferenceRecord(ArchiveFile file, ArchiveReader reader)
	{
		string name = reader.ReadString();
		Name = name;
		int num = reader.ReadEncodedInt();
		Depth = num;
		int num2 = reader.ReadEncodedInt();
		Size = num2;
		int num3 = reader.ReadEncodedInt();
		// Same bound as ReadCount, which rejects negative alias counts and counts larger than the
		// remaining bytes.
		if (num3 < 0 || num3 > reader.BaseStream.Length - reader.BaseStream.Position)
		{
			throw new ArchiveException();
		}
		Aliases = new string[num3];
		for (int i = 0; i < num3; i++)
		{
			Aliases[i] = reader.ReadString();
		}
	}

	/// <summary>
	/// Writes the fields in the exact order the reading constructor consumes them.
	/// </summary>
	internal void WriteTo(ArchiveFile file, ArchiveWriter writer)
	{
		writer.Write(Name);
		writer.WriteEncodedInt(Depth);
		writer.WriteEncodedInt(Size);
		writer.WriteEncodedInt(Aliases.Length);
		string[] array = Aliases;
		foreach (string val in array)
		{
			writer.Write(val);
		}
	}

	public override string ToString()
	{
		return string.Format(Messages.GetString(144303), Name, Depth, Size);
	}
}
}
