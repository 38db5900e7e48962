/*
 * Runs ImageSort synchronously on a random temp folder and then checks where files end up, their
 * names, their modification times and the progress events. The file helper creates any parent
 * folders and sets the modification time that chooses the year and month folders. The run helper
 * sets the three date options and returns once moveFiles has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace FileSort.Tests
{
    /**
     * 整理文件夹，不需要元数据的选项
     */
    public class ImageSortTests : ImageSort.CallbackHandler, IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Locked because ImageSort may call back from worker threads; the tests read the list only
        /// after run returns.
        /// </summary>
        private readonly List<ImageSort.ProgressType> types = new List<ImageSort.ProgressType>();

        void ImageSort.CallbackHandler.onProgressUpdate(ImageSort.ProgressType type, String msg)
        {
            lock (types)
            {
                types.Add(type);
            }
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string file(string name, DateTime time, string content = "x")
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            File.SetLastWriteTime(path, time);
            return path;
        }

        private void run(bool appendDate, bool fixFileModTime, bool autoFixFileModTime)
        {
            ImageSort imageSort = new ImageSort();
            imageSort.setAppendDate(appendDate);
            imageSort.setFixFileModTime(fixFileModTime);
            imageSort.setAutoCheck(false);
            imageSort.setAutoSort(false);
            imageSort.setAutoFixFileModTime(autoFixFileModTime);
            imageSort.setCallbackHandler(this);
            imageSort.moveFiles(dir);
        }

        [Fact]
        public void sortsByModTimeSkipsHashDirsAndClearsEmptyDirs()
        {
            file("a.txt", new DateTime(2021, 3, 4));
            file(Path.Combine("sub", "b.txt"), new DateTime(2022, 12, 1));
            // Folders whose names start with # are expected to stay untouched. .DS_Store is
            // expected to be deleted rather than sorted, and the emptied sub folder to be removed.
            string kept = file(Path.Combine("#keep", "c.txt"), new DateTime(2021, 3, 4));
            string dsStore = file(".DS_Store", new DateTime(2021, 3, 4));

            run(false, false, false);

            Assert.True(File.Exists(Path.Combine(dir, "2021年", "3月", "a.txt")));
            Assert.True(File.Exists(Path.Combine(dir, "2022年", "12月", "b.txt")));
            Assert.True(File.Exists(kept));
            Assert.False(File.Exists(dsStore));
            Assert.False(Directory.Exists(Path.Combine(dir, "sub")));
            // Start must be the first event and End the last, with Running somewhere between them.
            Assert.Equal(ImageSort.ProgressType.Start, types[0]);
            Assert.Contains(ImageSort.ProgressType.Running, types);
            Assert.Equal(ImageSort.ProgressType.End, types[types.Count - 1]);
        }

        [Fact]
        public void appendDateAddsPrefixOnce()
        {
            DateTime time = new DateTime(2021, 3, 4, 5, 6, 7);
            file("a.txt", time);
            // This name already carries the prefix that its modification time would produce, so it
            // must not be prefixed a second time.
            file("2021-03-04_05-06-07_b.txt", time);

            run(true, false, false);

            string outDir = Path.Combine(dir, "2021年", "3月");
            // The prefix is the modification time as yyyy-MM-dd_HH-mm-ss followed by an
            // underscore.
            Assert.True(File.Exists(Path.Combine(outDir, "2021-03-04_05-06-07_a.txt")));
            Assert.True(File.Exists(Path.Combine(outDir, "2021-03-04_05-06-07_b.txt")));
        }

        [Fact]
        public void fixFileModTimeFromFileName()
        {
            file("2020-01-02_03-04-05_x.txt", new DateTime(2024, 5, 6));

            // The timestamp in the name overrides the 2024 modification time, and the target
            // folder follows the corrected time.
            run(false, true, false);

            string moved = Path.Combine(dir, "2020年", "1月", "2020-01-02_03-04-05_x.txt");
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), File.GetLastWriteTime(moved));
        }

        [Fact]
        public void autoFixFileModTimeFromHuaweiNameWithoutMetadata()
        {
            file("IMG_20231129_235436.jpg", new DateTime(2024, 5, 6));

            // Text content has no metadata, so the IMG_yyyyMMdd_HHmmss name is the only source:
            // 20231129_235436 becomes 23:54:36 on 29 November 2023.
            run(false, false, true);

            string moved = Path.Combine(dir, "2023年", "11月", "IMG_20231129_235436.jpg");
            Assert.Equal(new DateTime(2023, 11, 29, 23, 54, 36), File.GetLastWriteTime(moved));
        }

        [Fact]
        public void sameNameAtDestination()
        {
            DateTime time = new DateTime(2021, 3, 4);
            string outDir = Path.Combine(dir, "2021年", "3月");
            string same = file("a.txt", time, "same");
            file(Path.Combine(outDir, "a.txt"), time, "same");
            file("b.txt", time, "new");
            file(Path.Combine(outDir, "b.txt"), time, "old");
            string locked = file("c.txt", time, "same");

            // The destination c.txt is held with FileShare.None. The run must still finish within
            // 30 seconds and leave the source in place.
            using (File.Open(file(Path.Combine(outDir, "c.txt"), time, "same"), FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.True(Task.Run(() => run(false, false, false)).Wait(30000));
            }

            // With equal content, the source is removed and no numbered copy appears. With
            // different content, the new file gets a -1 suffix and the old one is kept.
            Assert.False(File.Exists(same));
            Assert.Equal("same", File.ReadAllText(Path.Combine(outDir, "a.txt")));
            Assert.False(File.Exists(Path.Combine(outDir, "a-1.txt")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(outDir, "b.txt")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(outDir, "b-1.txt")));
            Assert.True(File.Exists(locked));
            Assert.Equal(ImageSort.ProgressType.End, types[types.Count - 1]);
        }
    }
}
