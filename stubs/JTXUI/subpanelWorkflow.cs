// Stand-in for the host program's workflow panel (not the product): the selected job's steps,
// run and checked off in order.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTX.Utilities;

namespace ESRI.ArcGIS.JTXUI
{
    public class subpanelWorkflow : UserControl, IJTXJobPanel, IJTXWorkflowPanel
    {
        private readonly ListView m_steps = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, Name = "Steps" };
        private JTXJob m_job;

        public subpanelWorkflow()
        {
            m_steps.Columns.Add("Step", 160);
            m_steps.Columns.Add("Done", 60);
            Controls.Add(m_steps);
        }

        public void SetJob(IJTXJob job)
        {
            m_job = (JTXJob)job;
            RefreshJob();
        }

        public void ReloadWorkflow(IJTXJob job) { SetJob(job); }

        public void RefreshJob()
        {
            m_steps.Items.Clear();
            if (m_job == null)
                return;
            JTXStep current = m_job.CurrentStep;
            foreach (JTXStep step in m_job.Steps)
            {
                ListViewItem item = m_steps.Items.Add(new ListViewItem(new[] { step.Name, step.Done ? "done" : "" }));
                if (current != null && step.Order == current.Order)
                {
                    item.Font = new Font(m_steps.Font, FontStyle.Bold);
                    item.Selected = ConfigurationCache.AutoSelectCurrentStep;
                }
            }
            if (ConfigurationCache.AutoFitWorkflow)
                m_steps.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        public List<string> GetCurrentStepNames()
        {
            List<string> names = new List<string>();
            JTXStep step = m_job == null ? null : m_job.CurrentStep;
            if (step != null)
                names.Add(step.Name);
            return names;
        }

        /// <summary>The job is assigned to the current user and not closed.</summary>
        public bool CanUpdate
        {
            get
            {
                return m_job != null && m_job.Stage != jtxJobStage.jtxJobStageClosed
                    && m_job.AssignedType == jtxAssignmentType.jtxAssignmentTypeUser
                    && m_job.AssignedTo.ToUpper() == ConfigurationCache.GetCurrentSystemUser().ToUpper();
            }
        }

        public bool CanCheckCurrentStep { get { return m_job != null && m_job.CurrentStep != null; } }
        public bool CanRunCurrentStep { get { return CanCheckCurrentStep; } }
        public bool CanAutoRunCurrentStep { get { return CanCheckCurrentStep && m_job.CurrentStep.AutoRun; } }

        /// <summary>Marks the current step done and moves on to the next.</summary>
        public void CheckCurrentStep()
        {
            string name = m_job.CurrentStep.Name;
            m_job.CompleteCurrentStep();
            JobUtilities.LogJobAction(m_job.Database, m_job, "CompleteStep", name, null);
            RefreshJob();
        }

        /// <summary>Runs the current step, recorded in the job's history.</summary>
        public void RunCurrentStep()
        {
            // In this stub, running a step only writes an ExecuteStep entry to the job's history
            // and redraws the list. The Workflow Manager panel instead executes the step's
            // configured action.
            JobUtilities.LogJobAction(m_job.Database, m_job, "ExecuteStep", m_job.CurrentStep.Name, null);
            RefreshJob();
        }

        /// <summary>Runs an automatic step, which completes it.</summary>
        public void AutoRunCurrentStep()
        {
            RunCurrentStep();
            CheckCurrentStep();
        }
    }
}
