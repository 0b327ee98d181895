/*
 * Extends BinaryReader with helpers that skip bytes by seeking from the current position and read
 * two consecutive 32-bit values as a range.
 */
using System.IO;

namespace Metadata
{
  class BinaryRecordReader : BinaryReader
  {
    public BinaryRecordReader(Stream stream) : base(stream)
    {
    }

    protected void SkipBytes(int count)
    {
      // Moves relative to the current position, so the underlying stream must support seeking.
      long position = BaseStream.Seek(count, SeekOrigin.Current);
    }

    protected AddressRange ReadPair()
    {
      AddressRange range;
      // C# evaluates arguments left to right, so the first uint32 in the stream becomes the first
      // constructor argument.
      range = new AddressRange(ReadUInt32(), ReadUInt32());
      return range;
    }

  }

}
