using Daldevel.RemoteDesktopManager.Managers;

// The app keeps its state in static managers (options, lock, licence): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Daldevel.Tests
{
    // The licence check as an unregistered copy sees it: no serial counts without the licence server's token.
    public class RegistrationTests : IDisposable
    {
        readonly DateTime creationDate = OptionManager.Options.CreationDate;

        public void Dispose()
        {
            OptionManager.Options.CreationDate = creationDate;
            RegistrationManager.Serial = null;
        }

        [Fact]
        public void AnUnregisteredCopyReportsItsTrial()
        {
            OptionManager.Options.CreationDate = DateTime.Today.AddDays(-10);

            Assert.True(RegistrationManager.IsTrial);
            Assert.Equal(20, RegistrationManager.TrialRemainingDays);
            Assert.Equal(DateTime.Today.AddDays(20), RegistrationManager.LicenseExpiration);
            Assert.StartsWith("Expires on", RegistrationManager.GetExpirationLabel());
            Assert.True(RegistrationManager.IsReady());
            Assert.False(RegistrationManager.IsBeta);
        }

        [Fact]
        public void ASerialWithoutTheServersTokenDoesNotRegister()
        {
            OptionManager.Options.CreationDate = DateTime.Today.AddDays(-45);
            RegistrationManager.Serial = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY";

            Assert.True(RegistrationManager.IsTrial);
            Assert.False(RegistrationManager.ValidateEnterprise());
            Assert.Equal(0, RegistrationManager.TrialRemainingDays);
            Assert.False(RegistrationManager.IsReady());
            Assert.StartsWith("Expired on", RegistrationManager.GetExpirationLabel());
            Assert.Equal(string.Empty, RegistrationManager.GetExpirationLabel(null, true));
        }
    }
}
