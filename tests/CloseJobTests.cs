/*
 * Tests the close-job toolbar command on fresh sample data. They check what a close writes for job
 * 4: the STAGE and STATUS columns, a history row, an outbox message, the status bar text and the
 * command's own enabled state. Each test selects jobs by id, queues answers for the modal forms
 * the click will open, and then clicks. answered[0] tells how many of those forms actually
 * appeared.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace Commands.Tests
{
    public class CloseJobTests : HostTest
    {
        [Fact]
        public void ClosingASelectedJobStoresTheClosedStage()
        {
            Start();
            Select(4);
            List<string> messages = new List<string>();
            int[] answered = Answer(Note(messages, "Yes"));
            Click("CloseJobCommand");
            // Exactly one modal form was answered: the confirmation whose text is checked next.
            Assert.Equal(1, answered[0]);
            Assert.Equal("Close job Fix road names?", messages[0]);
            // Count only converts the scalar to long, so it also reads the STAGE value: 4 after
            // closing, and 1 for a job left open in the other tests.
            Assert.Equal(4L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.Equal("Closed", Scalar("SELECT STATUS FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM JTX_HISTORY WHERE JOB_ID = 4 AND ACTIVITY = 'CloseJob'"));
            Assert.Equal("Job 4 Fix road names closed", Scalar("SELECT SUBJECT FROM JTX_OUTBOX WHERE TYPE = 'JobClosed'"));
            Assert.Equal("Job closed", Host.StatusMessage);
            // Enabled refreshes the toolbar before reading, so this shows the command is off while
            // the closed job stays selected.
            Assert.False(Enabled("CloseJobCommand"));
        }

        [Fact]
        public void AnsweringNoLeavesTheJobOpen()
        {
            Start();
            Select(4);
            Answer(Press("No"));
            Click("CloseJobCommand");
            Assert.Equal(1L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 4"));
        }

        [Fact]
        public void UnsavedEditsAreSavedBeforeClosing()
        {
            Start();
            Select(4);
            Field<TextBox>(Host, "Description").Text = "Renamed roads";
            List<string> messages = new List<string>();
            Answer(Note(messages, "OK"));
            Click("CloseJobCommand");
            Assert.StartsWith("Job Fix road names has unsaved changes", messages[0]);
            Assert.Equal("Renamed roads", Scalar("SELECT DESCRIPTION FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.Equal(4L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 4"));
        }

        [Fact]
        public void SeveralJobsShareOneConfirmationAndHeldJobsStayOpen()
        {
            Start();
            Select(4, 5);
            int[] answered = Answer(Press("Yes"));
            Click("CloseJobCommand");
            // Two selected jobs but one answered form: the confirmation is asked once, yet only
            // job 4 reaches stage 4.
            Assert.Equal(1, answered[0]);
            Assert.Equal(4L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.Equal(1L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 5"));
        }
    }
}
