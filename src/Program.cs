/*
 * Loads the phone screen size list, then enables visual styles and runs MainForm on the STA main
 * thread until it closes.
 */
using FileSort.util;
using System;
using System.Windows.Forms;

namespace FileSort
{
    internal static class Program
    {
        /**
         * 应用程序的主入口点
         */
        [STAThread]
        static void Main()
        {
            // 手机屏幕尺寸配置，文件不存在时写入默认列表
            MobileDeviceScreen.loadFromFile("MobileDeviceScreen.txt");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
