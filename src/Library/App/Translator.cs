using System;
using System.Collections.Generic;
using System.IO;

namespace App
{
    /// <summary>
    /// Puts a view's message texts into the user's language from a translation table (one
    /// "text=translation" a line); a text the table lacks, or a missing table, stays as it is.
    /// The arguments are then put into the text.
    /// </summary>
    public class Translator
    {
        private readonly string source;
        private Dictionary<string, string> table;

        public Translator(string source)
        {
            this.source = source;
        }

        public string TranslationTableRelativePath { get; set; }

        public string Translate(string text, params object[] args)
        {
            string translated;
            if (text != null && Table.TryGetValue(text, out translated))
                text = translated;
            if (args == null || args.Length == 0 || text == null)
                return text;
            try
            {
                return string.Format(text, args);
            }
            catch (FormatException)
            {
                return text;
            }
        }

        private Dictionary<string, string> Table
        {
            get
            {
                if (table != null)
                    return table;
                table = new Dictionary<string, string>();
                try
                {
                    if (!string.IsNullOrEmpty(TranslationTableRelativePath) && File.Exists(TranslationTableRelativePath))
                    {
                        foreach (string line in File.ReadAllLines(TranslationTableRelativePath))
                        {
                            int split = line.IndexOf('=');
                            if (split > 0)
                                table[line.Substring(0, split)] = line.Substring(split + 1);
                        }
                    }
                }
                catch (IOException)
                {
                }
                return table;
            }
        }
    }
}
