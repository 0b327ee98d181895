/*
 * Tests whether a directory accepts new files by creating and deleting a uniquely named probe
 * file, and caches each answer in a static dictionary keyed by the exact path string.
 * IsDirectoryWritable checks the cache first, then probes through DeleteTestFile and records the
 * outcome with AddToAllDirectoriesInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Pelreza.SpeedTrace.Migration
{
  /// <summary>
  /// 指定されたディレクトリに書き込み権限があるかどうかのチェックを
  /// 過去1分間内に行われてれば省略します。
  /// また、システムやユーザの状況により一時的に書き込みが失敗する事がある為
  /// 一定回数リトライを行います。
  /// </summary>
  [ComVisible(true)]
  public class DirectoryPermissionInfo
  {
    private static Dictionary<string, DirectoryPermissionInfo> allDirectories =
      new Dictionary<string, DirectoryPermissionInfo>();

    string directory;

    public bool IsWritable;
    public DateTime lastCheck = DateTime.MinValue;

    public static bool IsDirectoryWritable(string dir)
    {
      if (allDirectories.ContainsKey(dir))
      {
        DirectoryPermissionInfo info = allDirectories[dir];

        TimeSpan ts = DateTime.Now - info.lastCheck;

        // The limit is 60 * 1000 ms, so a path checked 59 s ago reuses its answer and one checked
        // 61 s ago is probed again.
        if (ts.TotalMilliseconds <= (60 * 1000))
        {
          return info.IsWritable;
        }
      }

      for (int i = 0; i < 10; ++i)
      {
        try
        {
          DeleteTestFile(dir);
          AddToAllDirectoriesInfo(dir, true);
          return true;
        }
        catch (Exception)
        {
          Thread.Sleep(100);

          // Only the tenth failure (i == 9) records false; each earlier failure just waits 100 ms.
          if (i >= 9)
          {
            AddToAllDirectoriesInfo(dir, false);
            return false;
          }
        }
      }

      return true;
    }


    private static void AddToAllDirectoriesInfo(string directory, bool result)
    {
      DirectoryPermissionInfo info = new DirectoryPermissionInfo();
      info.directory = directory;
      info.IsWritable = result;
      info.lastCheck = DateTime.Now;
      allDirectories[directory] = info;
    }

    private static void DeleteTestFile(string directory)
    {
      string testFile;
      string fullTestFile;

      do
      {
        string header = "SpeedTraceTester";

        DateTime now = DateTime.Now;
        // The seven fraction digits separate names down to 100-nanosecond ticks, and the do-while
        // makes a new name if a file with that stamp already exists.
        testFile = header + now.ToString("_yyyyMMddHHmmss_fffffff") + ".test";

        fullTestFile = Path.Combine(directory, testFile);
      }
      while (File.Exists(fullTestFile));

      FileStream strm = File.Create(fullTestFile);
      strm.Close();

      File.Delete(fullTestFile);
    }
  }
}
