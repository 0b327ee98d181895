/*
 * Turns one tab-separated line of the event-handler-rooted types section into a type name and a
 * count: the name is the first field, and the count is the second field converted by
 * Utility.FromHexString and cast to int.
 */
namespace Analysis
{
    using Pelreza.SpeedTracePro.TraceAnalyzer.Contents.Views.DetailViews.SystemEvents.Helper;
    using System;

    internal sealed class EventHandlerTypeEntry
    {

        private string type;

        private int count;

        public EventHandlerTypeEntry(

        string line )
        {
            // A line starting with '[' throws ArgumentException, which
            // ParseEventHandlerRootedTypes catches and reports as false; a line without a tab
            // fails at words[1] instead.
            if ( line.StartsWith( "[" ) ) { throw new ArgumentException( line );
            }
            if ( line.StartsWith( "[" ) ) { throw new ArgumentException( line );
            }
            string[] words = ( line ).Split( '\t' );
            Type = words[ 0 ];
            Count = ( int ) FromHex( words[ 1 ] );
        }

        public string Type {
            get { return this.type; }
            set { this.type = value; }
        }

        public int Count {
            get { return this.count; }
            set { this.count = value; }
        }

        private static long FromHex(string text) {return Utility.FromHexString(text);}

    }
}
