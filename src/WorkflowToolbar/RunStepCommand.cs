/*
 * Workflow-toolbar command that runs the current workflow step of the single job shown in a job
 * view. Enabled finds a subpanelWorkflow among the view's job panels and caches it, and Caption
 * and OnClick use that cached panel. A click auto-runs the step when the panel allows it and
 * otherwise runs it normally. The caption names the step only when exactly one is current.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.JTXUI.Commands;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Commands.Properties;

namespace ESRI.ArcGIS.JTXUI.Commands.WorkflowToolbar
{
    class RunStepCommand : BaseCommand
    {
        /// <summary>
        /// Found lazily by Enabled and never searched for again once set.
        /// </summary>
        private subpanelWorkflow m_subPanelWorkflow;

        public RunStepCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.WorkflowToolbar.RunStepCommand";
            m_strCaption = Resources.CaptionRunCurrentStep;
            m_strToolTip = Resources.CaptionRunCurrentStep;

            SetIcon(Resources.ExecuteStep16);
        }

        public override void OnClick()
        {
            // Auto-run takes precedence; RunCurrentStep is used only when auto-run is not
            // possible.
            if (m_subPanelWorkflow.CanAutoRunCurrentStep)
            {
                m_subPanelWorkflow.AutoRunCurrentStep();
            }
            else
            {
                m_subPanelWorkflow.RunCurrentStep();
            }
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

                    // One current step named Review gives Run2 + "Review" + Elipse, several give
                    // Multiple, and none or a disabled command gives Run.
                    if (stepNames == null || stepNames.Count == 0 || !Enabled)
                    {
                        return Resources.Run;
                    }
                    else if (stepNames.Count > 1)
                    {
                        return Resources.Multiple;
                    }
                    else
                    {
                        return Resources.Run2 + stepNames[0] + Resources.Elipse;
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
                        // If more than one workflow panel exists, the last match wins.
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
                    if (m_pApplication.CurrentView.ViewPanel != null)
                    {
                        List<IJTXJob> jobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;

                        // Exactly one job must be selected; zero or several disable the command.
                        if (jobs == null || jobs.Count != 1)
                        {
                            return false;
                        }
                    }

                    // Either run mode is enough, matching OnClick, which tries auto-run first;
                    // CanUpdate must also hold.
                    return m_subPanelWorkflow.CanUpdate && (m_subPanelWorkflow.CanRunCurrentStep || m_subPanelWorkflow.CanAutoRunCurrentStep);

                }

                return false;
            }
        }
    }
}
