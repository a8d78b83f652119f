/*
 * Drives the job commands of the host through the shared test base. Each test starts the host, in
 * some tests with a privilege removed or the database changed first. It then selects jobs by id,
 * scripts with Answer the dialogs a command is expected to open, and clicks the command. Finally
 * it checks enabled states, captured dialog text, the status message, or rows in the job, history,
 * outbox and step tables. Each handler passed to Answer receives an opened Form and fills fields
 * or presses buttons by name, listed in the order the command is expected to open its dialogs.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace Commands.Tests
{
    /// <summary>Assign, reopen, recreate workflow, clone, new job and new child job.</summary>
    public class JobTests : HostTest
    {
        /// <summary>
        /// Builds a dialog handler that chooses the given user in the AssignTo combo box and then
        /// presses OK.
        /// </summary>
        private static System.Action<Form> AssignTo(string user)
        {
            return f => { Field<ComboBox>(f, "AssignTo").SelectedItem = user; Press("OK")(f); };
        }

        [Fact]
        public void AssigningTwoJobsStoresLogsAndNotifies()
        {
            Start();
            // Before any job is selected the assign command is disabled.
            Assert.False(Enabled("AssignJobsCommand"));
            Select(1, 2);
            Answer(AssignTo("maria"));
            Click("AssignJobsCommand");
            // Each of the two jobs gets the chosen user with ASSIGNED_TYPE 1, one AssignJob
            // history row and one outbox notification, so every table has two matching rows.
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM JTX_JOBS WHERE JOB_ID IN (1, 2) AND ASSIGNED_TO = 'maria' AND ASSIGNED_TYPE = 1"));
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM JTX_HISTORY WHERE JOB_ID IN (1, 2) AND ACTIVITY = 'AssignJob'"));
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM JTX_OUTBOX WHERE TYPE = 'JobAssigned' AND SUBJECT LIKE '%assigned to maria'"));
        }

        [Fact]
        public void HeldJobsAreSkippedWithoutTheHeldJobPrivilege()
        {
            // With the held-job privilege removed, only job 4 is assigned. Job 5, which is on
            // hold, keeps its previous assignee, and one note reports the skip.
            Start(Without("UpdatePropertiesForHeldJobs"));
            Select(4, 5);
            List<string> messages = new List<string>();
            Answer(AssignTo("tom"), Note(messages));
            Click("AssignJobsCommand");
            Assert.Equal(new[] { "Some jobs could not be updated because they are on hold." }, messages);
            Assert.Equal("tom", Scalar("SELECT ASSIGNED_TO FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.NotEqual("tom", Scalar("SELECT ASSIGNED_TO FROM JTX_JOBS WHERE JOB_ID = 5"));
        }

        [Fact]
        public void AFailedStoreWarnsForEachJobAndGoesOn()
        {
            Start();
            Select(1, 2);
            // Stores are made to fail only after the selection, so the command still opens. Each
            // job then raises its own error box, whose caption names the job id and job name. The
            // second caption shows that the first failure does not stop the loop.
            ReadOnly(true);
            List<string> captions = new List<string>();
            Answer(AssignTo("tom"), f => { captions.Add(f.Text); Press("OK")(f); }, f => { captions.Add(f.Text); Press("OK")(f); });
            Click("AssignJobsCommand");
            Assert.Equal(new[] { "Error assigning job 1 (Update parcels)", "Error assigning job 2 (Update parcels north)" }, captions);
        }

        [Fact]
        public void AssignNeedsThePrivilege()
        {
            // Without AssignAnyJob the command stays disabled even with a job selected.
            Start(Without("AssignAnyJob"));
            Select(1);
            Assert.False(Enabled("AssignJobsCommand"));
        }

        [Fact]
        public void ReopeningAClosedJobOpensItAgain()
        {
            Start();
            Select(4, 6);
            // A mixed selection of job 4 and closed job 6 leaves reopen disabled.
            Assert.False(Enabled("ReopenClosedJobCommand"));
            Select(6);
            Click("ReopenClosedJobCommand");
            // Count reads the first column as a number, so this checks that STAGE becomes 1. Once
            // the job is open again, reopen disables.
            Assert.Equal(1L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 6"));
            Assert.False(Enabled("ReopenClosedJobCommand"));
        }

        [Fact]
        public void AFailedReopenGivesTheReason()
        {
            Start();
            Select(6);
            ReadOnly(true);
            List<string> messages = new List<string>();
            Answer(Note(messages));
            Click("ReopenClosedJobCommand");
            // The failure reason from the read-only store follows a fixed prefix, so only the
            // start of the message is compared.
            Assert.StartsWith("Unable to reopen the job: Insufficient permissions", messages[0]);
        }

        [Fact]
        public void RecreatingTheWorkflowRenewsOwnOpenJobsOnly()
        {
            // Every first step is marked done beforehand, so a reset made by recreating can be
            // seen.
            Start(db => db.Execute("UPDATE JTX_JOB_STEPS SET DONE = 1 WHERE STEP_ORDER = 1"));
            Select(4, 3);
            List<string> messages = new List<string>();
            // Yes confirms the recreate prompt. The note then reports that job 3, which is not
            // assigned to the current user, was skipped.
            Answer(Press("Yes"), Note(messages));
            Click("RecreateWorkflowCommand");
            Assert.Equal(new[] { "The workflow of jobs not assigned to you was not recreated." }, messages);
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM JTX_JOB_STEPS WHERE JOB_ID = 4 AND DONE = 1"));
            // Recreating job 4 clears its done steps and adds one Comment row to its history,
            // while job 3 keeps its done step.
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM JTX_HISTORY WHERE JOB_ID = 4 AND ACTIVITY = 'Comment'"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM JTX_JOB_STEPS WHERE JOB_ID = 3 AND DONE = 1"));
        }

        [Fact]
        public void DoneWorkingJobsKeepTheirWorkflowAndNoChangesNothing()
        {
            // Job 2 is put in stage 3 with every step done, so the command refuses it as
            // done-working.
            Start(db => db.Execute("UPDATE JTX_JOBS SET STAGE = 3 WHERE JOB_ID = 2; UPDATE JTX_JOB_STEPS SET DONE = 1"));
            Select(2);
            List<string> messages = new List<string>();
            Answer(Press("Yes"), Note(messages));
            Click("RecreateWorkflowCommand");
            Assert.Equal(new[] { "The workflow of closed or done-working jobs was not recreated." }, messages);
            Select(4);
            // Answering No for job 4 leaves every step done, so no row with DONE = 0 exists.
            Answer(Press("No"));
            Click("RecreateWorkflowCommand");
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM JTX_JOB_STEPS WHERE DONE = 0"));
        }

        [Fact]
        public void CloningMakesCopiesAndShowsThem()
        {
            Start();
            Select(4);
            // A count of 2 in the clone dialog makes two copies. With six seeded jobs they get ids
            // 7 and 8, and both are shown.
            Answer(f => { Field<NumericUpDown>(f, "Count").Value = 2; Press("OK")(f); });
            Click("CloneJobCommand");
            Assert.Equal(new List<int> { 7, 8 }, ShownJobs());
            Assert.Equal(2L, Count("SELECT COUNT(*) FROM JTX_JOBS WHERE JOB_NAME = 'Fix road names' AND JOB_ID > 6 AND DESCRIPTION = 'Road names after the renaming' AND DUE_DATE = '2027-01-15'"));
            // The status text is plural for several copies and names the id for a single one.
            // Cloning job 7 with the dialog's default count gives job 9.
            Assert.Equal("2 jobs created", Host.StatusMessage);
            Select(7);
            Answer(Press("OK"));
            Click("CloneJobCommand");
            Assert.Equal("Job 9 created", Host.StatusMessage);
        }

        [Fact]
        public void NewJobIsStoredAndShownAndCancelCreatesNothing()
        {
            Start();
            // Cancelling the dialog leaves the table at its six seeded jobs.
            Answer(Press("Cancel"));
            Click("NewJobSimpleCommand");
            Assert.Equal(6L, Count("SELECT COUNT(*) FROM JTX_JOBS"));
            Answer(f => { Field<TextBox>(f, "JobName").Text = "Survey lake"; Press("OK")(f); });
            Click("NewJobSimpleCommand");
            // Count returns the selected JOB_ID, so the new job gets id 7 and is the only job
            // shown.
            Assert.Equal(7L, Count("SELECT JOB_ID FROM JTX_JOBS WHERE JOB_NAME = 'Survey lake'"));
            Assert.Equal(new List<int> { 7 }, ShownJobs());
        }

        [Fact]
        public void NewJobNeedsTheCreatePrivilege()
        {
            // Both new-job commands depend on CreateJob.
            Start(Without("CreateJob"));
            Select(1);
            Assert.False(Enabled("NewJobSimpleCommand"));
            Assert.False(Enabled("NewChildJobCommand"));
        }

        [Fact]
        public void NewChildJobIsAChildOfTheSelectedJob()
        {
            Start();
            Select(1);
            Answer(f => { Field<TextBox>(f, "JobName").Text = "Update parcels east"; Press("OK")(f); });
            Click("NewChildJobCommand");
            // Job 1 already has children 2 and 3, and the new job 7 is appended to that list.
            Assert.Equal(new[] { 2, 3, 7 }, Host.CurrentDatabase.JobManager.GetJob(1).ChildJobs);
        }
    }
}
