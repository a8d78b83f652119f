/*
 * Workflow-toolbar command that checks off the current workflow step of the single job shown in a
 * job view. Enabled finds a subpanelWorkflow among the view's job panels and caches it, and
 * Caption and OnClick then use that cached panel. The caption names the current step when there is
 * exactly one, and falls back to a generic label otherwise.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.JTXUI.Commands;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTX;
using System.Windows.Forms;
using ESRI.ArcGIS.JTXUI.Commands.Properties;

namespace ESRI.ArcGIS.JTXUI.Commands.WorkflowToolbar
{
    class CheckStepCommand : BaseCommand
    {
        /// <summary>
        /// Null until Enabled first finds a workflow panel; once set, it is not searched for again.
        /// </summary>
        private subpanelWorkflow m_subPanelWorkflow;

        public CheckStepCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.WorkflowToolbar.CheckStepCommand";
            m_strCaption = Resources.CaptionCheckOffCurrentStep;
            m_strToolTip = Resources.CaptionCheckOffCurrentStep;

            SetIcon(Resources.MarkAsComplete16);
        }


        public override void OnClick()
        {
            m_subPanelWorkflow.CheckCurrentStep();
        }

        public override void Attach(object initData)
        {
            base.Attach(initData);
        }

        public override string Caption
        {
            get
            {
                if (m_subPanelWorkflow == null)
                {
                    return m_strCaption;
                }
                else
                {
                    List<string> stepNames = m_subPanelWorkflow.GetCurrentStepNames();

                    // One current step named Review gives Complete2 + "Review" + Elipse, two or
                    // more give Multiple, and none or a disabled command gives Complete.
                    if (stepNames == null || stepNames.Count == 0 || !Enabled)
                    {
                        return Resources.Complete;
                    }
                    else if (stepNames.Count > 1)
                    {
                        return Resources.Multiple;
                    }
                    else
                    {
                        return Resources.Complete2 + stepNames[0] + Resources.Elipse;
                    }



                }
            }
        }

        public override bool Enabled
        {
            get
            {
                if (m_subPanelWorkflow == null)
                {
                    if (m_pApplication.CurrentView != null && m_pApplication.CurrentView.ViewPanel is IJTXJobViewPanel)
                    {
                        IJTXJobViewPanel viewPanel = (IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel;
                        // If several panels are subpanelWorkflow, the loop keeps the last one.
                        for (int i = 0; i < viewPanel.JobPanels.Count; i++)
                        {
                            if (viewPanel.JobPanels[i] is subpanelWorkflow)
                            {
                                m_subPanelWorkflow = (subpanelWorkflow)viewPanel.JobPanels[i];
                            }
                        }
                    }
                }
                if (m_subPanelWorkflow != null && m_pApplication.CurrentView is IJTXJobView)
                {
                    // With a null ViewPanel the selection check is skipped and the result rests on
                    // the panel's flags alone.
                    if (m_pApplication.CurrentView.ViewPanel != null)
                    {
                        List<IJTXJob> jobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;

                        // No selected job, or more than one, disables the command even when a
                        // workflow panel is present.
                        if (jobs == null || jobs.Count != 1)
                        {
                            return false;
                        }
                    }

                    return m_subPanelWorkflow.CanUpdate && m_subPanelWorkflow.CanCheckCurrentStep;

                }

                return false;
            }
        }
    }
}
