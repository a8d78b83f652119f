/*
 * Exports the jobs selected in the current job view to one XML file chosen in a save dialog.
 * Attach caches whether the user has the export-jobs privilege. Enabled requires that flag, a job
 * view and a non-empty selection. OnClick collects the selected job IDs, reloads those jobs as a
 * set from the job manager, serializes the set under the name "Jobs" and writes the XML as UTF-8,
 * with a wait cursor on the owner form meanwhile.
 */
using System.Collections.Generic;
using System.Text;
using ESRI.ArcGIS.JTXUI.Commands;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using System.Windows.Forms;
using System.IO;
using ESRI.ArcGIS.JTX.Utilities;

namespace ESRI.ArcGIS.JTXUI.Commands
{
    class ExportJobToFileCommand : BaseCommand
    {
        private bool m_bCanExportJobs;

        public ExportJobToFileCommand()
        {
            m_strName = "ESRI.ArcGIS.JTXUI.Commands.ExportJobToFileCommand";
            m_strCaption = Resources.CaptionExportJobToFile;
            m_strToolTip = Resources.TipExportJobToFile;
        }

        public override void Attach(object initData)
        {
            base.Attach(initData);
            // When the configuration cache is not initialized, the privilege is never read and the
            // flag keeps its default false, leaving the command disabled.
            if (ConfigurationCache.IsInitialized)
            {
                m_bCanExportJobs = ConfigurationCache.CurrentUserHasPrivilege(Constants.PRIV_EXPORT_JOBS);
            }
        }

        public override void OnClick()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Filter = Resources.ExportFilter;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                List<IJTXJob> jobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
                // Selected jobs 12 and 30, for example, give ids {12, 30}; the array is passed by
                // ref, as GetJobs declares.
                int[] ids = new int[jobs.Count];
                for (int i = 0; i < jobs.Count; i++)
                {
                    ids[i] = jobs[i].ID;
                }

                if (m_pApplication == null)
                {
                    return;
                }

                IJTXJobSet jobSet = m_pApplication.CurrentDatabase.JobManager.GetJobs(ref ids);

                Form ownerForm = m_pApplication.Owner as Form;
                if (ownerForm != null)
                {
                    ownerForm.Cursor = Cursors.WaitCursor;
                }

                try
                {
                    IJTXXMLStreamWriter xmlstreamwriter = new JTXXMLStreamWriter();
                    xmlstreamwriter.AddJTXObject("Jobs", jobSet);

                    string xml = xmlstreamwriter.XML;

                    // The false argument overwrites rather than appends, and the encoding is set
                    // to UTF-8 explicitly.
                    using (TextWriter writer = new StreamWriter(saveFileDialog.FileName, false, Encoding.UTF8))
                    {
                        writer.Write(xml);
                        writer.Close();
                    }
                }
                finally
                {
                    // Runs even if serialization or writing throws; the exception then propagates
                    // and the completion message is not shown.
                    if (ownerForm != null)
                    {
                        ownerForm.Cursor = Cursors.Default;
                    }
                }


                MessageBox.Show(Resources.ExportCompleted, Resources.Export, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public override bool Enabled
        {
            get
            {
                if (m_pApplication.CurrentView is IJTXJobView && m_bCanExportJobs)
                {
                    List<IJTXJob> jobs = ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).SelectedJobs;
                    if (jobs != null && jobs.Count > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
