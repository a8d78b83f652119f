/*
 * Base class for the host tests. Each instance builds the sample databases in its own temporary
 * folder, opens the main form on them, and offers helpers to select jobs, find toolbar items,
 * query the database and answer modal forms. A click that opens a modal form blocks the test until
 * that form closes. Answers are therefore queued beforehand and given by a timer that keeps
 * ticking inside the modal message loop. The assembly attribute runs tests one at a time, since
 * they all share Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using JobHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Commands.Tests
{
    /// <summary>Starts the stand-in host on fresh sample databases and drives it as a person would.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "jobhost-" + Guid.NewGuid().ToString("N"));
        protected MainForm Host;
        private readonly List<Timer> m_timers = new List<Timer>();

        /// <summary>Starts the host; prepare changes the sample database before it opens.</summary>
        protected MainForm Start(Action<JTXDatabase> prepare = null)
        {
            Directory.CreateDirectory(Folder);
            SampleData.Create(Folder);
            // prepare gets its own connection to Sample.db before the host opens the file, so the
            // host loads its changes.
            if (prepare != null) prepare(Db);
            Host = new MainForm(Folder);
            Host.Show();
            return Host;
        }

        protected JTXDatabase Db { get { return new JTXDatabase(Path.Combine(Folder, "Sample.db")); } }

        protected object Scalar(string sql, params object[] args) { return Db.Scalar(sql, args); }
        /// <summary>
        /// Converts any scalar to long, so tests also use it to read single numeric columns such as
        /// STAGE.
        /// </summary>
        protected long Count(string sql, params object[] args) { return Convert.ToInt64(Db.Scalar(sql, args)); }

        protected void Select(params int[] ids)
        {
            // Selects exactly the items whose Tag id is listed and clears all the rest, so each
            // call replaces the whole selection.
            foreach (ListViewItem item in ((JobViewPanel)Host.ViewPanel).ResultsList.Items)
                item.Selected = ids.Contains((int)item.Tag);
        }

        protected List<int> ShownJobs()
        {
            return ((JobViewPanel)Host.ViewPanel).ResultsList.Items.Cast<ListViewItem>().Select(i => (int)i.Tag).ToList();
        }

        protected ToolStripItem Tool(string typeName)
        {
            // Refreshing first makes Enabled and the dropdown items match the current selection
            // and database. Items are keyed by Library, a dot and the command's type name.
            Host.RefreshToolbar();
            return Host.Toolbar.Items[MainForm.Library + "." + typeName];
        }

        protected bool Enabled(string typeName) { return Tool(typeName).Enabled; }

        /// <summary>Clicks an item as a person would; a disabled item does nothing.</summary>
        protected void Click(string typeName)
        {
            Tool(typeName).PerformClick();
        }

        /// <summary>Answers the modal forms that open next, one step each, in order.</summary>
        protected int[] Answer(params Action<Form>[] steps)
        {
            // An array, so the timer and the test share the count of steps taken; the test reads
            // it after the click returns.
            int[] handled = { 0 };
            Form last = null;
            Timer timer = new Timer { Interval = 150 };
            timer.Tick += delegate
            {
                if (handled[0] >= steps.Length) { timer.Stop(); return; }
                // Takes the newest visible modal form other than the one last answered. For
                // example, a dialog, the query form it opens, and then the same dialog again take
                // three ticks and three steps.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal && x != last);
                if (f == null) return;
                last = f;
                Action<Form> step = steps[handled[0]++];
                // Run after the tick, so that a step may open a further modal form.
                f.BeginInvoke(new MethodInvoker(() => step(f)));
            };
            m_timers.Add(timer);
            timer.Start();
            return handled;
        }

        protected static Action<Form> Press(string text)
        {
            return f => Button(f, text).PerformClick();
        }

        /// <summary>The message of a message box, else the form's title.</summary>
        protected static string Message(Form f)
        {
            // When the form's type has a private msgbox_text field, its value is used; any other
            // form gives its title.
            System.Reflection.FieldInfo text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return text == null ? f.Text : (string)text.GetValue(f);
        }

        /// <summary>Keeps the message of a message box and presses its button.</summary>
        protected static Action<Form> Note(List<string> messages, string button = "OK")
        {
            return f => { messages.Add(Message(f)); Press(button)(f); };
        }

        /// <summary>Types a path into a file dialog and presses its button.</summary>
        protected static Action<Form> FilePath(string path, string button = "Save")
        {
            return f =>
            {
                // The file name box is taken to be the first combo box that accepts typed text.
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Press(button)(f);
            };
        }

        protected void ReadOnly(bool on)
        {
            File.SetAttributes(Path.Combine(Folder, "Sample.db"), on ? FileAttributes.ReadOnly : FileAttributes.Normal);
        }

        protected static Action<JTXDatabase> Without(string privilege)
        {
            return db => db.Execute("DELETE FROM JTX_PRIVILEGES WHERE PRIVILEGE = @p0", privilege);
        }

        protected static Button Button(Control parent, string text)
        {
            // Mnemonic ampersands are removed before comparing, so "&OK" matches OK. First throws
            // when no button matches.
            return All(parent).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
        }

        protected static T Field<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }

        protected static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        public void Dispose()
        {
            foreach (Timer t in m_timers) t.Dispose();
            if (Host != null && !Host.IsDisposed) Host.Dispose();
            // The open forms are copied to a list first, because disposing a form removes it from
            // OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            // Clears any read-only attribute left on Sample.db so the folder can be deleted. A
            // failed delete is ignored.
            if (Directory.Exists(Folder)) ReadOnly(false);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
