/*
 * Runs an external executable with no window and redirected standard streams, waiting for it to
 * exit. Both methods first check the binary exists, showing a message box and throwing
 * FileNotFoundException if not; exec discards the output, while execAndReturn returns everything
 * written to standard output.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FileSort
{
    public class ExecUtil
    {
        public static void exec(String BIN_PATH, String argument, String workDir)
        {
            if (!File.Exists(BIN_PATH))
            {
                MessageBox.Show("缺少依赖文件：" + BIN_PATH);
                throw new FileNotFoundException("依赖文件：" + BIN_PATH);
            }
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = BIN_PATH;
            proc.StartInfo.Arguments = argument;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            // Both redirected streams are read asynchronously so the child can keep writing while
            // WaitForExit blocks; no handler receives the lines.
            proc.BeginOutputReadLine();
            proc.BeginErrorReadLine();
            proc.WaitForExit();
            proc.Close();
        }
        public static string execAndReturn(String BIN_PATH, String argument, String workDir)
        {
            if (!File.Exists(BIN_PATH))
            {
                MessageBox.Show("缺少依赖文件：" + BIN_PATH);
                throw new FileNotFoundException("依赖文件：" + BIN_PATH);
            }
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            proc.StartInfo.FileName = BIN_PATH;
            proc.StartInfo.Arguments = argument;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            // Standard error drains in the background while standard output is read to its end
            // before WaitForExit, so neither pipe can fill and stall the child before it exits.
            proc.BeginErrorReadLine();

            string data = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            proc.Close();

            return data;
        }
    }
}
