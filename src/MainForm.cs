/*
 * Lets the user pick a folder, copies the five checkbox options into a new ImageSort, and runs its
 * moveFiles on a background thread so the window stays responsive. ImageSort reports back through
 * onProgressUpdate, which hops to the UI thread. Meanwhile a half-second timer polls the remaining
 * task count until the End message arrives.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace FileSort
{
    public partial class MainForm : Form, ImageSort.CallbackHandler
    {
        /// <summary>
        /// Replaced on every start; the timer and the callback read whichever instance is current.
        /// </summary>
        private ImageSort imageSort;

        public MainForm()
        {
            InitializeComponent();
            this.Text = "FileSort " + Version.versionName;
        }

        private void btnSelectDir_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtDir.Text = dialog.SelectedPath;
                }
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            string path = txtDir.Text;
            if (!Directory.Exists(path))
            {
                MessageBox.Show("目录不存在");
                return;
            }
            imageSort = new ImageSort();
            imageSort.setAppendDate(chkAppendDate.Checked);
            imageSort.setFixFileModTime(chkFixFileModTime.Checked);
            imageSort.setAutoCheck(chkAutoCheck.Checked);
            imageSort.setAutoSort(chkAutoSort.Checked);
            imageSort.setAutoFixFileModTime(chkAutoFixFileModTime.Checked);
            imageSort.setCallbackHandler(this);
            // Keeping start disabled until End stops a second run from replacing imageSort
            // mid-run. The timer starts only after imageSort is assigned, so its tick never reads
            // null.
            btnStart.Enabled = false;
            timerTaskCount.Start();
            // moveFiles 等待线程池处理完成才返回，放到后台线程
            new Thread(() => imageSort.moveFiles(path)) { IsBackground = true }.Start();
        }

        private void timerTaskCount_Tick(object sender, EventArgs e)
        {
            lblTaskCount.Text = "剩余任务数：" + imageSort.getCurTaskCount();
        }

        /**
         * 进度回调，由工作线程调用
         */
        public void onProgressUpdate(ImageSort.ProgressType type, String msg)
        {
            // BeginInvoke queues the update without blocking the worker thread. On End the timer
            // is stopped and ticked once more so the label shows the final count.
            BeginInvoke(new Action(() =>
            {
                lblProgress.Text = msg;
                if (type == ImageSort.ProgressType.End)
                {
                    timerTaskCount.Stop();
                    timerTaskCount_Tick(this, EventArgs.Empty);
                    btnStart.Enabled = true;
                }
            }));
        }
    }
}
