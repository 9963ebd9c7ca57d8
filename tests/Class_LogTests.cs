/*
 * Exercises the day-file logger against the real file system under the application base directory.
 * Each test takes a fresh GUID as the log name so its folder under log is not shared with other
 * tests. The helpers rebuild the path the logger is expected to write, log, then the name, then
 * the date as yyyy-MM-dd with .txt. The tests cover the entry stamp, the separator on default
 * ErrLog entries, moving oversized day files aside, and the one-month purge.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace mpxxSetup.Tests
{
    public class Class_LogTests
    {
        /// <summary>
        /// Date, time to the second and a three-digit millisecond field, each followed by a space;
        /// it checks only the shape of the stamp, not the actual time.
        /// </summary>
        private const string Stamp = @"\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2} \d{3} ";

        private static string LogDir(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", name);
        }

        private static string DayFile(string name)
        {
            return Path.Combine(LogDir(name), DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
        }

        [Fact]
        public void WriteLogFile_AppendsStampedEntriesWithoutSeparator()
        {
            string name = Guid.NewGuid().ToString("N");
            Class_Log.WriteLogFile("first", name);
            Class_Log.WriteLogFile("second", name);
            // The ^ and $ anchors require the file to hold exactly these two entries, each ending
            // in CRLF, with no separator line between them.
            Assert.Matches("^" + Stamp + "first\r\n" + Stamp + "second\r\n$", File.ReadAllText(DayFile(name)));
        }

        [Fact]
        public void WriteLogFile_ErrLogEntryHasSeparator()
        {
            string text = Guid.NewGuid().ToString("N");
            Class_Log.WriteLogFile(text);
            // Left unanchored because the shared ErrLog file may already hold earlier entries; the
            // random text picks out this one.
            Assert.Matches("------------------------------------ \r\n " + Stamp + text + "\r\n", File.ReadAllText(DayFile("ErrLog")));
        }

        [Fact]
        public void WriteLogFile_MovesDayFileOverTenMegabytesOut()
        {
            string name = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(LogDir(name));
            // 10485761 is one byte more than 10 × 1024 × 1024 = 10485760, the smallest size over
            // ten megabytes.
            File.WriteAllText(DayFile(name), new string('x', 10485761));
            // Folders present before the write, so the folder created by the move shows up as the
            // single new entry.
            string[] before = Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory);

            Class_Log.WriteLogFile("after big", name);

            string moved = Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory).Except(before).Single();
            Assert.Equal(10485761, new FileInfo(Path.Combine(moved, "LogFile.txt")).Length);
            // After the move the day file starts over and holds only the new entry.
            Assert.Matches("^" + Stamp + "after big\r\n$", File.ReadAllText(DayFile(name)));
            Directory.Delete(moved, true);
        }

        [Fact]
        public void DeleteLogFile_PurgesOnlyFilesOverAMonthOld()
        {
            string name = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(LogDir(name));
            // One month and one day back, just past the purge cutoff, named in the same date
            // format the logger uses.
            string old = Path.Combine(LogDir(name), DateTime.Now.AddMonths(-1).AddDays(-1).ToString("yyyy-MM-dd") + ".txt");
            File.WriteAllText(old, "old");
            File.WriteAllText(DayFile(name), "recent");

            Class_Log.DeleteLogFile(name);
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(DayFile(name)));

            string missing = Guid.NewGuid().ToString("N");
            Class_Log.DeleteLogFile(missing);
            // Purging a name that has no folder must not create one.
            Assert.False(Directory.Exists(LogDir(missing)));
        }
    }
}
