/*
 * Sorts the files under a chosen folder into year and month subfolders of that same folder,
 * optionally split by media type, and renames, retimes or deletes matching duplicates along the
 * way. moveFiles(String) counts the files, then walks the tree and queues one thread-pool work
 * item per file. processFile reads EXIF data, corrects the modification time, picks the target
 * through getSortDir and moves the file. A shared CountdownEvent lets the caller wait for every
 * queued file before empty folders are removed.
 */
using static FileSort.ExifTool;
using FileSort.util;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace FileSort
{
    public class ImageSort
    {
        /// <summary>
        /// Used for both worker and completion-port limits in ThreadPool.SetMaxThreads, which
        /// applies to the whole process's pool.
        /// </summary>
        static public int defaultMaxThreads = 16;
        private bool bAppendDate; //重命名日期
        private bool bFixFileModTime; // 修改文件修改时间， 按文件名
        private bool bAutoCheck; // true: 需要检查元数据
        private bool bAutoSort; // true: 按文件类型分
        private bool bAutoFixFileModTime;// 按照exif创建时间修复
        /// <summary>
        /// Root given to moveFiles(String); workers build every target path under it, so it must be
        /// set before any file is queued.
        /// </summary>
        private string baseOutPath;
        private CallbackHandler handler;
        private DateTime beginTime;
        /// <summary>
        /// Count from scanDir, which includes files under '#' folders and files FileUtil.skipAndDel
        /// drops, so it can be larger than the number of files actually processed.
        /// </summary>
        private int totalTask;

        /**
         * 判断是否为华为相册自动创建的文件名
         */
        public Regex regexHuaWeiPhotoFileName = new Regex("IMG_[0-9]{8}_[0-9]{6}");

        public interface CallbackHandler
        {
            void onProgressUpdate(ProgressType type, String msg);
        }

        public enum ProgressType
        {
            Start,
            Running,
            End
        }

        /// <summary>
        /// Starts at 1 so the count cannot reach zero while files are still being queued, because
        /// AddCount throws once the count is zero. moveFiles(String) removes that extra 1 after
        /// queuing, and each worker removes its own 1 in processFile's finally block.
        /// </summary>
        private CountdownEvent countdownEvent = new CountdownEvent(1);

        public void setAppendDate(bool isTrue)
        {
            bAppendDate = isTrue;
        }

        public void setFixFileModTime(bool isTrue)
        {
            bFixFileModTime = isTrue;
        }

        public void setAutoFixFileModTime(bool isTrue)
        {
            bAutoFixFileModTime = isTrue;
        }

        public void setAutoCheck(bool isTrue)
        {
            bAutoCheck = isTrue;
        }

        public void setAutoSort(bool isTrue)
        {
            bAutoSort = isTrue;
        }

        /// <summary>
        /// Builds the target path relative to baseOutPath from the EXIF creation date when info
        /// exists, otherwise from the modification time. Example: a creation date in November 2023
        /// gives 2023年\&lt;type string&gt;\11月 with bAutoSort, and 2023年\11月 without it.
        /// </summary>
        public string getSortDir(FileInfo fi, ExifInfo info)
        {
            if (bAutoSort)
            {
                if (info == null)
                {
                    return string.Format(@"{0}年\{1}\{2}月", fi.LastWriteTime.Year, MediaTypeUtil.ToTypeStr(MediaType.Unknown), fi.LastWriteTime.Month);
                }
                else
                {
                    return string.Format(@"{0}年\{1}\{2}月", info.createDate.Year, MediaTypeUtil.ToTypeStr(info.type), info.createDate.Month);
                }
            }

            if (info == null)
            {
                return string.Format(@"{0}年\{1}月", fi.LastWriteTime.Year, fi.LastWriteTime.Month);
            }
            else
            {
                return string.Format(@"{0}年\{1}月", info.createDate.Year, info.createDate.Month);
            }
        }

        public void setCallbackHandler(CallbackHandler _handler)
        {
            this.handler = _handler;
        }

        /// <summary>
        /// setCallbackHandler and the option setters must run first, since the handler is used
        /// unchecked and workers read the flags while running.
        /// </summary>
        public void moveFiles(String path)
        {
            this.handler.onProgressUpdate(ProgressType.Start, "开始运行");
            // 1. 扫描文件
            var totalTask = scanDir(new DirectoryInfo(path));
            this.totalTask = totalTask;
            beginTime = DateTime.Now;
            this.handler.onProgressUpdate(ProgressType.Start, "扫描到文件数量：" + totalTask);
            ThreadPool.SetMaxThreads(defaultMaxThreads, defaultMaxThreads);

            //计数器重置
            countdownEvent.Reset();

            // 2. 开始处理
            this.handler.onProgressUpdate(ProgressType.Start, "扫描到文件数量：" + totalTask + ", 正在准备分析任务");
            baseOutPath = path;
            moveFiles(new DirectoryInfo(path), true);
            this.handler.onProgressUpdate(ProgressType.Running, "扫描到文件数量：" + totalTask + ", 任务已增加，等待处理完成");

            //增加信号
            countdownEvent.Signal();
            // Blocks until every queued processFile has signalled; only then can empty folders be
            // deleted, since workers may still be creating target folders.
            countdownEvent.Wait();

            this.handler.onProgressUpdate(ProgressType.Running, "已整理完文件数量：" + totalTask + ", 已完成");

            // 3. 处理结束后删除空文件夹
            FileUtil.clearEmptyDir(new DirectoryInfo(path));
            this.handler.onProgressUpdate(ProgressType.End, "已整理完文件数量：" + totalTask + ", 清理空文件夹完成，最终结束");
        }

        /// <summary>
        /// Reads one more than the outstanding files while moveFiles(String) is still queuing.
        /// </summary>
        public int getCurTaskCount()
        {
            return countdownEvent.CurrentCount;
        }

        // 扫描所有文件
        public int scanDir(DirectoryInfo di)
        {
            // Recursive count of all files under di, without skipping '#' folders or filtered
            // files.
            int res = 0;
            // 开始遍历目录
            DirectoryInfo[] subDirs = di.GetDirectories();
            for (int i = 0; i < subDirs.Length; i++)
            {
                res += scanDir(subDirs[i]);
            }

            FileInfo[] fs = di.GetFiles();
            res += fs.Length;
            return res;
        }

        /// <summary>
        /// Recurses into subfolders before queuing this folder's own files; the top folder is not
        /// skipped even if its name starts with '#'. Each file FileUtil.skipAndDel does not consume
        /// gets its AddCount before it is queued, so the count covers work already in the pool.
        /// </summary>
        public void moveFiles(DirectoryInfo di, bool isFirstLevel)
        {
            // 以#开头的子目录跳过
            if (!isFirstLevel &&
                (di.Name.StartsWith("#")))
            { return; }
            // 开始遍历目录
            DirectoryInfo[] subDirs = di.GetDirectories();
            for (int i = 0; i < subDirs.Length; i++)
            {
                moveFiles(subDirs[i], false);
            }
            FileInfo[] fs = di.GetFiles();
            for (int i = 0; i < fs.Length; i++)
            {
                if (!FileUtil.skipAndDel(fs[i]))
                {
                        //增加任务数
                        countdownEvent.AddCount();

                        //加入任务队列
                        ThreadPool.QueueUserWorkItem(processFile, fs[i]);
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread for one file. Exceptions stop at the outer catch and the finally
        /// block always signals, so a failing file does not leave moveFiles waiting.
        /// </summary>
        private void processFile(object obj)
        {
            FileInfo fi = (FileInfo)obj;
            try
            {
                ExifInfo info = null;

                if (bAutoCheck)
                {
                    info = ExifTool.exif(fi.FullName);
                }

                if (bFixFileModTime)
                {
                    // 从文件名中解析出时间
                    try
                    {
                        // Expects the name to begin with the same 19-character stamp that
                        // bAppendDate writes, e.g. 2023-11-29_23-54-36_IMG_1.jpg; names that are
                        // shorter or formatted differently throw and show a message box from this
                        // pool thread.
                        DateTime dt = DateTime.ParseExact(fi.Name.Substring(0, 19), "yyyy-MM-dd_HH-mm-ss", null);
                        fi.LastWriteTime = dt;
                    }
                    catch (Exception e)
                    {
                        System.Windows.Forms.MessageBox.Show("修复时间时报错，文件：" + fi.Name + ", 原因：" + e.Message);
                    }
                }

                // 修复修改时间，根据exif
                if (info != null && bAutoFixFileModTime)
                {
                    // Only moves the time earlier, and ignores creation dates in or before the
                    // year 2000.
                    if (info.createDate.CompareTo(fi.LastWriteTime) < 0 && info.createDate.Year > 2000)
                    {
                        fi.LastWriteTime = info.createDate;
                    }
                }

                // 部分情况可能失效
                if (bAutoFixFileModTime)
                {
                    // 华为拍照的文件名格式： IMG_20231129_235436.jpg
                    var match = regexHuaWeiPhotoFileName.Match(fi.Name);
                    if (match.Success)
                    {
                        try
                        {
                            // The regex is not anchored, so the stamp may sit anywhere in the
                            // name; Substring(4) drops IMG_, leaving 20231129_235436 for the exact
                            // parse. Because this runs after the EXIF step, its result wins when
                            // both apply.
                            DateTime dt = DateTime.ParseExact(match.Value.Substring(4), "yyyyMMdd_HHmmss", null);
                            fi.LastWriteTime = dt;
                        }
                        catch (Exception e)
                        {
                            System.Windows.Forms.MessageBox.Show("修复时间时报错，文件：" + fi.Name + ", 原因：" + e.Message);
                        }
                    }
                }

                // The time fixes above change the folder only when info is null, because
                // getSortDir prefers the EXIF creation date.
                string outDir = baseOutPath + "\\" + getSortDir(fi, info);


                if (!Directory.Exists(outDir))
                {
                    Directory.CreateDirectory(outDir);
                }

                string prePrefixStr = "";
                if (bAppendDate)
                {
                    // 添加日期
                    if (info == null)
                    {
                        prePrefixStr = fi.LastWriteTime.ToString("yyyy-MM-dd_HH-mm-ss_");
                    }
                    else
                    {
                        prePrefixStr = info.createDate.ToString("yyyy-MM-dd_HH-mm-ss_");
                    }
                    // prefix检查
                    if (fi.Name.StartsWith(prePrefixStr))
                    {
                        prePrefixStr = ""; // 不再添加同样的前缀
                    }
                }

                // The comparison below ignores case, so a file already at its target path is left
                // untouched.
                string outFilePath = outDir + "\\" + prePrefixStr + fi.Name;
                // 当前路径的文件和目标文件不是同一个时，才操作
                if (!Path.GetFullPath(outFilePath).ToLower().Equals(fi.FullName.ToLower()))
                {
                    // 判断目标路径文件是否存在, 是否为相同文件
                    // 同名处理
                    bool bSameFile = false;
                    while (File.Exists(outFilePath))
                    {
                        if (FileUtil.areSameFile(fi.FullName, outFilePath))
                        {
                            bSameFile = true;
                            break;
                        }
                        // 不是相同文件， 修改名字
                        outFilePath = Path.GetDirectoryName(outFilePath) + "\\" + Path.GetFileNameWithoutExtension(outFilePath) + "-1" + Path.GetExtension(outFilePath);
                        Console.WriteLine("检测的同名文件: " + outFilePath);
                    }

                    // 相同文件直接删除，否则移动
                    if (bSameFile)
                    {
                        try
                        {
                            fi.Delete();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e.Message);
                        }
                    }
                    else
                    {
                        try
                        {
                            // A failed move is only logged; the file stays where it was.
                            File.Move(fi.FullName, outFilePath);
                        }
                        catch (Exception)
                        {
                            Console.WriteLine("移动文件失败: " + outFilePath);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("整理文件失败: " + fi.FullName + ", 原因：" + e.Message);
            }
            finally
            {
                //任务结束后手动减1
                countdownEvent.Signal();
            }
        }
    }
}
