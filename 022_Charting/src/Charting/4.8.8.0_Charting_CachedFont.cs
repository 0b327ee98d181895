/*
 * Turns font requests into shared CachedFont objects and hands out per-character glyph bitmaps
 * from them. GetFont normalizes the requested name through ParseFontName and builds a key from the
 * name, index, style and size. It then either returns a cached instance or loads the font. A name
 * ending in a recognized extension is loaded as a file, tried in the search-path directories, as a
 * web-mapped path and as the raw path. Any other name becomes a system font looked up by family
 * name. Static tables are guarded by a lock on the type and each instance's glyph table by a lock
 * on that instance. Passing a log StringBuilder skips cache reads, records each decision as text
 * and never writes fontCache.
 */
namespace Charting {
    internal class CachedFont : ResourceNode {
        /// <summary>
        /// Directories that GetFont combines with a relative font file name, tried in list order;
        /// filled once by the static constructor.
        /// </summary>
        internal static System.Collections.ArrayList FontSearchPaths;
        /// <summary>
        /// Maps the composite key string built in GetFont to its CachedFont; written only when
        /// GetFont is called without a log.
        /// </summary>
        private static System.Collections.Hashtable fontCache;
        /// <summary>
        /// Keyed by the parsed file name, each value is either a loaded PrivateFontCollection or
        /// the DateTime of the last failed load, which GetFont uses to hold off retries.
        /// </summary>
        private static System.Collections.Hashtable fileCollections;
        private System.Drawing.Font font;
        /// <summary>
        /// Chooses the default render mode in Find (1 when true, 0 when false) for callers passing
        /// an unsupported mode.
        /// </summary>
        private bool smoothGlyphs;
        /// <summary>
        /// Left edge of the measured bounds of a sample string, truncated to an int and passed to
        /// every GlyphBitmap this font creates.
        /// </summary>
        private int leftOffset;
        /// <summary>
        /// Builds FontSearchPaths in a fixed order: tokens of one environment variable, then a
        /// fonts subfolder under a second variable, under the system folder's parent and under a
        /// third variable, then one under the application base directory. Each source sits in its
        /// own try so a failure drops only that source.
        /// </summary>
        static CachedFont() {
            FontSearchPaths = new System.Collections.ArrayList();
            fontCache = new System.Collections.Hashtable();
            fileCollections = new System.Collections.Hashtable();
            try {
                string pathList = System.Environment.GetEnvironmentVariable(StringTable.GetMessage(30702));
                if (pathList != null) {
                    MathUtil.PathTokenizer tokenizer = new MathUtil.PathTokenizer(pathList);
                    string token;
                    // Tokens are split on the platform path separator and trimmed; duplicates
                    // within this list are kept.
                    while ((token = tokenizer.NextToken(System.IO.Path.PathSeparator)) != null) {
                        FontSearchPaths.Add(token.Trim());
                    }
                }
            } catch (System.Exception) {
            }
            string environmentFonts;
            try {
                environmentFonts = System.Environment.GetEnvironmentVariable(StringTable.GetMessage(30719));
                if (environmentFonts != null) {
                    environmentFonts = System.IO.Path.Combine(environmentFonts.Trim(), StringTable.GetMessage(30740));
                    FontSearchPaths.Add(environmentFonts);
                }
            } catch (System.Exception) {
                // Cleared so the duplicate checks further down treat this source as absent.
                environmentFonts = null;
            }
            string systemFonts;
            try {
                // GetDirectoryName takes the parent of the system folder, and the fonts subfolder
                // is then appended to that parent.
                systemFonts = System.IO.Path.GetDirectoryName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System));
                if (systemFonts != null) {
                    systemFonts = System.IO.Path.Combine(systemFonts.Trim(), StringTable.GetMessage(30740));
                    // Compared case-insensitively through ToLower so the same directory is not
                    // added twice.
                    if (environmentFonts == null || environmentFonts.ToLower() != systemFonts.ToLower()) {
                        FontSearchPaths.Add(systemFonts);
                    }
                }
            } catch (System.Exception) {
                systemFonts = null;
            }
            try {
                string rootFonts = System.Environment.GetEnvironmentVariable(StringTable.GetMessage(30751));
                if (rootFonts != null) {
                    rootFonts = System.IO.Path.Combine(rootFonts.Trim(), StringTable.GetMessage(30740));
                    if (environmentFonts == null || rootFonts.ToLower() != environmentFonts.ToLower()) {
                        // Added only if it matches neither of the two earlier directories; the
                        // first token list is not compared.
                        if (systemFonts == null || rootFonts.ToLower() != systemFonts.ToLower()) {
                            FontSearchPaths.Add(rootFonts);
                        }
                    }
                }
            } catch (System.Exception) {
            }
            try {
                string baseDirectory = System.AppDomain.CurrentDomain.BaseDirectory;
                if (baseDirectory != null) {
                    // BaseDirectory normally ends in a separator, so GetDirectoryName just drops
                    // that separator and the subfolder lands inside the base directory itself.
                    FontSearchPaths.Add(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(baseDirectory), StringTable.GetMessage(30740)));
                }
            } catch (System.Exception) {
            }
        }
        /// <summary>
        /// Per-instance glyph table keyed by the int built in Find; read and written only under
        /// lock(this).
        /// </summary>
        private System.Collections.Hashtable glyphCache = new System.Collections.Hashtable();
        /// <summary>
        /// Derives integer metrics from the family's design units scaled by font.Size over the em
        /// height: Tag gets the rounded ascent, Rank the ceiling of the descent, Weight the ceiling
        /// of the line spacing. For example a 16-pixel font with em 2048, ascent 1536 and descent
        /// 512 gives Tag 12 and Rank 4.
        /// </summary>
        private CachedFont(System.Drawing.Font font, string name, double size) {
            this.font = font;
            System.Drawing.FontFamily family = font.FontFamily;
            Tag = (int)MathUtil.Round(family.GetCellAscent(font.Style) * font.Size / family.GetEmHeight(font.Style));
            base.Rank = (int)System.Math.Ceiling((double)(family.GetCellDescent(font.Style) * font.Size / family.GetEmHeight(font.Style)));
            base.Weight = (int)System.Math.Ceiling((double)(family.GetLineSpacing(font.Style) * font.Size / family.GetEmHeight(font.Style)));
            System.Drawing.RectangleF bounds = TextMeasurer.MeasureTextBounds(font, StringTable.GetMessage(30764), System.Drawing.Text.TextRenderingHint.AntiAliasGridFit);
            leftOffset = (int)bounds.Left;
            // Converts the pixel size back to points; a 12-point request was created at 16 pixels,
            // so 16 * 72 / 96 = 12.
            double pointSize = font.Size * 72d / 96d;
            // Smoothing is on from 15 points up, and for bold fonts from 8 points; for example
            // bold 10 points gives true and regular 10 points gives false. A NaN size fails both
            // comparisons and ends false.
            if (!(pointSize >= 15d)) {
                if (font.Bold) {
                    smoothGlyphs = pointSize >= 8d;
                } else {
                    smoothGlyphs = false;
                }
            } else {
                smoothGlyphs = true;
            }
        }
        /// <summary>
        /// Sums the Payload lengths of every glyph entry in every cached font, counting entries
        /// with a null payload as zero. The type lock is taken first and each instance lock inside
        /// it.
        /// </summary>
        internal static int CountCachedChars() {
            lock (typeof(CachedFont)) {
                int total = 0;
                System.Collections.IEnumerator fonts = fontCache.Values.GetEnumerator();
                while (fonts.MoveNext()) {
                    CachedFont cachedFont = (CachedFont)fonts.Current;
                    // Find guards each glyph cache with its own instance lock.
                    lock (cachedFont) {
                        System.Collections.IEnumerator entries = cachedFont.glyphCache.Values.GetEnumerator();
                        while (entries.MoveNext()) {
                            ResourceEntry entry = (ResourceEntry)entries.Current;
                            if (entry.Payload != null) {
                                total += entry.Payload.Length;
                            }
                        }
                    }
                }
                return total;
            }
        }
        internal static int CountCachedFonts() {
            lock (typeof(CachedFont)) {
                // fileCollections also holds the DateTime markers of failed loads, so those are
                // counted here too.
                return fontCache.Count + fileCollections.Count;
            }
        }
        /// <summary>
        /// Matches the lowercased name against twelve alias strings and rewrites each match to one
        /// of three family strings with a second argument from 0 to 3; names that match nothing
        /// keep their text. A log line is written only when the resulting text differs from the
        /// name passed in.
        /// </summary>
        private static TaggedText ParseFontName(string name, int index, int style, System.Text.StringBuilder log) {
            TaggedText parsed = new TaggedText(name, index, style);
            string lower = parsed.Text.ToLower();
            if (lower.Equals(StringTable.GetMessage(29930))) {
                parsed.SetText(StringTable.GetMessage(21130), 0);
            } else if (lower.Equals(StringTable.GetMessage(29949))) {
                parsed.SetText(StringTable.GetMessage(21130), 1);
            } else if (lower.Equals(StringTable.GetMessage(29972))) {
                parsed.SetText(StringTable.GetMessage(21130), 2);
            } else if (lower.Equals(StringTable.GetMessage(29993))) {
                parsed.SetText(StringTable.GetMessage(21130), 3);
            } else if (lower.Equals(StringTable.GetMessage(30016))) {
                parsed.SetText(StringTable.GetMessage(30039), 3);
            } else if (lower.Equals(StringTable.GetMessage(30070))) {
                parsed.SetText(StringTable.GetMessage(30039), 1);
            } else if (lower.Equals(StringTable.GetMessage(30093))) {
                parsed.SetText(StringTable.GetMessage(30039), 2);
            } else if (lower.Equals(StringTable.GetMessage(30114))) {
                parsed.SetText(StringTable.GetMessage(30039), 0);
            } else if (lower.Equals(StringTable.GetMessage(30133))) {
                parsed.SetText(StringTable.GetMessage(30154), 3);
            } else if (lower.Equals(StringTable.GetMessage(30177))) {
                parsed.SetText(StringTable.GetMessage(30154), 1);
            } else if (lower.Equals(StringTable.GetMessage(30198))) {
                parsed.SetText(StringTable.GetMessage(30154), 2);
            } else if (lower.Equals(StringTable.GetMessage(30217))) {
                parsed.SetText(StringTable.GetMessage(30154), 0);
            }
            if (log != null && name != parsed.Text) {
                string[] parts = new string[5];
                parts[0] = StringTable.GetMessage(30234);
                parts[1] = name;
                parts[2] = StringTable.GetMessage(30247);
                parts[3] = parsed.ToString();
                parts[4] = StringTable.GetMessage(7839);
                log.Append(string.Concat(parts));
            }
            return parsed;
        }
        /// <summary>
        /// Adds one file to the collection and registers every family the collection now holds with
        /// FontRegistry, using the first available style in the order Regular, Bold, Italic,
        /// BoldItalic and 0 when none is found. Any exception is logged with its description and
        /// turns into a false result.
        /// </summary>
        private static bool TryAddFontFile(System.Drawing.Text.PrivateFontCollection collection, string path, System.Text.StringBuilder log) {
            try {
                collection.AddFontFile(path);
                if (log != null) {
                    log.Append(StringTable.GetMessage(30276) + path + StringTable.GetMessage(7839));
                }
                int index = 0;
                while (index < collection.Families.Length) {
                    System.Drawing.FontFamily family = collection.Families[index];
                    int style = 0;
                    if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular)) {
                        style = 0;
                    } else if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold)) {
                        style = 1;
                    } else if (family.IsStyleAvailable(System.Drawing.FontStyle.Italic)) {
                        style = 2;
                    } else if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)) {
                        style = 3;
                    }
                    // GetName(1033) asks for the family name in the US English language id, so the
                    // registered name does not depend on the current culture.
                    FontRegistry.SetEntry(path, index, family.GetName(1033), style);
                    index++;
                }
                return true;
            } catch (System.Exception ex) {
                if (log != null) {
                    log.Append(StringTable.GetMessage(30319) + path + StringTable.GetMessage(17674) + MathUtil.DescribeException(ex));
                }
                return false;
            }
        }
        /// <summary>
        /// Works only inside an ASP.NET request, where MapPath turns the name into a physical path.
        /// The bool from TryAddFontFile is dropped because GetFont checks Families.Length
        /// afterwards.
        /// </summary>
        private static void AddWebFontFile(System.Drawing.Text.PrivateFontCollection collection, string path, int index, System.Text.StringBuilder log) {
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            if (context != null) {
                TryAddFontFile(collection, context.Server.MapPath(path), log);
            }
        }
        /// <summary>
        /// Needs a collection with at least one family; both callers reach it only after
        /// Families.Length has been checked or a loaded collection has been stored.
        /// </summary>
        private static System.Drawing.Font CreatePixelFont(System.Drawing.Text.PrivateFontCollection collection, int index, int style, float size) {
            // Points to pixels at 96 per 72: 12 becomes 16. Unlike system fonts, the result is not
            // rounded.
            size = size * 96f / 72f;
            // An index past the end falls back to the last family instead of throwing.
            System.Drawing.FontFamily family = index >= collection.Families.Length ? collection.Families[collection.Families.Length - 1] : collection.Families[index];
            // Style fallback order is the requested style, then Regular, Bold, Italic and
            // BoldItalic, and finally the constructor that takes no style.
            if (family.IsStyleAvailable((System.Drawing.FontStyle)style)) {
                return new System.Drawing.Font(family, size, (System.Drawing.FontStyle)style, System.Drawing.GraphicsUnit.Pixel);
            }
            if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular)) {
                return new System.Drawing.Font(family, size, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            }
            if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold)) {
                return new System.Drawing.Font(family, size, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            }
            if (family.IsStyleAvailable(System.Drawing.FontStyle.Italic)) {
                return new System.Drawing.Font(family, size, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            }
            if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)) {
                return new System.Drawing.Font(family, size, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            }
            return new System.Drawing.Font(family, size, System.Drawing.GraphicsUnit.Pixel);
        }
        /// <summary>
        /// Negative indexes become 0, and an index of 0 is replaced by the parsed name's Weight so
        /// alias entries can pick their own value.
        /// </summary>
        internal static ResourceNode GetFont(string name, int index, double size, System.Text.StringBuilder log) {
            if (index < 0) {
                index = 0;
            }
            lock (typeof(CachedFont)) {
                TaggedText parsed = ParseFontName(name, index, 0, log);
                if (index == 0) {
                    index = parsed.Weight;
                }
                // Parts are joined with a separator string, so "x", index 2, flags 1 and size 10
                // produce x, separator, 2, separator, 1, separator, 10; size uses double.ToString,
                // so 10 and 10.5 give different keys.
                object[] keyParts = new object[7];
                keyParts[0] = parsed.Text;
                keyParts[1] = StringTable.GetMessage(29895);
                keyParts[2] = index;
                keyParts[3] = StringTable.GetMessage(29895);
                keyParts[4] = parsed.Flags;
                keyParts[5] = StringTable.GetMessage(29895);
                keyParts[6] = size;
                string key = string.Concat(keyParts);
                // A log call always rebuilds the font so that every step of the lookup gets
                // written.
                if (log == null) {
                    ResourceNode cached = (ResourceNode)fontCache[key];
                    if (cached != null) {
                        return cached;
                    }
                }
                bool isFontFile = false;
                // Treated as a file only when the fourth-to-last character is a dot and the last
                // three, lowercased, equal one of eight extension strings; "abcd.xyz" checks
                // "xyz", while a name of length 4 is never a file.
                if (parsed.Text.Length > 4) {
                    if (parsed.Text[parsed.Text.Length - 4] == '.') {
                        string extension = parsed.Text.Substring(parsed.Text.Length - 3, 3).ToLower();
                        isFontFile = extension.Equals(StringTable.GetMessage(30352))
                            || extension.Equals(StringTable.GetMessage(30359))
                            || extension.Equals(StringTable.GetMessage(30366))
                            || extension.Equals(StringTable.GetMessage(30373))
                            || extension.Equals(StringTable.GetMessage(30380))
                            || extension.Equals(StringTable.GetMessage(30387))
                            || extension.Equals(StringTable.GetMessage(30394))
                            || extension.Equals(StringTable.GetMessage(30401));
                    }
                }
                if (isFontFile && log == null) {
                    object entry = fileCollections[parsed.Text];
                    if (entry != null) {
                        // A collection loaded earlier is reused and only a new Font of the
                        // requested index, style and size is built around it.
                        if (entry is System.Drawing.Text.PrivateFontCollection) {
                            System.Drawing.Font collectionFont = CreatePixelFont((System.Drawing.Text.PrivateFontCollection)entry, index, parsed.Flags, (float)size);
                            CachedFont collectionCachedFont = new CachedFont(collectionFont, name, size);
                            fontCache[key] = collectionCachedFont;
                            return collectionCachedFont;
                        }
                        // A stored DateTime marks a failed load, which is retried only after more
                        // than 30 seconds; Abs also counts a clock that moved backwards. Inside
                        // that window isFontFile turns false and the name is used as a system
                        // family name.
                        System.TimeSpan elapsed = System.DateTime.Now - (System.DateTime)entry;
                        isFontFile = System.Math.Abs(elapsed.TotalSeconds) > 30;
                    }
                }
                if (isFontFile) {
                    if (log != null) {
                        log.Append(StringTable.GetMessage(30234) + parsed.Text + StringTable.GetMessage(30408));
                    }
                    System.Drawing.Text.PrivateFontCollection collection = new System.Drawing.Text.PrivateFontCollection();
                    bool isRelative = false;
                    // IsPathRooted can throw on bad path characters; isRelative then stays false
                    // and the directory search is skipped.
                    try {
                        isRelative = !System.IO.Path.IsPathRooted(parsed.Text);
                    } catch (System.Exception ex) {
                        if (log != null) {
                            log.Append(StringTable.GetMessage(30509) + parsed.Text + StringTable.GetMessage(30532) + MathUtil.DescribeException(ex));
                        }
                    }
                    if (isRelative) {
                        int pathIndex = 0;
                        while (pathIndex < FontSearchPaths.Count) {
                            string path = null;
                            try {
                                path = System.IO.Path.Combine((string)FontSearchPaths[pathIndex], parsed.Text);
                            } catch (System.Exception ex) {
                                if (log != null) {
                                    string[] parts = new string[6];
                                    parts[0] = StringTable.GetMessage(30583);
                                    parts[1] = parsed.Text;
                                    parts[2] = StringTable.GetMessage(30616);
                                    parts[3] = (string)FontSearchPaths[pathIndex];
                                    parts[4] = StringTable.GetMessage(17674);
                                    parts[5] = MathUtil.DescribeException(ex);
                                    log.Append(string.Concat(parts));
                                }
                            }
                            // The first directory whose file loads wins; later directories are not
                            // tried.
                            if (path != null && TryAddFontFile(collection, path, log)) {
                                break;
                            }
                            pathIndex++;
                        }
                    }
                    // When the search finds nothing, the name is tried as a web virtual path and
                    // then as given, relative to the process's current directory.
                    if (collection.Families.Length <= 0) {
                        try {
                            AddWebFontFile(collection, parsed.Text, index, log);
                        } catch {
                        }
                        if (collection.Families.Length <= 0) {
                            TryAddFontFile(collection, parsed.Text, log);
                        }
                    }
                    if (collection.Families.Length <= 0) {
                        // Records the time of the failure and falls through to building a system
                        // font from the same name.
                        fileCollections[parsed.Text] = System.DateTime.Now;
                    } else {
                        System.Drawing.Font fileFont = CreatePixelFont(collection, index, parsed.Flags, (float)size);
                        // A loaded collection is stored even during a log call, though fontCache
                        // is left untouched then.
                        fileCollections[parsed.Text] = collection;
                        CachedFont fileCachedFont = new CachedFont(fileFont, name, size);
                        if (log == null) {
                            fontCache[key] = fileCachedFont;
                        }
                        return fileCachedFont;
                    }
                }
                // The pixel size is rounded to a whole number, so 10 points gives 13.33 and then
                // 13 pixels.
                CachedFont systemFont = new CachedFont(new System.Drawing.Font(parsed.Text, (float)MathUtil.Round(size * 96d / 72d), (System.Drawing.FontStyle)parsed.Flags, System.Drawing.GraphicsUnit.Pixel), name, size);
                if (log != null) {
                    log.Append(StringTable.GetMessage(30234) + parsed.Text + StringTable.GetMessage(30653) + systemFont.font.ToString());
                } else {
                    fontCache[key] = systemFont;
                }
                return systemFont;
            }
        }
        /// <summary>
        /// Returns the bitmap for text in a render mode, caching entries only for single
        /// characters.
        /// </summary>
        internal override ResourceEntry Find(string text, int mode) {
            lock (this) {
                // Only modes 0, 1, 4 and 5 are accepted; any other value is replaced by the
                // default chosen by smoothGlyphs.
                if (mode != 0 && mode != 1 && mode != 4 && mode != 5) {
                    mode = smoothGlyphs ? 1 : 0;
                }
                int glyphKey = -1;
                if (text.Length == 1) {
                    // The character code fills the low 16 bits and the mode sits from bit 24 up;
                    // 'A' (65) in mode 1 gives 65 | 16777216 = 16777281.
                    glyphKey = text[0] & 65535 | mode << 24;
                }
                ResourceEntry entry = (ResourceEntry)glyphCache[glyphKey];
                if (entry != null) {
                    return entry;
                }
                entry = new GlyphBitmap(font, text, leftOffset, Tag, mode);
                // Empty and multi-character text keep the key -1, which is never stored, so it is
                // rendered again on every call.
                if (glyphKey != -1) {
                    glyphCache[glyphKey] = entry;
                }
                return entry;
            }
        }
    }
}
