namespace ESRI.ArcGIS.JTXUI
{
    partial class promptExportTransactions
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(promptExportTransactions));
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button_browseFolder = new System.Windows.Forms.Button();
            this.button_browseFile = new System.Windows.Forms.Button();
            this.textBox_folderPath = new System.Windows.Forms.TextBox();
            this.textBox_filePath = new System.Windows.Forms.TextBox();
            this.radioButton_perTrans = new System.Windows.Forms.RadioButton();
            this.radioButton_allTrans = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button_buildQuery = new System.Windows.Forms.Button();
            this.textBox_query = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button_okay = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // folderBrowser
            // 
            resources.ApplyResources(this.folderBrowser, "folderBrowser");
            this.folderBrowser.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "xml";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            this.saveFileDialog.InitialDirectory = "c:\\";
            this.saveFileDialog.RestoreDirectory = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.groupBox1);
            this.flowLayoutPanel1.Controls.Add(this.groupBox2);
            this.flowLayoutPanel1.Controls.Add(this.panel1);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button_browseFolder);
            this.groupBox1.Controls.Add(this.button_browseFile);
            this.groupBox1.Controls.Add(this.textBox_folderPath);
            this.groupBox1.Controls.Add(this.textBox_filePath);
            this.groupBox1.Controls.Add(this.radioButton_perTrans);
            this.groupBox1.Controls.Add(this.radioButton_allTrans);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // button_browseFolder
            // 
            resources.ApplyResources(this.button_browseFolder, "button_browseFolder");
            this.button_browseFolder.Name = "button_browseFolder";
            this.button_browseFolder.UseVisualStyleBackColor = true;
            this.button_browseFolder.Click += new System.EventHandler(this.button_browseFolder_Click);
            // 
            // button_browseFile
            // 
            resources.ApplyResources(this.button_browseFile, "button_browseFile");
            this.button_browseFile.Name = "button_browseFile";
            this.button_browseFile.UseVisualStyleBackColor = true;
            this.button_browseFile.Click += new System.EventHandler(this.button_browseFile_Click);
            // 
            // textBox_folderPath
            // 
            resources.ApplyResources(this.textBox_folderPath, "textBox_folderPath");
            this.textBox_folderPath.Name = "textBox_folderPath";
            this.textBox_folderPath.TextChanged += new System.EventHandler(this.textBox_folderPath_TextChanged);
            // 
            // textBox_filePath
            // 
            resources.ApplyResources(this.textBox_filePath, "textBox_filePath");
            this.textBox_filePath.Name = "textBox_filePath";
            this.textBox_filePath.TextChanged += new System.EventHandler(this.textBox_filePath_TextChanged);
            // 
            // radioButton_perTrans
            // 
            resources.ApplyResources(this.radioButton_perTrans, "radioButton_perTrans");
            this.radioButton_perTrans.Name = "radioButton_perTrans";
            this.radioButton_perTrans.UseVisualStyleBackColor = true;
            this.radioButton_perTrans.CheckedChanged += new System.EventHandler(this.radioButton_perTrans_CheckedChanged);
            // 
            // radioButton_allTrans
            // 
            resources.ApplyResources(this.radioButton_allTrans, "radioButton_allTrans");
            this.radioButton_allTrans.Checked = true;
            this.radioButton_allTrans.Name = "radioButton_allTrans";
            this.radioButton_allTrans.TabStop = true;
            this.radioButton_allTrans.UseVisualStyleBackColor = true;
            this.radioButton_allTrans.CheckedChanged += new System.EventHandler(this.radioButton_allTrans_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button_buildQuery);
            this.groupBox2.Controls.Add(this.textBox_query);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // button_buildQuery
            // 
            resources.ApplyResources(this.button_buildQuery, "button_buildQuery");
            this.button_buildQuery.Name = "button_buildQuery";
            this.button_buildQuery.UseVisualStyleBackColor = true;
            this.button_buildQuery.Click += new System.EventHandler(this.button_buildQuery_Click);
            // 
            // textBox_query
            // 
            resources.ApplyResources(this.textBox_query, "textBox_query");
            this.textBox_query.Name = "textBox_query";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_okay);
            this.panel1.Controls.Add(this.button_cancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // button_okay
            // 
            resources.ApplyResources(this.button_okay, "button_okay");
            this.button_okay.Name = "button_okay";
            this.button_okay.UseVisualStyleBackColor = true;
            this.button_okay.Click += new System.EventHandler(this.button_okay_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button_cancel, "button_cancel");
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // promptExportTransactions
            // 
            this.AcceptButton = this.button_okay;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_cancel;
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "promptExportTransactions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.promptExportTransactions_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button_browseFolder;
        private System.Windows.Forms.Button button_browseFile;
        private System.Windows.Forms.TextBox textBox_folderPath;
        private System.Windows.Forms.TextBox textBox_filePath;
        private System.Windows.Forms.RadioButton radioButton_perTrans;
        private System.Windows.Forms.RadioButton radioButton_allTrans;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button_buildQuery;
        private System.Windows.Forms.TextBox textBox_query;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button_okay;
        private System.Windows.Forms.Button button_cancel;
    }
}
