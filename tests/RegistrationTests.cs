using AppKit;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

// The app keeps its state in static managers (options, lock, licence): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Daldevel.Tests
{
    // The licence check as an unregistered copy sees it: neither a serial nor a trial counts without the licence server's
    // token, whatever the options say.
    public class RegistrationTests : IDisposable
    {
        /// <summary>
        /// The options are static, so the creation date is kept here and put back in Dispose.
        /// </summary>
        readonly DateTime creationDate = OptionManager.Options.CreationDate;

        public void Dispose()
        {
            OptionManager.Options.CreationDate = creationDate;
            RegistrationManager.Serial = null;
            // The store address is cleared so other tests do not see it.
            Environment.SetEnvironmentVariable("RDM_STORE_URL", null);
        }

        [Theory]
        [InlineData(0, null)]           // the options of a first start (or of a deleted options file)
        [InlineData(-10, null)]
        [InlineData(26349, "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY")]
        public void NeitherASerialNorTheOptionsDateGiveALicenceOrTrialDays(int createdInDays, string? serial)
        {
            // The creation date is counted from today, whether in the past or the future.
            OptionManager.Options.CreationDate = DateTime.Today.AddDays(createdInDays);
            var registration = new RegistrationService { Serial = serial };

            Assert.True(registration.IsTrial);
            Assert.Equal(0, registration.TrialRemainingDays);
            Assert.Null(registration.LicenseExpiration);
            Assert.False(registration.IsReady());
            Assert.False(registration.ValidateEnterprise());
            Assert.StartsWith("Not registered", registration.GetExpirationLabel());
            Assert.False(registration.IsBeta);
        }

        [Fact]
        public void BuyingOpensTheStoresPage()
        {
            // The store's address is taken from RDM_STORE_URL, and Buy opens it through the
            // workspace.
            Environment.SetEnvironmentVariable("RDM_STORE_URL", "http://127.0.0.1:9/store");

            new RegistrationService().Buy();

            Assert.Equal("http://127.0.0.1:9/store", NSWorkspace.SharedWorkspace.OpenedUrls.Last().AbsoluteString);
        }
    }
}
