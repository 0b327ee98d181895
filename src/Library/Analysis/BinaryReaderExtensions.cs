/*
 * Splits a BinaryReader's bytes into lines ended by CR LF and passes each line to a CommonTools
 * decoder, then trims NUL characters from the decoded text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelreza.RuntimeAnalyzer.Controls;

namespace Analysis;

internal static class BinaryReaderExtensions
{
    public static string ReadTrimmedLine(this BinaryReader reader)
    {
        string text = CommonTools.DecodeLine(ReadLineBytes(reader));
        // new char[1] holds one '\0', so Trim strips only NULs; ?. passes a null decoded value
        // through.
        return text?.Trim(new char[1]);
    }

    public static string ReadTrimmedStringLine(this BinaryReader reader)
    {
        string text = CommonTools.DecodeStringLine(ReadLineBytes(reader));
        return text?.Trim(new char[1]);
    }

    public static IList<byte> ReadLineBytes(this BinaryReader reader)
    {
        List<byte> list = new List<byte>();
        int pendingCarriageReturn = 0;
        IList<byte> result;
        while (true)
        {
            byte b;
            try
            {
                b = reader.ReadByte();
                // The CR is still added below, and it is dropped only if the next byte is LF.
                if (b == 13)
                {
                    pendingCarriageReturn = 1;
                }
                else if (pendingCarriageReturn == 1 && b == 10)
                {
                    pendingCarriageReturn = 0;
                    if (list.Count == 0)
                    {
                        continue;
                    }
                    // Drop the CR; the LF was never added. For bytes h, i, 13, 10 the list is h,
                    // i, 13 here and the result is h, i.
                    result = list.GetRange(0, list.Count - 1);
                    break;
                }
                else
                {
                    pendingCarriageReturn = 0;
                }
                list.Add(b);
            }
            catch (EndOfStreamException)
            {
                // At end of stream, return the bytes gathered so far, including any trailing CR,
                // or null if none were read.
                if (list.Count == 0)
                {
                    result = null;
                    break;
                }
                result = list;
                break;
            }
        }
        return result;
    }
}
