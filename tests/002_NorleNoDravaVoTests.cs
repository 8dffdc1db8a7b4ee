/*
 * Checks that CyAppFilter.Run executes the program its arguments name and returns that program's
 * exit code. The current CyApp exists only while the filter lives, and empty arguments give 1.
 */
using NorleNo.Common.Base;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>002's Main: CyAppFilter.Run(args) on its own runs the program the arguments name.</summary>
    [Collection("serial")]
    public class P002_AppFilterTests
    {
        [Fact]
        public void AppFilterRunsTheProgramAndReturnsItsExitCode()
        {
            using (CyAppFilter filter = new CyAppFilter())
            {
                // "-.attachdebugger" is not taken as the program, since /bin/sh still gets -c and
                // returns 6.
                Assert.Equal(6u, filter.Run(new[] { "-.attachdebugger", "/bin/sh", "-c", "exit 6" }));
                Assert.Equal(0u, filter.Run(new[] { "/bin/true" }));
                Assert.NotNull(CyApp.GetCurrentApp());
            }
            Assert.Null(CyApp.GetCurrentApp());
            using (CyAppFilter filter = new CyAppFilter())
            {
                Assert.Equal(1u, filter.Run(new string[0]));
            }
        }
    }
}
