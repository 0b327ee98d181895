/*
 * Checkpoints and rolls back interpreter state and reads typed settings from a string table. Begin
 * calls the canvas snapshot method, records the reader position and how many keys indexList holds.
 * End rolls back to that checkpoint: it resets the reader and removes every key added since Begin
 * from both objectTable and the canvas children. Lookups parse text values with the invariant
 * culture. ReadFrom goes through a depth counter that blocks reentrant loading.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.IO.Compression;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Drawing.Drawing2D;

namespace Charting {
  internal partial class CommandInterpreter {
    private CommandInterpreter.BitReader reader;

    private Dictionary<int, object> objectTable;

    private int savedCount;

    private int loadDepth;

    private List<int> indexList;

    private int bitPosition;

    private Dictionary<string, string> entries;

    /// <summary>
    /// Must come before End, which rolls back to the position and list length saved here.
    /// </summary>
    internal int Begin(
      Canvas canvas) {
      canvas.SaveSnapshot();
      this.bitPosition = this.reader.Seek();
      this.savedCount = this.indexList.Count;
      return this.bitPosition;
    }

    internal int End(
      bool snapshot,
      Canvas canvas) {
      // A negative saved position means there is no checkpoint, so End returns 0 without touching
      // the canvas or reader.
      if (this.bitPosition < 0)
        return 0;
      canvas.ToggleSnapshot(snapshot);
      this.reader.Reset(this.bitPosition);
      if (this.indexList.Count > this.savedCount) {
        // Walks backward down to savedCount, so count 5 and saved 3 removes the keys at indices 4
        // and 3.
        for (int index = this.indexList.Count - 1;
             index >= this.savedCount; index--) {
          int key = this.indexList[index];
          bool flag1 = this.objectTable.Remove(key);
          bool flag2 = canvas.Children.Remove(key);
        }

        this.indexList.RemoveRange(this.savedCount,
                                   this.indexList.Count -
                                   this.savedCount);
      }

      return this.bitPosition;
    }

    internal string GetText(string key) {
      string str;
      if (!this.entries.TryGetValue(key, out str))
        str = (string) null;
      return str;
    }

    internal double GetDouble(string key,
                              double defaultValue) {
      string cd = this.GetText(key);
      if (!MathUtil.IsNullOrEmpty(cd)) {
        double result;
        // Invariant culture makes "1.5" parse the same on every locale, and unparsable text falls
        // back to defaultValue.
        if (double.TryParse(cd, NumberStyles.Float, (IFormatProvider) NumberFormatInfo.InvariantInfo, out result))
          return result;
      }

      return defaultValue;
    }

    internal double GetPositiveDouble(string key,
                                      double defaultValue) {
      double a = this.GetDouble(key,
                                defaultValue);
      // Zero and negative values also fall back, so -2 with a default of 1 yields 1.
      return a > 0.0 ? a : defaultValue;
    }

    internal void ReadFrom(Stream stream) {
      ShapeBuilder a =
        this.ResolveReader((ShapeBuilder) null);
      if (a == null)
        return;
      bool flag = a.Emit(stream);
    }

    private ShapeBuilder
      ResolveReader(ShapeBuilder builder) {
      // A nested call while a load is running gets null, so ReadFrom returns without emitting.
      if (this.loadDepth > 0)
        return (ShapeBuilder) null;
      ++this.loadDepth;
      try {
        return this.Execute(builder);
      } finally {
        --this.loadDepth;
      }
    }
  }
}
