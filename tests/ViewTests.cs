/*
 * Exercises the job view's edit history, saving, workflow toolbar and pane toggles. Tests type
 * into named host fields or click toolbar items, then check tool captions, enabled and checked
 * states, and stored rows. Edits are made by setting the Description or JobName text boxes
 * directly, and those changes are what undo, redo and the save commands act on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.JTXUI;
using Xunit;

namespace Commands.Tests
{
    /// <summary>Undo, redo, save, save all, workflow steps, workflow settings and pane toggles.</summary>
    public class ViewTests : HostTest
    {
        /// <summary>
        /// Fetched anew on each access, so it always refers to the host's current Description box.
        /// </summary>
        private TextBox Description { get { return Field<TextBox>(Host, "Description"); } }

        [Fact]
        public void UndoRestoresAnEditAndRedoPutsItBack()
        {
            Start();
            Select(4);
            // A freshly selected job has nothing to undo or redo.
            Assert.False(Enabled("UndoCommand"));
            Assert.False(Enabled("RedoCommand"));
            Description.Text = "Roads renamed in spring";
            // One undo restores the seeded description and leaves nothing more to undo. One redo
            // then reapplies the edit and leaves nothing more to redo.
            Click("UndoCommand");
            Assert.Equal("Road names after the renaming", Description.Text);
            Assert.False(Enabled("UndoCommand"));
            Click("RedoCommand");
            Assert.Equal("Roads renamed in spring", Description.Text);
            Assert.False(Enabled("RedoCommand"));
        }

        [Fact]
        public void SaveStoresTheEditsOfTheJobAndSaveAllOfEveryJob()
        {
            Start();
            Select(4);
            // Save stays disabled until the selected job has an edit.
            Assert.False(Enabled("SaveCommand"));
            Description.Text = "Four";
            Click("SaveCommand");
            Assert.Equal("Four", Scalar("SELECT DESCRIPTION FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.False(Enabled("SaveCommand"));
            // The second edit to job 4 is left unsaved while job 2 is selected and edited. Save
            // All must therefore store both the edit to the unselected job and the edit to the
            // current one.
            Description.Text = "Four again";
            Select(2);
            Field<TextBox>(Host, "JobName").Text = "Two";
            Click("SaveAllCommand");
            Assert.Equal("Four again", Scalar("SELECT DESCRIPTION FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.Equal("Two", Scalar("SELECT JOB_NAME FROM JTX_JOBS WHERE JOB_ID = 2"));
        }

        [Fact]
        public void AFailedSaveWarnsAndKeepsTheEdit()
        {
            Start();
            Select(4);
            Description.Text = "Four";
            // Stores fail after the edit is made. The single error box is answered, and Save stays
            // enabled because the edit is still unsaved.
            ReadOnly(true);
            List<string> captions = new List<string>();
            Answer(f => { captions.Add(f.Text); Press("OK")(f); });
            Click("SaveCommand");
            Assert.Equal(new[] { "Error saving" }, captions);
            Assert.True(Enabled("SaveCommand"));
        }

        [Fact]
        public void RunStepRecordsTheCurrentStepInTheHistory()
        {
            Start();
            Select(4);
            // The Run caption names the current step with an ellipsis. Job 3 has nothing to run,
            // and a two-job selection disables the command and resets the caption to plain Run.
            Assert.Equal("Run Review request...", Tool("WorkflowToolbar.RunStepCommand").Text);
            Click("WorkflowToolbar.RunStepCommand");
            Assert.Equal("Step executed: Review request", Scalar("SELECT MESSAGE FROM JTX_HISTORY WHERE JOB_ID = 4 AND ACTIVITY = 'ExecuteStep'"));
            Select(3);
            Assert.False(Enabled("WorkflowToolbar.RunStepCommand"));
            Select(2, 4);
            Assert.False(Enabled("WorkflowToolbar.RunStepCommand"));
            Assert.Equal("Run", Tool("WorkflowToolbar.RunStepCommand").Text);
        }

        [Fact]
        public void RunningAnAutomaticStepCompletesIt()
        {
            // The first three steps of job 4 are marked done, so its current step is Publish.
            // Running that step ends the work with stage 3 and one ExecuteStep history row.
            Start(db => db.Execute("UPDATE JTX_JOB_STEPS SET DONE = 1 WHERE JOB_ID = 4 AND STEP_ORDER < 4"));
            Select(4);
            Assert.Equal("Run Publish...", Tool("WorkflowToolbar.RunStepCommand").Text);
            Click("WorkflowToolbar.RunStepCommand");
            Assert.Equal(3L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.Equal(1L, Count("SELECT COUNT(*) FROM JTX_HISTORY WHERE JOB_ID = 4 AND ACTIVITY = 'ExecuteStep'"));
        }

        [Fact]
        public void CheckStepMovesOnAndTheLastStepEndsTheWork()
        {
            Start();
            Select(4);
            // Checking completes the current step and moves the caption to the next one. After the
            // first step the stage becomes 2.
            Assert.Equal("Complete Review request...", Tool("WorkflowToolbar.CheckStepCommand").Text);
            Click("WorkflowToolbar.CheckStepCommand");
            Assert.Equal("Complete Edit data...", Tool("WorkflowToolbar.CheckStepCommand").Text);
            Assert.Equal(2L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 4"));
            // Three more clicks complete the remaining steps, four in total. After the last one,
            // job 4 is at stage 3 with no open step, and the button is disabled with a bare
            // caption.
            for (int i = 0; i < 3; i++)
                Click("WorkflowToolbar.CheckStepCommand");
            Assert.Equal(3L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.Equal(0L, Count("SELECT COUNT(*) FROM JTX_JOB_STEPS WHERE JOB_ID = 4 AND DONE = 0"));
            Assert.False(Enabled("WorkflowToolbar.CheckStepCommand"));
            Assert.Equal("Complete", Tool("WorkflowToolbar.CheckStepCommand").Text);
        }

        [Fact]
        public void WorkflowSettingsFlipAndTheButtonsShowThem()
        {
            Start();
            // Each setting is clicked twice, so it returns to its starting state. The final check
            // shows the button mirrors ConfigurationCache.AutoFitWorkflow.
            foreach (string name in new[] { "AutoFitWorkflowCommand", "AutoSelectStepCommand" })
            {
                bool before = ((ToolStripButton)Tool(name)).Checked;
                Click(name);
                Assert.Equal(!before, ((ToolStripButton)Tool(name)).Checked);
                Click(name);
                Assert.Equal(before, ((ToolStripButton)Tool(name)).Checked);
            }
            Assert.Equal(ConfigurationCache.AutoFitWorkflow, ((ToolStripButton)Tool("AutoFitWorkflowCommand")).Checked);
        }

        [Fact]
        public void PaneTogglesHideAndShowTheUnlockedPanes()
        {
            Start();
            ToolStripDropDownButton group = (ToolStripDropDownButton)Tool("TogglePaneVisibilityToolbar");
            // Only the unlocked panes are listed, Workflow first and then Job properties.
            Assert.Equal(new[] { "Workflow", "Job properties" }, group.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            ToolStripMenuItem workflow = (ToolStripMenuItem)group.DropDownItems[0];
            Assert.True(workflow.Checked);
            // Clicking the Workflow item hides the Workflow group box and unchecks the item; a
            // second click restores both.
            workflow.PerformClick();
            Assert.False(Field<GroupBox>(Host, "Workflow").Visible);
            Assert.False(workflow.Checked);
            workflow.PerformClick();
            Assert.True(Field<GroupBox>(Host, "Workflow").Visible);
            Assert.True(workflow.Checked);
        }
    }
}
