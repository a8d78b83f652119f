/*
 * Toolbar text box that runs a job search when Return is pressed. The text that UserText holds is
 * passed to the job manager's SearchJobs, which returns result XML and the query it built. The XML
 * is loaded into a query result, shown in the job view panel, and its job count is written to the
 * status bar. The built query is also added to the contents panel. Attach must receive the
 * IJTXApplication before any of this can run.
 */
using System;
using ESRI.ArcGIS.JTXUI;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI.Commands.Properties;

namespace ESRI.ArcGIS.JTXUI.Commands
{
  /// <summary>
  /// Toolbar text box that searches jobs
  /// </summary>
  internal class SearchJobsItem : IJTXToolbarTextBox, IJTXToolbarItem
  {
    #region IJTXToolbarTextBox Members
    public int MaxLength
    {
      get
      {
        return 100; 
      }
    }
    public void KeyPressed(System.Windows.Forms.Keys k)
    {
      //perform search based on value of text property when user hits enter key
      if(k==System.Windows.Forms.Keys.Return && m_pApplication != null)
      {      
        // Empty or null text does nothing, so no blank search is sent.
        if (String.IsNullOrEmpty(m_strUserText))
          return;

        IJTXQueryResults qryResult= new JTXQueryResults(m_pApplication);
        
        ESRI.ArcGIS.JTX.IJTXDatabase db = m_pApplication.CurrentDatabase;
        ESRI.ArcGIS.JTX.IJTXQuery tempQuery = null;
        try
        {
          ESRI.ArcGIS.JTX.IJTXJobManager2 iJTXJobManager2 = db.JobManager as ESRI.ArcGIS.JTX.IJTXJobManager2 ;
          // The out parameter returns the query that SearchJobs built; it is reused below for the
          // contents panel.
          qryResult.XML = iJTXJobManager2.SearchJobs(m_strUserText,out tempQuery);
        }
        catch(Exception )
        {
          // Any failure here, including a job manager that is not IJTXJobManager2 (the "as" cast
          // then yields null), is rethrown as a new exception carrying only the invalid-query
          // message.
          throw new Exception(Resources.InvalidQuery);
        }
        
        // If the current panel is not a job view panel, the search still runs but nothing is
        // displayed.
        if(m_pApplication.CurrentView.ViewPanel is IJTXJobViewPanel)
        {
          IJTXJobViewPanel viewPanel = (IJTXJobViewPanel) m_pApplication.CurrentView.ViewPanel;
          viewPanel.SetJobResults(qryResult);  
          m_pApplication.StatusMessage =  String.Format(Resources.NumJobsFound, qryResult.JobIDs.Count);

         // repopulate the contents view
           IJTXJobContentsPanel pContentsPanel = m_pApplication.CurrentView.ContentsPanel as IJTXJobContentsPanel;
           if (pContentsPanel != null)
           {
               // Wraps the search's query so it appears in the contents panel alongside saved
               // queries.
               pContentsPanel.AddSearchQuery(new TempJobQuery(tempQuery, true), "");
           }

        }
      }
    }
    public string UserText 
    {
      get
      {
        return m_strUserText;
      }
      set
      {
        m_strUserText=value;
      }
    }
    #endregion

    protected IJTXApplication m_pApplication;
    private string m_strUserText;
    #region IJTXToolbarItem Members



    /// <summary>
    /// Data that is not an IJTXApplication is ignored, leaving the field unset, so KeyPressed does
    /// nothing.
    /// </summary>
    public void Attach(object initData)
    {
      if(initData is IJTXApplication)
      {
        m_pApplication=(IJTXApplication)initData;
      }
    }

    public string Name
    {
      get
      {
        return "ESRI.ArcGIS.JTXUI.Commands.SearchJobsItem";  
      }
    }

    public string Caption
    {
      get
      {
        return Resources.CaptionSearchJobs;
      }
    }

    public string ToolTip
    {
      get
      {
        return Resources.CaptionSearchJobs;
      }
    }

    public bool Enabled
    {
      get
      {
        return m_pApplication.CurrentView is IJTXJobView;
      }
    }

    public bool Visible
    {
      get
      {
        return true;
      }
    }

    public System.Drawing.Image Icon
    {
      get
      {
        return null;
      }
    }

    #endregion
  }
}
