/*
 * Tests classification by screen size, exiftool process output, the report parser and the screen
 * list loader. Each instance uses its own random temp folder, created in the constructor and
 * deleted in Dispose. The image helper writes real bitmaps with a fixed modification time. The
 * parse helper wraps the given lines in a fake exiftool report.
 */
using FileSort.util;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static FileSort.ExifTool;

namespace FileSort.Tests
{
    /**
     * 检查元数据：exiftool 的输出解析、媒体类型和手机屏幕尺寸
     * screenInfos 是静态的，读它的测试都在这一个类里，不并行
     */
    public class ExifToolTests : ImageSort.CallbackHandler, IDisposable
    {
        /// <summary>
        /// A random name under the temp path keeps test instances from colliding.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ExifToolTests()
        {
            Directory.CreateDirectory(dir);
        }

        void ImageSort.CallbackHandler.onProgressUpdate(ImageSort.ProgressType type, String msg)
        {
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes a blank bitmap of the requested size, so size-based checks see real pixel
        /// dimensions. It also pins the modification time that chooses the year and month folders.
        /// </summary>
        private string image(string name, int width, int height, ImageFormat format)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                bitmap.Save(path, format);
            }
            File.SetLastWriteTime(path, new DateTime(2021, 3, 4));
            return path;
        }

        /// <summary>
        /// Builds text shaped like exiftool's "Name : value" output with CRLF line ends, so parse
        /// is tested without running exiftool. The path need not exist.
        /// </summary>
        private static ExifInfo parse(string fileName, params string[] lines)
        {
            string info = "ExifTool Version Number         : 12.57\r\n"
                + "File Name                       : " + fileName + "\r\n"
                + "Directory                       : " + Path.GetTempPath() + "\r\n"
                + "File Size                       : 1 kB\r\n"
                + string.Join("\r\n", lines) + "\r\n";
            return ExifTool.parse(Path.Combine(Path.GetTempPath(), fileName), info);
        }

        [Fact]
        public void autoCheckAndAutoSortPutFilesInTypeDirs()
        {
            // The config file is missing in the fresh folder, so loading writes and uses the
            // default list and replaces any list an earlier test loaded.
            MobileDeviceScreen.loadFromFile(Path.Combine(dir, "MobileDeviceScreen.txt"));
            image("screen.jpg", 1080, 1920, ImageFormat.Jpeg);
            image("photo.jpg", 3000, 2000, ImageFormat.Jpeg);
            image("picture.png", 16, 16, ImageFormat.Png);
            image("square.jpg", 1000, 1000, ImageFormat.Jpeg);
            File.WriteAllText(Path.Combine(dir, "note.txt"), "x");
            File.SetLastWriteTime(Path.Combine(dir, "note.txt"), new DateTime(2021, 3, 4));

            ImageSort imageSort = new ImageSort();
            imageSort.setAutoCheck(true);
            imageSort.setAutoSort(true);
            imageSort.setCallbackHandler(this);
            imageSort.moveFiles(dir);

            // The layout is year, then media type, then month. 1080x1920 matches a phone screen
            // and 3000x2000 is expected as a photo. The small PNG and the 1000x1000 square go to
            // the picture folder, and the text file goes to the unknown folder.
            Assert.True(File.Exists(Path.Combine(dir, "2021年", "截屏", "3月", "screen.jpg")));
            Assert.True(File.Exists(Path.Combine(dir, "2021年", "照片", "3月", "photo.jpg")));
            Assert.True(File.Exists(Path.Combine(dir, "2021年", "图片", "3月", "picture.png")));
            Assert.True(File.Exists(Path.Combine(dir, "2021年", "图片", "3月", "square.jpg")));
            Assert.True(File.Exists(Path.Combine(dir, "2021年", "未知", "3月", "note.txt")));
        }

        [Theory]
        [InlineData(4200, 2400, true)] // V27
        [InlineData(720, 1520, true)] // 19:9
        [InlineData(1000, 2000, false)] // 1:2
        [InlineData(1080, 2040, true)] // 17:9
        [InlineData(720, 1280, true)] // 16:9
        [InlineData(1200, 1920, true)] // 16:10
        public void mobileDeviceScreenByRatio(int width, int height, bool expected)
        {
            // Orientation is expected not to matter: the first case is landscape, and only the 1:2
            // case is rejected.
            Assert.Equal(expected, MobileDeviceScreen.isMobileDeviceScreenByRatio(width, height));
        }

        [Fact]
        public void execReadsOutputLongerThanThePipe()
        {
            // 4000 missing-file arguments make exiftool print a long stream of messages. The
            // 30-second waits fail the test if either call hangs instead of returning.
            string missing = string.Join(" ", Enumerable.Repeat("m", 4000));
            Assert.True(Task.Run(() => ExecUtil.exec(ExifToolExePath, "-list", "")).Wait(30000));
            Assert.True(Task.Run(() => ExecUtil.execAndReturn(ExifToolExePath, missing, "")).Wait(30000));
        }

        [Fact]
        public void parseCameraModelAndCreateDate()
        {
            ExifInfo info = parse("a.jpg", "Camera Model Name               : P40", "Create Date                     : 2019:05:06 07:08:09");

            Assert.Equal(MediaType.Photo, info.type);
            Assert.Equal(new DateTime(2019, 5, 6, 7, 8, 9), info.createDate);
        }

        [Fact]
        public void parseScreenshotComment()
        {
            Assert.Equal(MediaType.VideoRecording, parse("a.mp4", "User Comment                    : Screenshot").type);
        }

        [Theory]
        [InlineData("12.5 s", null, MediaType.ShortVideo)]
        [InlineData("0:03:05", "HUAWEI", MediaType.Video)]
        [InlineData("0:03:05", null, MediaType.OtherVideo)]
        public void parseVideoDuration(string duration, string make, MediaType type)
        {
            // Without a maker, a File Type line fills the slot, so both variants pass two lines
            // and only the Make line differs.
            string makeLine = make == null ? "File Type                       : MP4" : "Make                            : " + make;
            Assert.Equal(type, parse("a.mp4", "Duration                        : " + duration, makeLine).type);
        }

        [Fact]
        public void parseShortOutputFallsBackToFile()
        {
            string path = image("short.png", 4, 4, ImageFormat.Png);

            // The output has only an error line and no File Name or Directory, so the name, folder
            // and create date must come from the file on disk. The expected date is the time image
            // pinned.
            ExifInfo info = ExifTool.parse(path, "Error                           : Unknown file type\r\n");

            Assert.Equal("short.png", info.filename);
            Assert.Equal(dir, info.dirname);
            Assert.Equal(new DateTime(2021, 3, 4), info.createDate);
        }

        [Fact]
        public void loadFromFileWritesDefaultsAndSkipsCommentsAndBadLines()
        {
            string config = Path.Combine(dir, "screens.txt");
            // The file does not exist yet, so this call writes the default list, which includes
            // 1260x2720.
            MobileDeviceScreen.loadFromFile(config);
            Assert.True(File.Exists(config));
            Assert.True(MobileDeviceScreen.isMobileDeviceScreen(1260, 2720));

            // A comment, a blank line and a line without commas are skipped; the kept line uses
            // full-width commas as separators.
            File.WriteAllLines(config, new[] { "# x, 7, 9", "", "bad line", "pad，720，1600" });
            MobileDeviceScreen.loadFromFile(config);

            Assert.Single(MobileDeviceScreen.screenInfos);
            Assert.True(MobileDeviceScreen.isMobileDeviceScreen(720, 1600));
            // 1080x2400 is not listed but has the same 9:20 proportion as 720x1600, so matching is
            // expected by ratio. The 1260x2720 check shows the defaults were replaced, not merged.
            Assert.True(MobileDeviceScreen.isMobileDeviceScreen(1080, 2400));
            Assert.False(MobileDeviceScreen.isMobileDeviceScreen(1260, 2720));
        }
    }
}
