using System;

namespace IPTraceRemoteObject
{
    /// <summary>
    /// az ApplicationPool-t ezzel a clashal adjuk at
    /// </summary>
    public class AppPoolEntity
    {
        /// <summary>
        /// Leaves every property at its default: null strings and AutoStart false.
        /// </summary>
        public AppPoolEntity()
        {
        }



        /// <summary>
        /// konstruktor, -amibol string-be konvertalunk
        /// fgv-t hivjuk, ez a clsss miatt szukseges
        /// </summary>
        public AppPoolEntity(string s)
        {
            // The record expects five tab-separated fields in the order Name, AutoStart, Runtime,
            // IdentityType, UserName. With fewer fields, indexing throws IndexOutOfRangeException.
            // A null argument throws before the split.
            string[] tmp_sarray = s.ToString().Split('\t');
            Name = tmp_sarray[0];
            try
            {
                // If the text does not parse as a bool, the exception is swallowed and AutoStart
                // keeps false. Parsing is case-insensitive, for example "True" or "false".
                AutoStart = bool.Parse(tmp_sarray[1]);
            }
            catch { }
            Runtime = tmp_sarray[2];
            IdentityType = tmp_sarray[3];
            UserName = tmp_sarray[4];
        }


        /// <summary>
        /// app pool neve
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// App pool automatikus app pool inditas
        /// </summary>
        public bool AutoStart { get; set; }

        /// <summary>
        /// framework verziója
        /// </summary>
        public string Runtime { get; set; }

        public string IdentityType { get; set; }

        /// <summary>
        /// username
        /// </summary>
        public string UserName { get; set; }


        /// <summary>
        /// tab-ekkel elvalasztott oszlopnevek sorban
        /// </summary>
        public static string GetHeaderInfo()
        {
            return "Name" + "\t" + "AutoStart" + "\t" + "Runtime" + "\t" + "{IdentityType}" + "\t" + "UserName";
        }

        public override string ToString()
        {
            // Produces the same field order the string constructor reads, so ToString output can
            // be parsed back. A tab inside any value would shift the fields.
            return (Name + "\t" + AutoStart + "\t" + Runtime + "\t" + IdentityType + "\t" + UserName);
        }
    }
}
