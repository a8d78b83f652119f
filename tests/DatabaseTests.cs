/*
 * Drives the database commands against two sample databases in the test folder, Sample.db and
 * Second.db. It covers switching between them through the toolbar dropdown, storing workspace
 * logins, notification subscriptions and the user's e-mail, and help, about and exit. Most tests
 * change a database through SQL before the click, then read back the rows and the cached
 * configuration. Refused switches go through RefusedChange, which requires both the host and the
 * connection manager to stay on Sample.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.JTX;
using ESRI.ArcGIS.JTXUI;
using Xunit;

namespace Commands.Tests
{
    /// <summary>Change database, database login, subscriptions, user info, help, about and exit.</summary>
    public class DatabaseTests : HostTest
    {
        /// <summary>
        /// Each read opens a new JTXDatabase on Second.db, so SQL run through it changes only the
        /// second database.
        /// </summary>
        private JTXDatabase Second { get { return new JTXDatabase(Path.Combine(Folder, "Second.db")); } }

        /// <summary>
        /// Tool refreshes the toolbar first. Single throws when no menu item, or more than one,
        /// carries the alias.
        /// </summary>
        private ToolStripMenuItem DatabaseButton(string alias)
        {
            ToolStripDropDownButton group = (ToolStripDropDownButton)Tool("ChangeDatabaseToolbar");
            return group.DropDownItems.Cast<ToolStripMenuItem>().Single(i => i.Text == alias);
        }

        [Fact]
        public void ChangingTheDatabaseShowsItsJobsAndMovesTheCheck()
        {
            Start();
            Assert.True(DatabaseButton("Sample").Checked);
            DatabaseButton("Second").PerformClick();
            Assert.Equal("Second", Host.CurrentDatabase.Alias);
            Assert.Equal(new List<int> { 1, 2 }, ShownJobs());
            Assert.Equal("Archive plans 1990", Field<ListView>(Host, "Results").Items[0].SubItems[1].Text);
            Assert.True(DatabaseButton("Second").Checked);
            Assert.False(DatabaseButton("Sample").Checked);
        }

        [Fact]
        public void ChangingTheDatabaseReadsItsPrivileges()
        {
            Start();
            // Only Second loses the privilege, so the command's state follows whichever database
            // is current.
            Second.Execute("DELETE FROM JTX_PRIVILEGES WHERE PRIVILEGE = 'SubscribeNotifications'");
            DatabaseButton("Second").PerformClick();
            Assert.False(Enabled("SubscribeCommand"));
            DatabaseButton("Sample").PerformClick();
            Assert.True(Enabled("SubscribeCommand"));
        }

        /// <summary>
        /// Collects every message box shown while switching to Second and checks that the switch
        /// left the host and the connection manager on Sample. Callers then compare the returned
        /// messages.
        /// </summary>
        private List<string> RefusedChange()
        {
            List<string> messages = new List<string>();
            Answer(Note(messages));
            DatabaseButton("Second").PerformClick();
            Assert.Equal("Sample", Host.CurrentDatabase.Alias);
            Assert.Equal("Sample", new JTXDatabaseConnectionManagerClass().ActiveDatabaseName);
            return messages;
        }

        [Fact]
        public void AnUnknownAliasIsRefused()
        {
            Start();
            Tool("ChangeDatabaseToolbar");
            // Deleting the file after start leaves the alias in the dropdown, but with nothing
            // behind it to open.
            File.Delete(Path.Combine(Folder, "Second.db"));
            Assert.Equal(new[] { "The database alias could not be found." }, RefusedChange());
        }

        [Fact]
        public void AVersionedJobsTableIsRefused()
        {
            Start();
            Second.Execute("INSERT INTO JTX_VERSIONED VALUES ('JTX_JOBS')");
            Assert.StartsWith("The jobs table or the AOI feature class", RefusedChange()[0]);
        }

        [Fact]
        public void ADatabaseThatDoesNotRegisterTheUserIsRefused()
        {
            Start();
            Second.Execute("DELETE FROM JTX_USERS");
            Assert.Equal(new[] { "You are not registered as a user of the database Second." }, RefusedChange());
            // After the refused switch, Sample's privileges are still in the cache.
            Assert.True(ConfigurationCache.HasPrivilege("CloseJob"));
        }

        /// <summary>
        /// Answers the workspace picker: selects the list entry at index, then presses OK.
        /// </summary>
        private static System.Action<Form> Workspace(int index)
        {
            return f => { Field<ListBox>(f, "Workspaces").SelectedIndex = index; Press("OK")(f); };
        }

        /// <summary>
        /// Answers the login form with the given user and a fixed password.
        /// </summary>
        private static System.Action<Form> Login(string user)
        {
            return f => { Field<TextBox>(f, "DatabaseUser").Text = user; Field<TextBox>(f, "Password").Text = "pw"; Press("OK")(f); };
        }

        [Fact]
        public void DatabaseLoginIsAddedThenEdited()
        {
            Start();
            Answer(Workspace(0), Login("me_db"));
            Click("SetDatabaseLogin");
            Assert.Equal("me_db", Scalar("SELECT DB_USER FROM JTX_WORKSPACE_LOGINS WHERE DATABASE_ID = 'DW1' AND JTX_USER = @p0", ConfigurationCache.GetCurrentSystemUser()));
            string shown = null;
            // The second run records what the login form shows before overwriting it, so the user
            // stored by the first run must come back as the default.
            Answer(Workspace(0), f => { shown = Field<TextBox>(f, "DatabaseUser").Text; Login("me2_db")(f); });
            Click("SetDatabaseLogin");
            Assert.Equal("me_db", shown);
            Assert.Equal("me2_db", Scalar("SELECT DB_USER FROM JTX_WORKSPACE_LOGINS WHERE DATABASE_ID = 'DW1' AND JTX_USER = @p0", ConfigurationCache.GetCurrentSystemUser()));
            // The other login test shows the table starts with one row. Two rows here therefore
            // means the edit replaced the added row instead of adding another.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM JTX_WORKSPACE_LOGINS"));
        }

        [Fact]
        public void DatabaseLoginNeedsAWritableDatabaseAndIndividualLogins()
        {
            Start();
            ReadOnly(true);
            List<string> messages = new List<string>();
            // With Sample.db read-only, the one message box expected is the permissions refusal.
            Answer(Workspace(0), Login("me_db"), Note(messages));
            Click("SetDatabaseLogin");
            Assert.Equal(new[] { "You don't have sufficient permissions to write to the job database." }, messages);
            ReadOnly(false);
            // For the second workspace only the picker is answered. answered[0] and the row count
            // show that no login form followed and no row was added.
            int[] answered = Answer(Workspace(1), Login("me_db"));
            Click("SetDatabaseLogin");
            Assert.Equal(1, answered[0]);
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM JTX_WORKSPACE_LOGINS"));
        }

        [Fact]
        public void DatabaseLoginNeedsThePrivilege()
        {
            Start(Without("SetDatabaseLogin"));
            Assert.False(Enabled("SetDatabaseLogin"));
        }

        /// <summary>
        /// Finds the single ListView inside the named control and sets the check of the item with
        /// the given key. Items[key] matches the item's Name and gives null for an unknown key, so
        /// that case throws.
        /// </summary>
        private static void Check(Form f, string list, string key, bool on)
        {
            All(Field<Control>(f, list)).OfType<ListView>().Single().Items[key].Checked = on;
        }

        [Fact]
        public void SubscriptionChangesAreStoredOnOk()
        {
            // Each object[] holds one statement: the user gets an address, which is then
            // subscribed to JobClosed and to the Road edits rule.
            Start(db => db.Execute(
                new object[] { "UPDATE JTX_USERS SET EMAIL = 'me@example.org' WHERE EMAIL = ''" },
                new object[] { "INSERT INTO JTX_NOTIFICATION_SUBSCRIBERS VALUES ('JobClosed', 'me@example.org')" },
                new object[] { "INSERT INTO JTX_RULE_SUBSCRIBERS VALUES ('Road edits', 'me@example.org')" }));
            List<string> rules = null;
            Answer(f =>
            {
                // Read before any change: each entry is a rule name followed by its checked state,
                // so the dialog must load the stored rule subscription.
                rules = All(Field<Control>(f, "lstSpatNotifications")).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text + i.Checked).ToList();
                Check(f, "lstJobNotifications", "JobAssigned", true);
                Check(f, "lstJobNotifications", "JobClosed", false);
                Check(f, "lstSpatNotifications", "Parcel edits", true);
                Check(f, "lstSpatNotifications", "Road edits", false);
                Press("OK")(f);
            });
            Click("SubscribeCommand");
            Assert.True(Host.Enabled);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Modal);
            Assert.Equal(new[] { "Parcel editsFalse", "Road editsTrue" }, rules);
            Assert.Equal(new[] { "JobAssigned" }, Db.Select("SELECT TYPE FROM JTX_NOTIFICATION_SUBSCRIBERS WHERE EMAIL = 'me@example.org'").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
            Assert.Equal(new[] { "Parcel edits" }, Db.Select("SELECT RULE_NAME FROM JTX_RULE_SUBSCRIBERS WHERE EMAIL = 'me@example.org'").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
            // Two rule rows in all, but only one for this address, means the rows of other
            // addresses were left in place.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM JTX_RULE_SUBSCRIBERS"));
        }

        [Fact]
        public void WithoutAnAddressTheUserDialogComesFirst()
        {
            Start();
            List<string> messages = new List<string>();
            // With no address set, three forms follow the click in order: a message box, the user
            // form accepted unchanged, and a second message box refusing the subscription.
            Answer(Note(messages), Press("OK"), Note(messages));
            Click("SubscribeCommand");
            Assert.Equal(new[] { "Your e-mail address is not set. Set it in your user profile first.", "Your e-mail address is not set, so you can't subscribe to notifications." }, messages);
            string shown = null;
            // This time an address is typed into the user form, so the subscription dialog opens
            // and must show it. Pressing Cancel there must store nothing.
            Answer(Press("OK"), f => { Field<TextBox>(f, "Email").Text = "me@example.org"; Press("OK")(f); },
                f => { shown = Field<Label>(f, "lblEmailToSubscribe").Text; Check(f, "lstJobNotifications", "JobAssigned", true); Press("Cancel")(f); });
            Click("SubscribeCommand");
            Assert.Equal("me@example.org", shown);
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM JTX_NOTIFICATION_SUBSCRIBERS WHERE EMAIL = 'me@example.org'"));
        }

        [Fact]
        public void UpdateUserInfoStoresTheAddressAndReloadsTheCache()
        {
            Start();
            Answer(f => { Field<TextBox>(f, "Email").Text = "new@example.org"; Press("OK")(f); });
            Click("UpdateUserInfoCommand");
            Assert.Equal("new@example.org", Scalar("SELECT EMAIL FROM JTX_USERS WHERE USERNAME = @p0", ConfigurationCache.GetCurrentSystemUser()));
            Assert.Equal("new@example.org", ConfigurationCache.GetCurrentJTXUser().Email);
        }

        [Fact]
        public void WithoutTheProfilePrivilegeTheUserCanNotBeEdited()
        {
            Start(Without("UpdateUserProfile"));
            bool readOnly = false;
            Answer(f => { readOnly = Field<TextBox>(f, "Email").ReadOnly; Press("OK")(f); });
            Click("UpdateUserInfoCommand");
            Assert.True(readOnly);
        }

        [Fact]
        public void HelpAboutAndExit()
        {
            Start();
            Click("HelpContentsCommand");
            // Help opens a modeless form named HelpWindow, which is found through OpenForms rather
            // than answered.
            Assert.Contains("stand-in", Application.OpenForms["HelpWindow"].Controls[0].Text);
            string program = null;
            Answer(f => { program = Field<Label>(f, "Program").Text; Press("OK")(f); });
            Click("HelpAboutCommand");
            Assert.StartsWith("Job Host (stand-in) 1.0.0", program);
            Click("ExitCommand");
            Assert.True(Host.IsDisposed);
        }
    }
}
