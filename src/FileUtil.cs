/*
 * File-system helpers: a byte-for-byte comparison of two files, removal of ".DS_Store" entries so
 * callers can skip them, and a bottom-up sweep that deletes empty directories while leaving .git
 * and .svn trees alone.
 */
using System;
using System.IO;

namespace FileSort
{
    internal class FileUtil
    {
        /**
         * 是否同一个文件，字节比较
         */
        public static bool areSameFile(String fullName, String newFullName)
        {
            // 文件大小不同
            FileInfo i1 = new FileInfo(fullName);
            FileInfo i2 = new FileInfo(newFullName);
            // Different lengths settle the answer without opening either file.
            if (i1.Length != i2.Length)
            {
                return false;
            }

            // 文件大小相同，逐字节比较
            using (FileStream stream1 = File.OpenRead(fullName))
            using (FileStream stream2 = File.OpenRead(newFullName))
            {
                byte[] b1 = new Byte[4096];
                byte[] b2 = new Byte[4096];
                int len1 = 0, len2 = 0;
                do
                {
                    // Both files are read side by side in 4096-byte chunks. A chunk that differs
                    // in size or in any byte returns false, and the loop ends when the first file
                    // reads 0 bytes.
                    len1 = stream1.Read(b1, 0, b1.Length);
                    len2 = stream2.Read(b2, 0, b2.Length);

                    if (len1 != len2)
                    {
                        return false;
                    }
                    for (int i = 0; i < len1; i++)
                    {
                        if (b1[i] != b2[i])
                        {
                            return false;
                        }
                    }
                } while (len1 > 0);
            }

            return true;
        }

        /**
         * 跳过协删除最常见的文件
         */
        public static bool skipAndDel(FileInfo fi)
        {
            // Matches on the end of the name, and a failed delete is ignored: the file is still
            // reported as skipped by returning true.
            if (fi.Name.EndsWith(".DS_Store"))
            {
                try
                {
                    fi.Delete();
                }
                catch (Exception)
                {

                }
                // 如果是空目录，先删除后续删除自动处理
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as the FileInfo overload, taking a path string instead.
        /// </summary>
        public static bool skipAndDel(String fullName)
        {
            if (fullName.EndsWith(".DS_Store"))
            {
                try
                {
                    File.Delete(fullName);
                }
                catch (Exception)
                {

                }
                // 如果是空目录，先删除后续删除自动处理
                return true;
            }
            return false;
        }

        /**
         * 清除空目录
         */
        public static void clearEmptyDir(DirectoryInfo di)
        {
            if (di.Name.Equals(".git") || di.Name.Equals(".svn"))
            {
                return;
            }
            // 先递归
            DirectoryInfo[] dis = di.GetDirectories();
            // Children are cleared first and the directory is then listed again, so one holding
            // only empty subdirectories becomes empty and is deleted in the same call. For a/b
            // with b empty, b goes first, then a.
            foreach (DirectoryInfo childDi in dis)
            {
                clearEmptyDir(childDi);
            }
            // 再判断和删除当前
            if (di.GetDirectories().Length == 0 && di.GetFiles().Length == 0)
            {
                try
                {
                    di.Delete();
                    Console.WriteLine("删除：" + di.FullName);
                }
                catch
                {
                    // A failed delete is only logged, so the sweep carries on.
                    Console.WriteLine("删除失败：" + di.FullName);
                }

            }
        }
    }
}
