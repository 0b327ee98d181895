/*
 * Turns one tab-separated line of the event-handler-rooted objects section into an address: the
 * first field is converted by Utility.FromHexString and the long result is cast to ulong, and any
 * later fields are ignored.
 */
namespace Analysis
{
    using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;
    using System;

    internal sealed class ObjectAddressEntry
    {

        private ulong address;

        public ObjectAddressEntry(

        string line )
        {
            if ( line.StartsWith( "[" ) ) { throw new ArgumentException( line );
            }
            if ( line.StartsWith( "[" ) ) { throw new ArgumentException( line );
            }
            string[] words = ( line ).Split( '\t' );
            Address = ( ulong ) FromHex( words[ 0 ] );
        }

        public ulong Address {
            get { return this.address; }
            set { this.address = value; }
        }

        private static long FromHex(string text) {return Utility.FromHexString(text);}

    }
}
