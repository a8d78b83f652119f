// The stand-in host program (not the product): opens the data folder's active job database and
// shows the main window with the command library's toolbar.
using System;
using System.Windows.Forms;

namespace JobHost
{
    public static class Program
    {
        /// <summary>The data folder: the first argument, else JOBHOST_DATA, else ./data.</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("JOBHOST_DATA");
            Application.EnableVisualStyles();
            Application.Run(new MainForm(string.IsNullOrEmpty(folder) ? "data" : folder));
        }
    }
}
