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
            string caption = null;
            int[] answered = Answer(f => { caption = f.Text; Press("Yes")(f); });
            Click("CloseJobCommand");
            Assert.Equal(1, answered[0]);
            Assert.Equal("Close job", caption);
            Assert.Equal(4L, Count("SELECT STAGE FROM JTX_JOBS WHERE JOB_ID = 4"));
            Assert.Equal("Job closed", Host.StatusMessage);
        }
    }
}
