namespace FileSort
{
    partial class MainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtDir = new System.Windows.Forms.TextBox();
            this.btnSelectDir = new System.Windows.Forms.Button();
            this.chkAppendDate = new System.Windows.Forms.CheckBox();
            this.chkFixFileModTime = new System.Windows.Forms.CheckBox();
            this.chkAutoCheck = new System.Windows.Forms.CheckBox();
            this.chkAutoSort = new System.Windows.Forms.CheckBox();
            this.chkAutoFixFileModTime = new System.Windows.Forms.CheckBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.lblProgress = new System.Windows.Forms.Label();
            this.lblTaskCount = new System.Windows.Forms.Label();
            this.timerTaskCount = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // txtDir
            // 
            this.txtDir.Location = new System.Drawing.Point(12, 14);
            this.txtDir.Name = "txtDir";
            this.txtDir.Size = new System.Drawing.Size(360, 21);
            this.txtDir.TabIndex = 0;
            // 
            // btnSelectDir
            // 
            this.btnSelectDir.Location = new System.Drawing.Point(378, 12);
            this.btnSelectDir.Name = "btnSelectDir";
            this.btnSelectDir.Size = new System.Drawing.Size(90, 25);
            this.btnSelectDir.TabIndex = 1;
            this.btnSelectDir.Text = "选择目录";
            this.btnSelectDir.UseVisualStyleBackColor = true;
            this.btnSelectDir.Click += new System.EventHandler(this.btnSelectDir_Click);
            // 
            // chkAppendDate
            // 
            this.chkAppendDate.AutoSize = true;
            this.chkAppendDate.Location = new System.Drawing.Point(12, 48);
            this.chkAppendDate.Name = "chkAppendDate";
            this.chkAppendDate.Size = new System.Drawing.Size(108, 16);
            this.chkAppendDate.TabIndex = 2;
            this.chkAppendDate.Text = "文件名添加日期";
            this.chkAppendDate.UseVisualStyleBackColor = true;
            // 
            // chkFixFileModTime
            // 
            this.chkFixFileModTime.AutoSize = true;
            this.chkFixFileModTime.Location = new System.Drawing.Point(12, 72);
            this.chkFixFileModTime.Name = "chkFixFileModTime";
            this.chkFixFileModTime.Size = new System.Drawing.Size(144, 16);
            this.chkFixFileModTime.TabIndex = 3;
            this.chkFixFileModTime.Text = "按文件名修复修改时间";
            this.chkFixFileModTime.UseVisualStyleBackColor = true;
            // 
            // chkAutoCheck
            // 
            this.chkAutoCheck.AutoSize = true;
            this.chkAutoCheck.Location = new System.Drawing.Point(12, 96);
            this.chkAutoCheck.Name = "chkAutoCheck";
            this.chkAutoCheck.Size = new System.Drawing.Size(84, 16);
            this.chkAutoCheck.TabIndex = 4;
            this.chkAutoCheck.Text = "检查元数据";
            this.chkAutoCheck.UseVisualStyleBackColor = true;
            // 
            // chkAutoSort
            // 
            this.chkAutoSort.AutoSize = true;
            this.chkAutoSort.Location = new System.Drawing.Point(12, 120);
            this.chkAutoSort.Name = "chkAutoSort";
            this.chkAutoSort.Size = new System.Drawing.Size(108, 16);
            this.chkAutoSort.TabIndex = 5;
            this.chkAutoSort.Text = "按文件类型分类";
            this.chkAutoSort.UseVisualStyleBackColor = true;
            // 
            // chkAutoFixFileModTime
            // 
            this.chkAutoFixFileModTime.AutoSize = true;
            this.chkAutoFixFileModTime.Location = new System.Drawing.Point(12, 144);
            this.chkAutoFixFileModTime.Name = "chkAutoFixFileModTime";
            this.chkAutoFixFileModTime.Size = new System.Drawing.Size(144, 16);
            this.chkAutoFixFileModTime.TabIndex = 6;
            this.chkAutoFixFileModTime.Text = "按元数据修复修改时间";
            this.chkAutoFixFileModTime.UseVisualStyleBackColor = true;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(12, 172);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(90, 25);
            this.btnStart.TabIndex = 7;
            this.btnStart.Text = "开始整理";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(12, 210);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(0, 12);
            this.lblProgress.TabIndex = 8;
            // 
            // lblTaskCount
            // 
            this.lblTaskCount.AutoSize = true;
            this.lblTaskCount.Location = new System.Drawing.Point(12, 232);
            this.lblTaskCount.Name = "lblTaskCount";
            this.lblTaskCount.Size = new System.Drawing.Size(0, 12);
            this.lblTaskCount.TabIndex = 9;
            // 
            // timerTaskCount
            // 
            this.timerTaskCount.Interval = 500;
            this.timerTaskCount.Tick += new System.EventHandler(this.timerTaskCount_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 261);
            this.Controls.Add(this.txtDir);
            this.Controls.Add(this.btnSelectDir);
            this.Controls.Add(this.chkAppendDate);
            this.Controls.Add(this.chkFixFileModTime);
            this.Controls.Add(this.chkAutoCheck);
            this.Controls.Add(this.chkAutoSort);
            this.Controls.Add(this.chkAutoFixFileModTime);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblTaskCount);
            this.Name = "MainForm";
            this.Text = "FileSort";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtDir;
        private System.Windows.Forms.Button btnSelectDir;
        private System.Windows.Forms.CheckBox chkAppendDate;
        private System.Windows.Forms.CheckBox chkFixFileModTime;
        private System.Windows.Forms.CheckBox chkAutoCheck;
        private System.Windows.Forms.CheckBox chkAutoSort;
        private System.Windows.Forms.CheckBox chkAutoFixFileModTime;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.Label lblTaskCount;
        private System.Windows.Forms.Timer timerTaskCount;
    }
}
