/*
 * Dialog that picks a user or group to assign jobs to, wrapping an assignment control. The
 * three-argument constructor chains to the one-argument constructor, which attaches the control to
 * the database, and then preselects an existing assignment. Callers read AssignedTo and
 * AssignmentType after ShowDialog returns OK.
 */
using System;

using System.Windows.Forms;

using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;

using ESRI.ArcGIS.JTXUI.Forms;

namespace ESRI.ArcGIS.JTXUI.Commands.Forms
{
	public partial class AssignJobsForm : Form
	{
		#region constructors

		public AssignJobsForm(IJTXDatabase ipDatabase)
		{
			InitializeComponent();

			// Has to run before any value is set on the control, which the chained constructor
			// ensures.
			assignmentControl.AttachAsOmnipotent(ipDatabase);
		}

		// Use this one for updating an existing assignment
		public AssignJobsForm(IJTXDatabase ipDatabase, jtxAssignmentType assignedType, string strAssignedTo) : this(ipDatabase)
		{
			assignmentControl.AssignedType = assignedType;
			// A null or empty name keeps the control's default choice, but the type is always
			// applied.
			if (!string.IsNullOrEmpty(strAssignedTo))
				assignmentControl.AssignedTo = strAssignedTo;
		}
		#endregion

		#region public properties

		public string AssignedTo
		{
			get
			{
				return assignmentControl.AssignedTo;
			}
		}

		public jtxAssignmentType AssignmentType
		{
			get
			{
				return assignmentControl.AssignedType;
			}
		}

		#endregion // public properties

		#region event handlers

		private void button_okay_Click(object sender, EventArgs e)
		{
			// Setting DialogResult is what makes ShowDialog return OK, which callers test before
			// reading the properties.
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void button_cancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion // event handlers

	}
}
