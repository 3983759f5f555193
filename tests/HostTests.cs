/*
 * Runs sample.xml with no command and expects RotateBeam in both the command list and the output.
 */
using RevitHost;
using Xunit;

namespace BID.Tests
{
    public class HostTests
    {
        [Fact]
        public void ListsTheCommandsOfTheManifest()
        {
            HostRun run = HostRunner.Run("sample.xml", null);
            Assert.Contains("RotateBeam", run.Commands);
            Assert.Contains("RotateBeam", run.Output);
        }
    }
}
