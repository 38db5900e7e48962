/*
 * Reads a text table of device names and screen sizes into a static list shared by the whole
 * class, writing a three-entry default file when none exists, and checks a width and height
 * against that list. loadFromFile must run before isMobileDeviceScreen can match any listed size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace FileSort.util
{
    /// <summary>
    /// 解析手机屏幕配置文件
    /// </summary>
    public partial class MobileDeviceScreen
    {
        /// <summary>
        /// Unanchored, so a line only needs to contain a name, a comma and two fields of digits and
        /// spaces to be accepted.
        /// </summary>
        static public Regex regexLine = new Regex(@"([^,]+),([0-9 ]+),([0-9 ]+)");

        static public List<ScreenInfo> screenInfos = new List<ScreenInfo>();

        public class ScreenInfo
        {
            public string devName;
            public int width;
            public int height;

            public ScreenInfo(string devName, int width, int height)
            {
                this.devName = devName;
                this.width = width;
                this.height = height;
            }

            /// <summary>
            /// Splits on every comma and uses the first three parts; any further fields are
            /// ignored.
            /// </summary>
            public static ScreenInfo parse(string str)
            {
                var temp = str.Split(',');
                return new ScreenInfo(temp[0].Trim(), int.Parse(temp[1].Trim()), int.Parse(temp[2].Trim()));
            }
        }

        static public void createDefaultConfigFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                StreamWriter sw = new StreamWriter(fileName);
                sw.WriteLine("# dev name, width, height");
                sw.WriteLine("1080P, 1080, 1920");
                sw.WriteLine("p40 pro+, 1200, 2640");
                sw.WriteLine("mate 60 pro+, 1260, 2720");
                sw.Close();
            }
        }

        static public void loadFromFile(string fileName)
        {
            if (!File.Exists(fileName))
            {
                createDefaultConfigFile(fileName);
            }

            // Clearing first means each reload replaces the list rather than extending it.
            screenInfos.Clear();
            StreamReader sr = new StreamReader(fileName);
            if (sr != null)
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    // Full-width commas are turned into ASCII commas so either separator works.
                    line = line.Replace("，", ",").Trim();
                    if (line.StartsWith("#") || line.Length == 0)
                    {
                        continue;
                    }

                    if (regexLine.IsMatch(line))
                    {
                        screenInfos.Add(ScreenInfo.parse(line));
                    }
                }
            }
            sr.Close();
        }

        static public bool isMobileDeviceScreen(int width, int height)
        {
            foreach (var info in screenInfos)
            {
                // Order matters: a 1080 by 1920 entry does not match 1920 by 1080 here, and sizes
                // with no exact entry fall through to isMobileDeviceScreenByRatio.
                if (info.width == width && info.height == height)
                {
                    return true;
                }
            }
            return isMobileDeviceScreenByRatio(width, height);
        }
    }
}
