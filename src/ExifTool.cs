/*
 * Classifies an image or video file into a MediaType and reads its dimensions, date, make and
 * model by running exiftool.exe from the libs folder and parsing its "name : value" text lines.
 * exif filters by extension, runs the tool through ExecUtil.execAndReturn and hands the output to
 * parse. parse fills an ExifInfo from known tag names. It then chooses a type from, in order, the
 * User Comment tag, "screenshot" in the file or directory name, and rules on extension,
 * dimensions, make, model and duration. Last, it falls back to the file's last write time when no
 * date was found.
 */
using FileSort.util;
using System;
using System.IO;

namespace FileSort
{
    public class ExifTool
    {
        /// <summary>
        /// A relative path, so it resolves against the process's current directory.
        /// </summary>
        public static String ExifToolExePath = Path.Combine("libs", "exiftool.exe");

        /**
         * 获取exif
         */
        public static ExifInfo exif(String fileFullName)
        {
            if (FileExtNames.isVideoFile(fileFullName) || FileExtNames.isImageFile(fileFullName))
            {
                // The path is wrapped in double quotes so that one containing spaces reaches the
                // tool as a single argument.
                String info = ExecUtil.execAndReturn(ExifToolExePath, $"\"{fileFullName}\"", "");
                return parse(fileFullName, info);
            }
            // Files with other extensions yield null, so callers must check for it.
            return null;
        }


        public enum MediaType
        {
            /**
             * 未知
             */
            Unknown = 0,
            /**
             * 照片
             */
            Photo = 1,
            /**
             * 视频
             */
            Video = 2,
            /**
             * 截屏
             */
            Screenshot = 3,
            /**
             * 图片
             */
            Picture = 4,
            /**
             * 录屏
             */
            VideoRecording = 5,
            /**
             * 短视频
             */
            ShortVideo = 6,
            /**
             * 其它视频
             */
            OtherVideo = 7
        }

        /**
         * 媒体类型
         */
        public class MediaTypeUtil
        {

            /**
             * 类型转字符串
             */
            public static String ToTypeStr(MediaType type)
            {
                // Values outside the enum fall to the default branch and read as unknown, the same
                // as Unknown itself.
                String typeStr = "";
                switch (type)
                {
                    case MediaType.Unknown:
                        typeStr = "未知";
                        break;
                    case MediaType.Photo:
                        typeStr = "照片";
                        break;
                    case MediaType.Video:
                        typeStr = "录像";
                        break;
                    case MediaType.Screenshot:
                        typeStr = "截屏";
                        break;
                    case MediaType.Picture:
                        typeStr = "图片";
                        break;
                    case MediaType.VideoRecording:
                        typeStr = "录屏";
                        break;
                    case MediaType.ShortVideo:
                        typeStr = "短视频";
                        break;
                    case MediaType.OtherVideo:
                        typeStr = "其它视频";
                        break;
                    default:
                        typeStr = "未知";
                        break;
                }
                return typeStr;
            }
        }

        /**
        * 解析
        */
        public static ExifInfo parse(String fileFullName, String info)
        {
            // The tool's output is split on CRLF with blank lines dropped. Fewer than five lines
            // counts as a failed read, and name, directory and date then come from the path and
            // the file system instead.
            String[] infos = info.Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            ExifInfo exifInfo = new ExifInfo();
            exifInfo.type = MediaType.Unknown;
            // Duration stays local: it only feeds the video rules below and is not stored on
            // ExifInfo.
            int durationSecond = 0;
            if (infos.Length < 5)
            {
                
                Console.WriteLine("WARN: 文件Extif解析异常 " + fileFullName);
                exifInfo.filename = Path.GetFileName(fileFullName);
                exifInfo.dirname = Path.GetDirectoryName(fileFullName);
                exifInfo.createDate = File.GetLastWriteTime(fileFullName);
                
            }
            else
            {
                foreach (String line in infos)
                {
                    // Each line is split at its first colon, so a value that holds colons, such as
                    // a date or "0:03:25", stays whole.
                    int maoIndex = line.IndexOf(':');
                    String keyName = line.Substring(0, maoIndex).Trim();
                    String value = line.Substring(maoIndex + 1).Trim();
                    if ("File Name".Equals(keyName))
                    {
                        exifInfo.filename = value;
                    }
                    else if ("Directory".Equals(keyName))
                    {
                        exifInfo.dirname = value;
                    }
                    else if ("Image Width".Equals(keyName))
                    {
                        try
                        {
                            exifInfo.width = Convert.ToInt32(value);
                        }
                        catch (Exception)
                        {
                            // A value such as "1920.0" fails Convert.ToInt32, so the integer part
                            // before the dot is used, giving 1920.
                            exifInfo.width = Convert.ToInt32(value.Substring(0, value.IndexOf('.')));
                        }
                    }
                    else if ("Image Height".Equals(keyName))
                    {
                        try
                        {
                            exifInfo.height = Convert.ToInt32(value);
                        }
                        catch (Exception)
                        {
                            exifInfo.height = Convert.ToInt32(value.Substring(0, value.IndexOf('.')));
                        }
                    }
                    else if ("Create Date".Equals(keyName))
                    {
                        // Year 1 is the default DateTime, meaning no date yet, so the first Create
                        // Date that parses is kept and later ones do not overwrite it. For
                        // example, "2021:03:05 14:22:10" parses; unparsable values leave the date
                        // unset.
                        if (exifInfo.createDate.Year == 1)
                        {
                            try
                            {
                                exifInfo.createDate = DateTime.ParseExact(value, "yyyy:MM:dd HH:mm:ss", null);
                            }
                            catch (FormatException)
                            {
                            }
                        }
                    }
                    else if ("Make".Equals(keyName))
                    {
                        exifInfo.make = value;
                    }
                    else if ("Camera Model Name".Equals(keyName))
                    {
                        exifInfo.cameraModel = value;
                    }
                    else if ("User Comment".Equals(keyName))
                    {
                        // 截屏
                        if (value.ToLower().IndexOf("screenshot") >= 0)
                        {
                            // Relies on the File Name value from an earlier line. jpg, jpeg and
                            // png become Screenshot, mp4 and mov become VideoRecording, and other
                            // extensions keep Unknown.
                            String fileName = exifInfo.filename.ToLower();
                            if (fileName.EndsWith(".jpg") || fileName.EndsWith(".jpeg") || fileName.EndsWith(".png"))
                            {
                                exifInfo.type = MediaType.Screenshot;
                            }
                            else if (fileName.EndsWith(".mp4") || fileName.EndsWith(".mov"))
                            {
                                exifInfo.type = MediaType.VideoRecording;
                            }
                        }
                    }
                    else if ("Duration".Equals(keyName))
                    {
                        if (value.IndexOf(".") >= 0)
                            try
                            {
                                // A value like "12.53 s" keeps the whole seconds before the dot,
                                // giving 12.
                                durationSecond = Convert.ToInt32(value.Substring(0, value.IndexOf(".")));
                            }
                            catch (Exception)
                            {

                            }
                        else if (value.IndexOf(":") >= 0)
                        {
                            try
                            {
                                var parts = value.Split(':');
                                // A clock form such as "0:03:25" is read as hours, minutes and
                                // seconds: 0*3600 + 3*60 + 25 = 205. Any parse failure leaves the
                                // duration at 0.
                                durationSecond = Convert.ToInt32(parts[0]) * 3600 + Convert.ToInt32(parts[1]) * 60 + Convert.ToInt32(parts[2]);
                            }
                            catch (Exception)
                            {

                            }
                        }

                    }
                }
            }
            // "screenshot" anywhere in the lower-cased file name or directory name sets the same
            // types as the User Comment rule and can replace one already set; other extensions
            // keep their current type.
            String lowerFileName = exifInfo.filename.ToLower();
            // 截屏
            if (lowerFileName.IndexOf("screenshot") >= 0 || exifInfo.dirname.ToLower().IndexOf("screenshot") >= 0)
            {
                if (lowerFileName.EndsWith(".jpg") || lowerFileName.EndsWith(".jpeg") || lowerFileName.EndsWith(".png"))
                {
                    exifInfo.type = MediaType.Screenshot;
                }
                else if (lowerFileName.EndsWith(".mp4") || lowerFileName.EndsWith(".mov"))
                {
                    exifInfo.type = MediaType.VideoRecording;
                }
            }
            // 照片
            if (MediaType.Unknown == exifInfo.type)
            {
                // Only files still Unknown are classified here, and the branch order matters. png
                // is checked before the jpg rules and ends as Picture, and a jpg or jpeg with a
                // Camera Model Name is taken as a Photo before any size test.
                if (lowerFileName.EndsWith(".webp") || lowerFileName.EndsWith(".gif"))
                {
                    exifInfo.type = MediaType.Picture;
                }
                else if (lowerFileName.EndsWith(".heic") || lowerFileName.EndsWith(".dng") || lowerFileName.EndsWith(".cr2"))
                {
                    exifInfo.type = MediaType.Photo;
                }
                else if (lowerFileName.EndsWith(".png"))
                {
                    exifInfo.type = MediaType.Picture;
                }
                else if (exifInfo.cameraModel != null && (lowerFileName.EndsWith(".jpg") || lowerFileName.EndsWith(".jpeg")))
                {
                    exifInfo.type = MediaType.Photo;
                }
                // 视频
                else if (FileExtNames.isVideoFile(lowerFileName))
                {
                    // Videos over 180 seconds become Video when a Make tag was read and OtherVideo
                    // otherwise. 180 seconds or less gives ShortVideo, including a duration that
                    // never parsed and stayed 0.
                    if (durationSecond > 180)
                        if (exifInfo.make != null)
                        {
                            exifInfo.type = MediaType.Video;
                        }
                        else
                        {
                            exifInfo.type = MediaType.OtherVideo;
                        }
                    else
                        exifInfo.type = MediaType.ShortVideo;
                }
                // 图片
                else if (lowerFileName.EndsWith(".jpg") || lowerFileName.EndsWith(".jpeg"))
                {
                    // IMG_开头就是照片
                    if (lowerFileName.StartsWith("img_"))
                    {
                        exifInfo.type = MediaType.Photo;
                    }
                    // 高清图片
                    else if (exifInfo.width * exifInfo.height > 5000000)
                    {
                        // More than five million pixels counts as a photo: 3000*2000 = 6,000,000
                        // passes, while 1920*1080 = 2,073,600 moves on to the screen-size test.
                        exifInfo.type = MediaType.Photo;
                    }
                    // 屏幕尺寸照片大概率是截屏
                    else if (MobileDeviceScreen.isMobileDeviceScreen(exifInfo.width, exifInfo.height))
                    {
                        // Dimensions accepted by isMobileDeviceScreen mark a jpg as a Screenshot;
                        // any jpg left over is a Picture.
                        exifInfo.type = MediaType.Screenshot;
                    }
                    else
                    {
                        exifInfo.type = MediaType.Picture;
                    }
                }
            }
            //文件时间，如果没有拍摄日期用最后修改时间
            if(exifInfo.createDate.Year == 1)
            {
                // Runs only when no Create Date was parsed; the path is rebuilt from the Directory
                // and File Name values with a backslash separator.
                FileInfo fileInfo = new FileInfo(exifInfo.dirname + "\\" + exifInfo.filename);
                exifInfo.createDate = fileInfo.LastWriteTime;
            }
            return exifInfo;
        }

        /// <summary>
        /// A plain record filled by parse; width and height stay 0, and make and cameraModel stay
        /// null, when their tags are absent.
        /// </summary>
        public class ExifInfo
        {
            public String filename;
            public String dirname;
            public int width;
            public int height;

            /**
             * 类型
             */
            public MediaType type;

            /**
             * 拍摄日期
             */
            public DateTime createDate;

            /**
             * 制造商
             */
            public String make;

            /**
             * 相机型号
             */
            public String cameraModel;

            /**
             * 转字符串
             */
            public String ToStr()
            {
                // Writes type as the enum name rather than the ToTypeStr label; a null make or
                // model prints as empty text.
                return String.Format("{0},  {1}*{2}, {3} by {4}/{5}", this.type, this.width, this.height, this.createDate, this.make, this.cameraModel);
            }
        }
    }



}
