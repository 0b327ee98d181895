/*
 * Parses a semicolon-separated name=value string into the shared entries map, copies that map
 * between interpreters, and runs Execute behind a depth counter that blocks re-entry.
 */
using System;

namespace Charting
{
    internal partial class CommandInterpreter
    {
        internal void Parse(string val)
        {
            entries.Clear();
            if (string.IsNullOrEmpty(val))
            {
                return;
            }
            // The whole input is trimmed and lowercased first, so stored names and values are
            // lowercase; e.g. "Width=5; COLOR" yields width→"5" and color→"".
            string lowerCase = val.Trim().ToLower();
            string[] propertyPairs = lowerCase.Split(new[] { ';' });
            foreach (var propertyNameAndValue in propertyPairs)
            {
                // A limit of 2 keeps any further '=' inside the value.
                string[] pair = propertyNameAndValue.Split(new[] { '=' }, 2);
                string propertyName = pair[0].Trim();
                if (string.IsNullOrWhiteSpace(propertyName))
                {
                    continue;
                }
                string propertyValue = string.Empty;
                if (pair.Length > 1)
                {
                    propertyValue = pair[1].Trim();
                }

                // A repeated name overwrites its earlier value.
                entries[propertyName] = propertyValue;
            }
        }

        internal void CopyFrom(CommandInterpreter source)
        {
            // Self-copy must be skipped because Clear would otherwise empty the source before it
            // is read.
            if (ReferenceEquals(source, this))
            {
                return;
            }
            this.entries.Clear();
            foreach (var entry in source.entries)
            {
                this.entries[entry.Key] = entry.Value;
            }
        }

        internal int LoadNonReentrant(Canvas g, int maxWidth)
        {
            // A nested call made while Execute runs returns 0 without executing.
            if (loadDepth > 0)
            {
                return 0;
            }

            loadDepth++;
            try
            {
                return Execute(g, maxWidth);
            }
            finally
            {
                // Runs even if Execute throws, so later calls are not blocked.
                loadDepth--;
            }
        }
    }
}
