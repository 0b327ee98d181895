/*
 * Holds the part of DrawArea that manages named fonts, dynamic drawing layers, a short cache of
 * recent sub-layers, chart object registration, image output in several encodings, and loading
 * images from files. Colours whose upper 16 bits are 0xfffe carry a layer index in their low 16
 * bits. They are checked against layerLimit both when they are allocated and when dynamic layers
 * are removed. Output methods stamp the area with DrawEvaluationMark before writing through the
 * renderer. Image loading resolves a path through the search path, the web server mapping or the
 * application directory, and then picks a decoder by the file-name suffix.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using Charting;
#pragma warning disable 1591
namespace ChartDirector
{
    public partial class DrawArea
    {
        /// <summary>
        /// Stores a font name in the table slot given by index; indexes at or above
        /// GradientMidpoint are ignored. Growing to index + 10 leaves spare room, so writing index
        /// 12 into an 8-slot table gives 22 slots, which are null-filled before the first fontCount
        /// names are copied over. fontCount becomes one past the highest slot written, so
        /// GetFontName can see it.
        /// </summary>
        public virtual void setFontTable(int index, string font)
        {
            if (index < GradientMidpoint)
            {
                if (fontTable.Length <= index)
                {
                    // Extend font table
                    string[] newFontTable = new string[index + 10];
                    MathUtil.SetArray(newFontTable, null);
                    Array.Copy(fontTable, 0, newFontTable, 0, fontCount);
                    fontTable = newFontTable;
                }
   
                // Save the font name
                fontTable[index] = font;
                fontCount = Math.Max(fontCount, index + 1);
            }
        }

        internal DrawArea CreateSubArea(int width, int height)
        {
            return new RotatedDrawArea(this, width, height);
        }

        /// <summary>
        /// On the first call this starts a renderer session, saves layerLimit, and records how many
        /// layerTable entries exist, so that entries added afterwards can be told apart later. It
        /// also resets clipping to the whole area. If a dynamic layer is already active, it is
        /// ended with its image kept, and the area stays marked active.
        /// </summary>
        public virtual void initDynamicLayer()
        {
            if (!dynamicLayerActive)
            {
                Renderer.Begin(InitRenderer());
                savedLayerLimit = layerLimit;

                // Remember the number of entries so that the entries added by the
                // dynamic layers can be removed later.
                savedEntryCount = ((layerTable == null) ? 0 : layerTable.Count);

                setClipRect(0, 0, Width - 1, Height - 1);
            }
            else
            {
                SetDynamicLayerState(true);
            }

            dynamicLayerActive = true;
        }

        /// <summary>
        /// Ends the active dynamic layer without keeping its image; nothing happens if none is
        /// active.
        /// </summary>
        public virtual void removeDynamicLayer()
        {
            SetDynamicLayerState(false);
        }

        /// <summary>
        /// Closes the renderer session and keeps the returned id in dynamicLayerId. layerLimit can
        /// only shrink back to the saved value. Tagged layerTable entries whose index is above the
        /// limit are then dropped, so with layerLimit 4 an entry of 0xfffe0005 is removed and
        /// 0xfffe0004 is kept. Keys are collected first and removed afterwards, because the
        /// Hashtable cannot be changed while it is being enumerated.
        /// </summary>
        private void SetDynamicLayerState(bool layerImage)
        {
            if (dynamicLayerActive)
            {
                dynamicLayerActive = false;

                dynamicLayerId = Renderer.End(layerImage, InitRenderer());
                layerLimit = Math.Min(layerLimit, savedLayerLimit);

                // Remove all entries from layerTable that are added by the dynamic layers
                if (layerTable != null)
                {
                    if (layerTable.Count > savedEntryCount)
                    {
                        ArrayList deleteList = new ArrayList();
                        foreach (object key in layerTable.Keys)
                        {
                            int i = (int)layerTable[key];
                            if (((i & ~0xffff) == unchecked((int)0xfffe0000)) &&
                                ((i & 0xffff) > layerLimit))
                                deleteList.Add(key);
                        }

                        foreach (object key in deleteList)
                            layerTable.Remove(key);
                    }
                }

                // restore clipping region
                setClipRect(0, 0, Width - 1, Height - 1);
            }
        }

        /// <summary>
        /// Searches the recent layers by id in a linear scan. A null id matches an entry stored
        /// with a null id. Returns null when nothing matches.
        /// </summary>
        internal DrawArea FindLayer(string id)
        {
            for (int i = 0; recentLayers != null && i < recentLayers.Count; ++i)
            {
                LayerEntry w = (LayerEntry)recentLayers[i];
                if ((id == w.id) || ((id != null) && id.Equals(w.id)))
                {
                    return w.image;
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps at most ten recent layers: when the list is full, the oldest entry at position 0
        /// is dropped before the new one is appended.
        /// </summary>
        internal void AddLayer(string id, DrawArea image)
        {
            if (recentLayers == null)
                recentLayers = new ArrayList();

            if (recentLayers.Count >= 10)
                recentLayers.RemoveAt(0);

            recentLayers.Add(new LayerEntry(id, image));
        }

        /// <summary>
        /// Returns null for a negative or too-large index, or when nothing has been registered yet.
        /// </summary>
        internal virtual ChartLayer GetChartObject(int index)
        {
            if ((chartObjects == null) || (index < 0) || (index >= chartObjects.Count))
                return null;
            else
                return (ChartLayer)chartObjects[index];
        }

        /// <summary>
        /// The returned value is the object's position in the list, which GetChartObject later
        /// accepts.
        /// </summary>
        internal int AddChartObject(ChartLayer obj)
        {
            if (chartObjects == null)
                chartObjects = new ArrayList();

            chartObjects.Add(obj);
            return chartObjects.Count - 1;
        }

        /// <summary>
        /// Has no effect in this class; it is virtual so a derived area can override it.
        /// </summary>
        internal virtual void SetScale(int x, int y, double factor)
        {
        }

        /// <summary>
        /// Returns true, drawing nothing, when CheckTrialStatus passes. Otherwise it fills a
        /// 9-pixel strip along the bottom edge in yellow. The message drawn there is centred, and a
        /// shorter one is picked for narrower areas; below 60 pixels of width no text is drawn.
        /// </summary>
        private bool DrawEvaluationMark()
        {
            if (CheckTrialStatus())
                return true;

            // Fill in the background of the note
            rect(0, Height - 9, Width - 1, Height - 1, 0xffff00, 0xffff00);

            // Add the text
            if (Width >= 234)
                text(StringTable.GetMessage(20863), null, 0, 6.5, 6.5, 0, false,
                    Width / 2, Height - 1, 0, 2);
            else if (Width >= 120)
                text(StringTable.GetMessage(20968), null, 0, 6.5, 6.5, 0, false,
                    Width / 2, Height - 1, 0, 2);
            else if (Width >= 60)
                text(StringTable.GetMessage(21025), null, 0, 6.5, 6.5, 0, false,
                    Width / 2, Height - 1, 0, 2);

            return false;
        }

        /// <summary>
        /// Any index outside 0..fontCount-1 falls back to the font in slot 0.
        /// </summary>
        private string GetFontName(int fontIndex)
        {
            if ((fontIndex < 0) || (fontIndex >= fontCount))
                return fontTable[0];
            else
                return fontTable[fontIndex];
        }

        /// <summary>
        /// An empty or null name gives the slot-0 font, and a name containing a dot is returned as
        /// given. A few fixed names map to slots 0 to 3. Because fontName is reassigned as it goes,
        /// a slot's content is itself checked against the later fixed names. Finally, a name made
        /// of a fixed prefix and a number picks that slot, for example a suffix of 5 returns
        /// GetFontName(5), which still falls back to slot 0 when out of range.
        /// </summary>
        internal string ResolveFontName(string fontName)
        {
            if ((fontName == null) || (fontName.Length == 0))
                return GetFontName(0);

            if (fontName.IndexOf('.') != -1)
                return fontName;

            if (fontName.Equals(StringTable.GetMessage(21052)))
                return GetFontName(0);
            else if (fontName.Equals(StringTable.GetMessage(21065)))
                fontName = GetFontName(1);

            if (fontName.Equals(StringTable.GetMessage(21074)))
                fontName = GetFontName(2);

            if (fontName.Equals(StringTable.GetMessage(21087)))
                fontName = GetFontName(3);

            int i = GeoHelpers.FindNumericSuffix(fontName, StringTable.GetMessage(21108));
            if (i >= 0)
                return GetFontName(i);
            else
                return fontName;
        }

        /// <summary>
        /// Lines are passed to the renderer only when capEnd is at least 1.
        /// </summary>
        internal void DrawLine(bool ignoreClipping, LineObj l, LineObj l2, int globalColor,
            int startX, int startY, int endX, int endY, int capBegin, int capEnd, int lineFlags)
        {
            if (capEnd >= 1)
                Renderer.DrawLine(ignoreClipping, l, l2, globalColor, startX, startY, endX, endY, capBegin, capEnd, lineFlags);
        }

        /// <summary>
        /// Colours without the 0xfffe tag pass through unchanged. A tagged colour whose index is at
        /// or beyond layerLimit becomes 0xff000000; for example, 0xfffe0005 with layerLimit 3 is
        /// turned into that value. Otherwise a new slot number from GetCount is registered with the
        /// renderer, together with the three points, and returned as the colour.
        /// </summary>
        private int AllocateColor(int color, int x0, int y0, int x1, int y1, int x2, int y2)
        {
            if ((color & ~0xffff) != unchecked((int)0xfffe0000))
                return color;
            else if ((color & 0xffff) >= layerLimit)
                return unchecked((int)0xff000000);

            int l = GetCount();
            Renderer.SetTransformedColor(l, color, x0, y0, x1, y1, x2, y2);
            return l;
        }

        /// <summary>
        /// Matches encoders by exact MIME type string and returns null when none matches.
        /// </summary>
        private static ImageCodecInfo FindImageCodec(string format)
        {
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
            for (int i = 0; i < codecs.Length; ++i)
            {
                if (codecs[i].MimeType == format)
                    return codecs[i];
            }

            // not found
            return null;
        }

        public virtual void outGIF(Stream f)
        {
            DrawEvaluationMark();
            InitRenderer().WriteGif(f);
        }

        public virtual void outPNG(Stream f)
        {
            DrawEvaluationMark();
            InitRenderer().WriteDefault(f);
        }

        public virtual void outJPG(Stream f, int quality)
        {
            DrawEvaluationMark();
            InitRenderer().SaveJpeg(f, quality);
        }

        /// <summary>
        /// Uses a JPEG quality of 80.
        /// </summary>
        public virtual void outJPG(Stream f)
        {
            this.outJPG(f, 80);
        }

        public virtual void outWMP(Stream f)
        {
            DrawEvaluationMark();
            InitRenderer().WriteDithered(f);
        }

        public virtual void outBMP(Stream f)
        {
            DrawEvaluationMark();
            InitRenderer().WriteRaw(f);
        }

        internal int[] GetPixelData()
        {
            return InitRenderer().GetPixels();
        }

        public virtual void setOutputOptions(string options)
        {
            Renderer.Parse(options);
        }
        /// <summary>
        /// The options are parsed before writing, and outSVG clears them afterwards.
        /// </summary>
        public virtual void outSVG(Stream f, string options)
        {
            setOutputOptions(options);
            outSVG(f);
        }
        /// <summary>
        /// When the renderer reports a value for one option key, the stream is wrapped in
        /// CheckedCompressionStream, and the wrapper is closed at the end so that its data is
        /// completed. When a value is reported for another key, output goes through a
        /// CommandInterpreter that also carries the rasterised canvas. Options are cleared after
        /// writing so they do not affect the next output.
        /// </summary>
        public virtual void outSVG(Stream f)
        {
            DrawEvaluationMark();
            bool isGZip = (Renderer.GetText(StringTable.GetMessage(20828)) != null);
            if (isGZip)
                f = new CheckedCompressionStream(f);

            if (Renderer.GetText(StringTable.GetMessage(21117)) != null)
                CreateRenderLayer().WriteSvg(f);
            else
                Renderer.WriteSvg(f);

            setOutputOptions(null);

            if (isGZip)
            {	
                if (f.CanWrite)
                    f.Close();
            }
        }
        /// <summary>
        /// Options are cleared after writing, as in outSVG.
        /// </summary>
        public virtual void outAGF(Stream f)
        {
            DrawEvaluationMark();

            // Output to a file
            Renderer.WriteAgf(f);
            setOutputOptions(null);
        }
        /// <summary>
        /// Chooses the renderer or the command layer on the same option key that outSVG checks,
        /// then clears the options.
        /// </summary>
        public virtual void outPDF(Stream f)
        {
            DrawEvaluationMark();

            if (Renderer.GetText(StringTable.GetMessage(21117)) != null)
                CreateRenderLayer().ReadFrom(f);
            else
                Renderer.ReadFrom(f);

            setOutputOptions(null);
        }
        /// <summary>
        /// Builds an interpreter the size of the canvas with background 0xff000000. It draws the
        /// current canvas pixels at the origin, then copies the renderer's recorded state, so its
        /// result holds the bitmap and the recorded content together.
        /// </summary>
        private CommandInterpreter CreateRenderLayer()
        {
            Canvas l = InitRenderer();
            CommandInterpreter t = new CommandInterpreter(this, null);
            t.SetSize(l.GetWidth(), l.GetHeight(), unchecked((int)0xff000000));
            t.DrawPixels(l.GetPixels(), l.GetWidth(), 0, 0);
            t.CopyFrom(Renderer);
            return t;
        }
        /// <summary>
        /// Compares the tail of s1 with s2 without regard to case, so "chart.ABC" ends with "abc".
        /// It returns false when s1 is shorter than s2.
        /// </summary>
        private static bool EndsWithIgnoreCase(string s1, string s2)
        {
            if (s1.Length < s2.Length)
                return false;

            return (string.Compare(s1, s1.Length - s2.Length, s2, 0, s2.Length, true) == 0);
        }

        /// <summary>
        /// Returns null for a null or blank name. A relative name is tried under each search-path
        /// entry in turn, with a directory separator appended where the entry lacks one, and the
        /// first file that opens wins. If none opens, or the name starts with a separator, it falls
        /// back to OpenFileStream on the name itself.
        /// </summary>
        internal virtual Stream OpenResource(string url0)
        {
            if (url0 == null)
                return null;

            url0 = url0.Trim();
            if (url0.Length == 0)
                return null;

            if (!IsPathSeparator(url0[0]) && (searchPath != null))
            {
                if (searchPath.Length != 0)
                {
                    PathTokenizer tuple = new PathTokenizer(searchPath);
                    while (true)
                    {
                        string path = tuple.NextToken(Path.PathSeparator);
                        if (path == null)
                            break;
                        
                        if (!IsPathSeparator(path[path.Length - 1]))
                            path = path + Path.DirectorySeparatorChar;

                        Stream f = OpenFileStream(path + url0);
                        if (f != null)
                            return f;
                    }
                }

            }

            return OpenFileStream(url0);
        }

        /// <summary>
        /// Returns null when there is no current HTTP context; otherwise returns the server-mapped
        /// path, or the input if the mapping gives null.
        /// </summary>
        private static string MapServerPath(string path)
        {
            HttpContext ctx = HttpContext.Current;
            if (ctx == null)
                return null;
            
            string s = ctx.Server.MapPath(path);
            if (s != null)
                return s;
            else
                return path;
        }
        
        /// <summary>
        /// Tries, in order: the server-mapped path, when a mapping exists and differs from the
        /// input; then, when there is no mapping and the name is relative, the path under the
        /// application base directory; then the name as given. Each attempt swallows its own
        /// exceptions, so a failure only moves on to the next attempt. It returns null if no file
        /// opens.
        /// </summary>
        private static Stream OpenFileStream(string url0)
        {
            string newUrl = null;
            try
            {
                newUrl = MapServerPath(url0);
            }
            catch
            {
                // ignore exception
            }
            
            if (newUrl != null)
            {
                if (url0 != newUrl)
                {
                    try
                    {
                        if (File.Exists(newUrl))
                            return new FileStream(newUrl, FileMode.Open, FileAccess.Read);
                    }
                    catch
                    {
                        // try the original path
                    }
                }
            }
            else if (!IsPathSeparator(url0[0]))
            {
                try
                {
                    string s = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, url0);
                    if (File.Exists(s))
                        return new FileStream(s, FileMode.Open, FileAccess.Read);
                }
                catch
                {
                    // try the original path
                }            
            }

            try
            {
                if (File.Exists (url0))
                    return new FileStream (url0, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                // exception - return null
            }

            return null;
        }

        private static bool IsPathSeparator(char c)
        {
            return (c == Path.DirectorySeparatorChar) || (c == Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// Returns a new array of the same length, with every entry converted by getARGBColor; the
        /// input is left unchanged.
        /// </summary>
        internal int[] ConvertColors(int[] colorArray)
        {
            int[] img = new int[colorArray.Length];

            for (int i = 0; i < colorArray.Length; i++)
                img[i] = getARGBColor(colorArray[i]);

            return img;
        }
        
        /// <summary>
        /// Converts only the entries at odd positions and copies the even ones as they are. For a
        /// four-entry array, positions 1 and 3 are converted and 0 and 2 are kept.
        /// </summary>
        internal int[] ConvertOddColors(int[] colorArray)
        {
            int[] img = new int[colorArray.Length];
            for (int i = 0; i < colorArray.Length; i++)
                img[i] = (((i & 1) != 0) ? getARGBColor(colorArray[i]) : colorArray[i]);
        
            return img;
        }

        //
        //
        // Routines to find images
        //
        //
        private int[] DecodeGif(Stream file, out int outSize)
        {
            PngDecoder dec = new PngDecoder(file);
            dec.Decode();
            outSize = dec.GetWidth();
            return dec.GetPixels();
        }

        private int[] DecodePng(Stream file, out int outSize)
        {
            GifDecoder dec = new GifDecoder(file);
            dec.ReadFrames(1);
            outSize = dec.GetWidth();
            return dec.GetPixels();
        }

        private int[] DecodeJpeg(Stream file, out int outSize)
        {
            BitmapMaskReader dec = new BitmapMaskReader();
            int[] pixels = dec.ReadPixels(file);
            outSize = dec.GetWidth();
            return pixels;
        }

        /// <summary>
        /// A failed decode yields null and a width of 0.
        /// </summary>
        private int[] DecodeBmp(byte[] buffer, out int outSize)
        {
            BitmapDecoder dec = new BitmapDecoder();

            if (!dec.Decode(buffer, true))
            {
                outSize = 0;
                return null;
            }

            outSize = dec.GetWidth();
            return dec.GetPixels();
        }

        /// <summary>
        /// Picks a decoder from the suffix of url, compared without regard to case; any other
        /// suffix is decoded from a Bitmap. Any exception during opening or decoding, including a
        /// resource that could not be found, gives null and a width of 0.
        /// </summary>
        internal int[] LoadImage(string url, out int outSize)
        {
            // Opens the image
            try
            {
                if (EndsWithIgnoreCase(url, StringTable.GetMessage(20741)))
                    return this.DecodePng(OpenResource(url), out outSize);
                else if (EndsWithIgnoreCase(url, StringTable.GetMessage(20770)))
                    return this.DecodeGif(OpenResource(url), out outSize);
                else if (EndsWithIgnoreCase(url, StringTable.GetMessage(20779)) || EndsWithIgnoreCase(url, StringTable.GetMessage(20790)))
                    return this.DecodeJpeg(OpenResource(url), out outSize);
                else
                    return this.DecodeBitmap(new Bitmap(OpenResource(url)), out outSize);
            }
            catch (Exception)
            {
                outSize = 0;
                return null;
            }
        }
    }
}
