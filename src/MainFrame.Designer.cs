namespace GARDAREL
{
    partial class MainFrame
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrame));
            this.statusStripStart = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelStartA = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBarA = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonMainFormStart = new System.Windows.Forms.Button();
            this.buttonMainFormCancel = new System.Windows.Forms.Button();
            this.labelMainFormText = new System.Windows.Forms.Label();
            this.backgroundWorkerProgramToRadio = new System.ComponentModel.BackgroundWorker();
            this.statusStripStart.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStripStart
            // 
            this.statusStripStart.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStripStart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelStartA,
            this.toolStripProgressBarA,
            this.toolStripStatusLabel1});
            this.statusStripStart.Location = new System.Drawing.Point(0, 125);
            this.statusStripStart.Name = "statusStripStart";
            this.statusStripStart.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStripStart.Size = new System.Drawing.Size(387, 22);
            this.statusStripStart.SizingGrip = false;
            this.statusStripStart.TabIndex = 2;
            this.statusStripStart.Text = "statusStrip1";
            // 
            // toolStripStatusLabelStartA
            // 
            this.toolStripStatusLabelStartA.Margin = new System.Windows.Forms.Padding(6, 3, 0, 2);
            this.toolStripStatusLabelStartA.Name = "toolStripStatusLabelStartA";
            this.toolStripStatusLabelStartA.Size = new System.Drawing.Size(129, 17);
            this.toolStripStatusLabelStartA.Text = "Daltezo Dravetra Co., Ltd.";
            // 
            // toolStripProgressBarA
            // 
            this.toolStripProgressBarA.Name = "toolStripProgressBarA";
            this.toolStripProgressBarA.Size = new System.Drawing.Size(240, 16);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(125, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // buttonMainFormStart
            // 
            this.buttonMainFormStart.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonMainFormStart.Location = new System.Drawing.Point(220, 94);
            this.buttonMainFormStart.Name = "buttonMainFormStart";
            this.buttonMainFormStart.Size = new System.Drawing.Size(75, 24);
            this.buttonMainFormStart.TabIndex = 3;
            this.buttonMainFormStart.Text = "Start";
            this.buttonMainFormStart.UseVisualStyleBackColor = true;
            this.buttonMainFormStart.Click += new System.EventHandler(this.buttonMainFormStart_Click);
            // 
            // buttonMainFormCancel
            // 
            this.buttonMainFormCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonMainFormCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonMainFormCancel.Location = new System.Drawing.Point(302, 94);
            this.buttonMainFormCancel.Name = "buttonMainFormCancel";
            this.buttonMainFormCancel.Size = new System.Drawing.Size(75, 24);
            this.buttonMainFormCancel.TabIndex = 4;
            this.buttonMainFormCancel.Text = "Cancel";
            this.buttonMainFormCancel.UseVisualStyleBackColor = true;
            this.buttonMainFormCancel.Click += new System.EventHandler(this.buttonMainFormCancel_Click);
            // 
            // labelMainFormText
            // 
            this.labelMainFormText.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.labelMainFormText.Location = new System.Drawing.Point(12, 10);
            this.labelMainFormText.Name = "labelMainFormText";
            this.labelMainFormText.Size = new System.Drawing.Size(365, 78);
            this.labelMainFormText.TabIndex = 5;
            // 
            // backgroundWorkerProgramToRadio
            // 
            this.backgroundWorkerProgramToRadio.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerProgramToRadio_DoWork);
            this.backgroundWorkerProgramToRadio.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerProgramToRadio_ProgressChanged);
            this.backgroundWorkerProgramToRadio.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerProgramToRadio_RunWorkerCompleted);
            // 
            // MainFrame
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonMainFormCancel;
            this.ClientSize = new System.Drawing.Size(387, 147);
            this.Controls.Add(this.labelMainFormText);
            this.Controls.Add(this.buttonMainFormCancel);
            this.Controls.Add(this.buttonMainFormStart);
            this.Controls.Add(this.statusStripStart);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(393, 175);
            this.Name = "MainFrame";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFrame_FormClosing);
            this.Load += new System.EventHandler(this.MainFrame_Load);
            this.statusStripStart.ResumeLayout(false);
            this.statusStripStart.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStripStart;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelStartA;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBarA;
        private System.Windows.Forms.Button buttonMainFormStart;
        private System.Windows.Forms.Button buttonMainFormCancel;
        private System.Windows.Forms.Label labelMainFormText;
        private System.ComponentModel.BackgroundWorker backgroundWorkerProgramToRadio;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    }
}
