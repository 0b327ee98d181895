using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Pelreza.Shared.Deobfuscation
{
    /// <summary>
    /// A de-obfuscation map read from a text file (Help > De-Obfuscation - Browse Map File): one renamed item a
    /// line, "obfuscated name" and "original name" separated by a tab or '='; lines starting with '#' are
    /// comments. A qualified name the map lacks as a whole is mapped part by part (namespace, class, method).
    /// </summary>
    public sealed class Deobfuscator : IDeobfuscation
    {
        private readonly Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.Ordinal);

        private Deobfuscator()
        {
        }

        /// <summary>The map in <paramref name="mapFile"/>; an empty map when the file is missing.</summary>
        public static Deobfuscator Create(FileInfo mapFile)
        {
            var map = new Deobfuscator();
            if (mapFile == null || !mapFile.Exists)
            {
                return map;
            }

            foreach (string raw in File.ReadAllLines(mapFile.FullName))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int split = line.IndexOf('\t');
                if (split < 0)
                {
                    split = line.IndexOf('=');
                }
                if (split <= 0)
                {
                    continue;
                }
                string obfuscated = line.Substring(0, split).Trim();
                string original = line.Substring(split + 1).Trim();
                if (obfuscated.Length > 0 && original.Length > 0)
                {
                    map.names[obfuscated] = original;
                }
            }
            return map;
        }

        public int Count => names.Count;

        public string Deobfuscate(string qualifiedName)
        {
            if (string.IsNullOrEmpty(qualifiedName) || names.Count == 0)
            {
                return qualifiedName;
            }
            string original;
            if (names.TryGetValue(qualifiedName, out original))
            {
                return original;
            }
            return string.Join(".", qualifiedName.Split('.').Select(part => names.TryGetValue(part, out string name) ? name : part));
        }
    }
}
