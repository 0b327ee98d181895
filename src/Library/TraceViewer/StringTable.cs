/*
 * Loads a byte pool once from an embedded resource through ResourceDecoder.DecodeWithFallback and
 * reads length-prefixed UTF-16 strings from it by byte offset. Other classes pass fixed offsets to
 * ReadString to get display names.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace TraceViewer
{
	internal class StringTable
	{
	
		internal static readonly byte[] Pool;

		static StringTable()
		{
			if( Pool == null )
			{
				// The resource name is stored Base64-encoded and is turned back into UTF-8 text
				// before the manifest lookup.
				string resourceName = "UGVyZmluaXR5LlNwZWVkVHJhY2UuVHJhY2VBbmFseXplciQ=";

				byte[] resourceNameBytes = System.Convert.FromBase64String( resourceName );
				resourceName = System.Text.Encoding.UTF8.GetString( resourceNameBytes, 0, resourceNameBytes.Length );
				Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream( resourceName );
				Pool = Profiling.ResourceDecoder.DecodeWithFallback( 97L, stream );
			}

		}

		internal static string ReadString( int offset )
		{
			int length = 0;

			// The prefix is read from the top bits: a clear high bit means one length byte (0 to
			// 127), bits 10 mean two bytes, and bits 11 mean four bytes; for example, 0x81 0x02
			// gives (0x01 << 8) | 0x02 = 258 bytes, which is 129 characters.
			if( ( StringTable.Pool[ offset ] & 0x80 ) == 0 )
			{
				length = StringTable.Pool[ offset ];
				offset ++;
			}
			else if( ( StringTable.Pool[ offset ] & 0x40 ) == 0 )
			{
				length = ( StringTable.Pool[ offset ] & 0x7f ) << 8;
				length |= StringTable.Pool[ offset + 1 ];
				offset += 2;
			}
			else 
			{
				length = ( StringTable.Pool[ offset ] & 0x3f ) << 24;
				length |= StringTable.Pool[ offset + 1 ] << 16;
				length |= StringTable.Pool[ offset + 2 ] << 8;
				length |= StringTable.Pool[ offset + 3 ];
				offset += 4;
			}
			// A zero length returns string.Empty without reading past the prefix.
			if ( length < 1) return string.Empty;
			
			string sout = System.Text.Encoding.Unicode.GetString( StringTable.Pool, offset, length );
		    // Interning lets repeated reads of the same offset share a single string instance.
		    return string.Intern( sout ); 
		}
	}
}
