namespace ESRI.ArcGIS.JTXUI.Commands.Forms
{
	partial class AssignJobsForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssignJobsForm));
			this.button_okay = new System.Windows.Forms.Button();
			this.button_cancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.assignmentControl = new ESRI.ArcGIS.JTXUI.Forms.AssignmentControl();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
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
			resources.ApplyResources(this.button_cancel, "button_cancel");
			this.button_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_cancel.Name = "button_cancel";
			this.button_cancel.UseVisualStyleBackColor = true;
			this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.assignmentControl);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// assignmentControl
			// 
			resources.ApplyResources(this.assignmentControl, "assignmentControl");
			this.assignmentControl.Name = "assignmentControl";
			// 
			// AssignJobsForm
			// 
			this.AcceptButton = this.button_okay;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button_cancel;
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button_cancel);
			this.Controls.Add(this.button_okay);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AssignJobsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button button_okay;
		private System.Windows.Forms.Button button_cancel;
		private ESRI.ArcGIS.JTXUI.Forms.AssignmentControl assignmentControl;
		private System.Windows.Forms.GroupBox groupBox1;
	}
}
