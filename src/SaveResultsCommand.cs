/*
 * Adds a command that writes the current job view's results, as XML text, to a file the user
 * picks.
 */
using ESRI.ArcGIS.JTXUI.Commands.Properties;
using System.Windows.Forms;

namespace ESRI.ArcGIS.JTXUI.Commands
{
  public class SaveResultsCommand : BaseCommand
  {
    public SaveResultsCommand()
    {
      m_strName = "ESRI.ArcGIS.JTXUI.Commands.SaveResultsCommand";
      m_strCaption = Properties.Resources.CaptionSaveResults;
      m_strToolTip = Properties.Resources.CaptionSaveResults;
    }

    public override void OnClick()
    {
      SaveFileDialog dia = new SaveFileDialog();
      dia.RestoreDirectory = true;
      if (dia.ShowDialog() == DialogResult.OK)
      {
        // The cast requires the current view panel to be a job view panel. WriteAllText replaces
        // any existing file.
        System.IO.File.WriteAllText(dia.FileName, ((IJTXJobViewPanel)m_pApplication.CurrentView.ViewPanel).JobResults.XML);
      }
    }
  }
}
