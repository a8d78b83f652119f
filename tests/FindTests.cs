/*
 * Covers the commands that fill the results list: find by where clause, the toolbar search box,
 * child, dependent and related jobs, and saving results, jobs and transactions to XML. Queries is
 * the contents panel's list of stored queries. It starts with two entries, the first of which
 * shows all six sample jobs. A successful find or search adds a third entry, which can be selected
 * again later. Answers are queued before each click, and a step may open a further form, such as
 * the query builder inside the transaction export.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using ESRI.ArcGIS.JTXUI;
using JobHost;
using Xunit;

namespace Commands.Tests
{
    /// <summary>Find, search, child and dependent jobs, relationships, save results and exports.</summary>
    public class FindTests : HostTest
    {
        private ListBox Queries { get { return ((ContentsPanel)Host.ContentsPanel).Queries; } }

        /// <summary>
        /// Answers the query form: types the clause into WhereClause and presses OK.
        /// </summary>
        private static System.Action<Form> Where(string clause)
        {
            return f => { Field<TextBox>(f, "WhereClause").Text = clause; Press("OK")(f); };
        }

        [Fact]
        public void FindShowsTheMatchingJobsAndKeepsTheSearch()
        {
            Start();
            Answer(Where("ASSIGNED_TO = 'maria'"));
            Click("FindJobCommand");
            Assert.Equal(new List<int> { 3 }, ShownJobs());
            Assert.Equal("1 jobs found", Host.StatusMessage);
            // The find adds a third stored query. Selecting the first brings back all six jobs,
            // and selecting the third brings back the match.
            Assert.Equal(3, Queries.Items.Count);
            Queries.SelectedIndex = 0;
            Assert.Equal(6, ShownJobs().Count);
            Queries.SelectedIndex = 2;
            Assert.Equal(new List<int> { 3 }, ShownJobs());
        }

        [Fact]
        public void ARejectedClauseShowsTheInvalidQueryErrorAndCancelChangesNothing()
        {
            Start();
            List<string> messages = new List<string>();
            // The unknown field makes the clause fail with one error box. The second click's
            // Cancel then leaves the shown jobs and the stored queries unchanged.
            Answer(Where("NO_SUCH_FIELD = 1"), Note(messages));
            Click("FindJobCommand");
            Assert.Equal(new[] { "The query is not valid." }, messages);
            Answer(Press("Cancel"));
            Click("FindJobCommand");
            Assert.Equal(6, ShownJobs().Count);
            Assert.Equal(2, Queries.Items.Count);
        }

        /// <summary>
        /// Sets the search box text, then raises KeyDown on its inner TextBox by calling the
        /// protected Control.OnKeyDown through reflection, as a real key press would.
        /// </summary>
        private void Type(string text, Keys key)
        {
            ToolStripTextBox box = (ToolStripTextBox)Tool("SearchJobsItem");
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box.TextBox, new object[] { new KeyEventArgs(key) });
        }

        [Fact]
        public void SearchBoxShowsJobsWhoseNameHoldsTheText()
        {
            Start();
            Type("north", Keys.Return);
            Assert.Equal(new List<int> { 2 }, ShownJobs());
            Assert.Equal("1 jobs found", Host.StatusMessage);
            Assert.Equal("Search results", Queries.Items[2].ToString());
        }

        [Fact]
        public void SearchBoxIgnoresOtherKeysAndAnEmptyBox()
        {
            Start();
            // Neither a key other than Return nor Return on an empty box runs a search, so all six
            // jobs and the two stored queries remain.
            Type("north", Keys.A);
            Type("", Keys.Return);
            Assert.Equal(6, ShownJobs().Count);
            Assert.Equal(2, Queries.Items.Count);
        }

        [Fact]
        public void ShowChildJobsListsTheChildrenOrSaysThereAreNone()
        {
            Start();
            Select(1);
            Click("ShowChildJobsCommand");
            Assert.Equal(new List<int> { 2, 3 }, ShownJobs());
            Assert.Equal("2 jobs found", Host.StatusMessage);
            Select(2);
            List<string> messages = new List<string>();
            Answer(Note(messages));
            // Job 2 has no children, so a message box appears and the earlier list of jobs 2 and 3
            // stays.
            Click("ShowChildJobsCommand");
            Assert.Equal(new[] { "The job has no child jobs." }, messages);
            Assert.Equal(new List<int> { 2, 3 }, ShownJobs());
        }

        [Fact]
        public void FindDependentJobsShowsTheDependencyQuery()
        {
            Start();
            Select(1);
            Click("FindDependentJobs");
            Assert.Equal(new List<int> { 4 }, ShownJobs());
            Assert.Equal("1 jobs found", Host.StatusMessage);
        }

        [Fact]
        public void RelationshipViewerShowsTheJobAndASecondClickReplacesIt()
        {
            Start();
            Select(2);
            Click("ViewJobRelationshipsCommand");
            ESRI.ArcGIS.JTXUI.Forms.JobRelationshipViewer first = Application.OpenForms.OfType<ESRI.ArcGIS.JTXUI.Forms.JobRelationshipViewer>().Single();
            // A node's text is a related job's id and name. For job 2, job 1 is the first child of
            // the first root node.
            Assert.Equal("1 Update parcels", first.Tree.Nodes[0].Nodes[0].Text);
            Select(4);
            Click("ViewJobRelationshipsCommand");
            // Single also proves the first viewer was closed, and NotSame proves a new viewer took
            // its place.
            ESRI.ArcGIS.JTXUI.Forms.JobRelationshipViewer second = Application.OpenForms.OfType<ESRI.ArcGIS.JTXUI.Forms.JobRelationshipViewer>().Single();
            Assert.NotSame(first, second);
            Assert.Equal("1 Update parcels", second.Tree.Nodes[2].Nodes[0].Text);
        }

        [Fact]
        public void SaveResultsWritesTheShownResults()
        {
            Start();
            Answer(Where("ASSIGNED_TO = 'tom'"));
            Click("FindJobCommand");
            string path = Path.Combine(Folder, "results.xml");
            Answer(FilePath(path));
            Click("SaveResultsCommand");
            // Each Row's first element holds the job id, so only job 6 matched.
            Assert.Equal(new[] { "6" }, XElement.Load(path).Descendants("Row").Select(r => r.Elements().First().Value));
        }

        [Fact]
        public void ExportJobsWritesBothJobsAsUtf8Xml()
        {
            Start();
            Select(1, 2);
            string path = Path.Combine(Folder, "jobs.xml");
            List<string> messages = new List<string>();
            Answer(FilePath(path), Note(messages));
            Click("ExportJobToFileCommand");
            Assert.Equal(new[] { "The export is completed." }, messages);
            // The file must begin with the UTF-8 byte order mark.
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, File.ReadAllBytes(path).Take(3));
            XElement xml = XElement.Parse(File.ReadAllText(path, Encoding.UTF8));
            Assert.Equal(new[] { "Update parcels", "Update parcels north" }, xml.Descendants("Job").Select(j => j.Element("JOB_NAME").Value));
        }

        [Fact]
        public void ExportsNeedTheirPrivileges()
        {
            Start(db => db.Execute("DELETE FROM JTX_PRIVILEGES WHERE PRIVILEGE IN ('ExportJobs', 'ExportTransactions')"));
            Select(1);
            Assert.False(Enabled("ExportJobToFileCommand"));
            Assert.False(Enabled("ExportTransactions"));
        }

        [Fact]
        public void ExportTransactionsToOneFileWithAQuery()
        {
            Start();
            string path = Path.Combine(Folder, "transactions.xml");
            bool okAtFirst = true;
            // Four forms come in order: a first form closed with OK, the export dialog, the query
            // builder opened by its Query... button, and the export dialog again. Answer can pick
            // that dialog a second time because it excludes only the form answered last.
            Answer(Press("OK"), f =>
            {
                okAtFirst = Button(f, "OK").Enabled;
                Field<TextBox>(f, "textBox_filePath").Text = path;
                Press("Query...")(f);
            }, Where("DATASET = 'PARCELS'"), Press("OK"));
            Click("ExportTransactions");
            Assert.False(okAtFirst);
            // Only transactions 1 and 2 pass the PARCELS filter, and both end up in the one file.
            Assert.Equal(new[] { "1", "2" }, XElement.Load(path).Elements("Transaction").Select(t => t.Element("TRANSACTION_ID").Value));
        }

        [Fact]
        public void ExportTransactionsOneFilePerTransaction()
        {
            Start();
            Answer(Press("OK"), f =>
            {
                Field<RadioButton>(f, "radioButton_perTrans").Checked = true;
                Field<TextBox>(f, "textBox_folderPath").Text = Folder;
                Press("OK")(f);
            });
            Click("ExportTransactions");
            // Per-transaction export writes one file per transaction, named JTX followed by its
            // id.
            Assert.Equal("3", XElement.Load(Path.Combine(Folder, "JTX3.xml")).Element("TRANSACTION_ID").Value);
            Assert.True(File.Exists(Path.Combine(Folder, "JTX1.xml")));
        }

        [Fact]
        public void ExportTransactionsReportsAFailedWriteAndStaysOpen()
        {
            Start();
            List<string> messages = new List<string>();
            // The missing folder makes the write fail. One message box is noted, and then the
            // export dialog, still open, is cancelled, so all four steps run.
            int[] handled = Answer(Press("OK"), f =>
            {
                Field<TextBox>(f, "textBox_filePath").Text = Path.Combine(Folder, "missing", "transactions.xml");
                Press("OK")(f);
            }, Note(messages), Press("Cancel"));
            Click("ExportTransactions");
            Assert.Equal(4, handled[0]);
            Assert.Single(messages);
        }
    }
}
