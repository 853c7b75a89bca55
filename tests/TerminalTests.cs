/*
 * Calls TerminalService's SSH handlers directly with one engine per test instance. Interactive
 * prompts are answered from the given parameters, the fingerprint dialog's result comes from
 * UIService.PromptAnswer, and comma-separated algorithm text becomes ordered lists.
 */
using System.Windows.Forms;
using Daldevel.Protocols;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // SSH terminal prompts: the server's keyboard-interactive prompts, its unknown fingerprint, the algorithms offered.
    [Collection("App state")]
    public class TerminalTests
    {
        /// <summary>
        /// xUnit builds a new class instance per test, so each test gets a fresh engine from
        /// EntryTypeTests.Engine() and its own service.
        /// </summary>
        readonly RemoteDesktopManager.ConnectionEngine engine = EntryTypeTests.Engine();
        readonly TerminalService service = new TerminalService();

        [Fact]
        public void APasswordPromptTakesTheEntrysPasswordAndAnyOtherLeavesTheRequestUnanswered()
        {
            var interactive = new Interactive { Prompts = ["Password: "] };
            // A single password prompt is answered with the password.
            service.OnInteractive(engine, interactive, new TerminalInteractiveParameters { Password = "s3cret" });
            Assert.Equal(["s3cret"], interactive.Responses);

            interactive = new Interactive { Prompts = ["Password: ", "Verification code: "] };
            // When any prompt isn't a password prompt, Responses stays null rather than being
            // filled partly.
            service.OnInteractive(engine, interactive, new TerminalInteractiveParameters { Password = "s3cret" });
            Assert.Null(interactive.Responses);
        }

        [Fact]
        public void AnUnknownFingerprintIsTrustedOnlyWhenTheUserSaysSo()
        {
            try
            {
                UIService.PromptAnswer = null;
                // No answer rejects the key; OK accepts it for this time only, and Yes accepts and
                // saves it.
                Assert.Equal(SshServerAuthenticationResponse.Reject, service.ShowFingerprintRegistration(engine, "127.0.0.1", "SHA256:abc"));
                UIService.PromptAnswer = DialogResult.OK;
                Assert.Equal(SshServerAuthenticationResponse.AcceptOnce, service.ShowFingerprintRegistration(engine, "127.0.0.1", "SHA256:abc"));
                UIService.PromptAnswer = DialogResult.Yes;
                Assert.Equal(SshServerAuthenticationResponse.AcceptAndSave, service.ShowFingerprintRegistration(engine, "127.0.0.1", "SHA256:abc"));
            }
            finally
            {
                // Cleared in finally so the answer never reaches other tests that share the app
                // state.
                UIService.PromptAnswer = null;
            }
        }

        [Fact]
        public void TheAlgorithmListsAreSplitInTheirOrder()
        {
            // The first list, with a space after its comma, comes back as two trimmed items in
            // their order; the empty argument leaves KeyExchanges empty.
            var algorithms = service.SshAlgorithmList("aes256-ctr, aes128-ctr", "ssh-ed25519", "", "hmac-sha2-256");
            Assert.Equal(["aes256-ctr", "aes128-ctr"], algorithms.Ciphers);
            Assert.Empty(algorithms.KeyExchanges);
        }
    }
}
