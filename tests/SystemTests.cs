/*
 * Checks that the security and system wrappers report the same user, machine name, host name,
 * loopback lookup and profile folder as the .NET runtime and DNS APIs on the machine running the
 * tests.
 */
using System.Net;
using Daldevel.Security;

namespace Daldevel.Tests
{
    public class SystemTests
    {
        [Fact]
        public void CurrentIdentityNamesTheUserRunningTheProcess()
        {
            var identity = WindowsIdentity.GetCurrent();

            Assert.Equal(Environment.UserName, identity.Name);
            Assert.True(identity.IsAuthenticated);
            // GetCurrent must hand back one cached identity object, not a new one per call.
            Assert.Same(identity, WindowsIdentity.GetCurrent());
        }

        [Fact]
        public void EnvironmentAnswersThisMachine()
        {
            Assert.Equal(Environment.MachineName, SystemEnvironment.MachineName);
            // Only the first dot-separated label of the host name is compared, so a domain suffix
            // on either side does not fail the check.
            Assert.StartsWith(Dns.GetHostName().Split('.')[0], SystemDns.GetHostName());
            Assert.Contains(SystemDns.GetHostAddresses("localhost"), IPAddress.IsLoopback);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), SystemEnvironment.GetFolderPath("UserProfile"));
            // An unknown special-folder name must throw ArgumentException.
            Assert.Throws<ArgumentException>(() => SystemEnvironment.GetFolderPath("NoSuchFolder"));
        }
    }
}
