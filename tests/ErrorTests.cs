/*
 * Checks how the error service sorts exceptions: which ones it swallows, which it only logs and
 * which it leaves to the caller, how it searches through wrapped exceptions, and how a network or
 * Kerberos failure acts on the current connection engine. Each test builds its exceptions by hand.
 * It reads the outcome from HandleError's return value, the log file, standard error or the
 * engine's offline flags. The Engine helper installs its engine as the current one, so these tests
 * share app state.
 */
using System.Net.Sockets;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters because they set the
    /// static current engine.
    /// </summary>
    [Collection("App state")]
    public class ErrorTests : DataFolderTests
    {
        private readonly ErrorService service = new ErrorService();

        [Fact]
        public void AnErrorIsClassified()
        {
            Exception thrown;
            // Throwing and catching gives the exception a stack trace, which one that is only
            // constructed would lack.
            try
            {
                throw new InvalidDataException("bad entry");
            }
            catch (Exception e)
            {
                thrown = e;
            }

            Assert.True(service.HandleError(new ObjectDisposedException("view")));        // ignored
            Assert.True(service.HandleError(new FormatException("outside code")));        // not the application's: only logged
            Assert.False(service.HandleError(thrown));                                      // the application's own: left to the error report
            Assert.Contains("outside code", File.ReadAllText(FileManager.LogFileName));
            // The details start with the exception's type name, a dash and its message.
            Assert.StartsWith("InvalidDataException - bad entry", service.BuildErrorDetails(thrown));
        }

        [Fact]
        public void ExceptionsAreFoundInsideOthers()
        {
            // The file error sits two levels down, inside a plain Exception inside an
            // AggregateException, so these lookups have to walk the inner exceptions.
            var error = new AggregateException(new Exception("outer", new FileNotFoundException("Could not load 'System.Core'")));

            // The text argument is looked for in the exception that was found: "System.Core" is in
            // its message, "Proxy" is not.
            Assert.True(service.IsException<FileNotFoundException>(error, "System.Core"));
            Assert.False(service.IsException<FileNotFoundException>(error, "Proxy"));
            Assert.Equal("Could not load 'System.Core'", service.AsException<FileNotFoundException>(error).Message);
            Assert.Null(service.AsException<SocketException>(error));
            // There is no SQL exception anywhere in the chain, so the check is false.
            Assert.False(service.IsSQLException(error, 208));
        }

        [Theory]
        [InlineData(true, true)]        // an offline copy is there: the data source goes offline
        [InlineData(false, false)]      // no copy: it stays online, and the user is told
        public void AnUnreachableDataSourceGoesOfflineWhenItCan(bool copy, bool offline)
        {
            var engine = Engine(copy);

            // A host-unreachable socket error counts as handled in both rows; only the engine's
            // state shows whether it switched to its offline copy.
            Assert.True(service.HandleError(new SocketException((int)SocketError.HostUnreachable)));

            Assert.Equal(offline, engine.IsOffline);
            // Readiness follows the offline switch in both rows.
            Assert.Equal(offline, engine.IsReady);
        }

        [Fact]
        public void AKerberosFailurePointsToItsHelp()
        {
            var engine = Engine(false);
            // Standard error goes to a string so the message for the user can be checked; the
            // finally puts the original writer back for later tests.
            var error = new StringWriter();
            var standardError = Console.Error;
            Console.SetError(error);
            try
            {
                // A go-offline exception whose message comes from kinit is handled as a Kerberos
                // failure.
                Assert.True(service.HandleError(new TryGoOfflineException("kinit: no credentials cache found")));
            }
            finally
            {
                Console.SetError(standardError);
            }

            Assert.Contains("Cannot authenticate using kerberos", error.ToString());
            // With no offline copy, the engine stays online.
            Assert.False(engine.IsOffline);
        }

        /// <summary>
        /// Builds an engine on a local XML data source. With a copy, it allows offline
        /// administration and attaches an empty engine as that copy; without one, offline mode is
        /// forbidden and the copy is null. Making it the current engine is what lets HandleError
        /// reach it.
        /// </summary>
        private static RemoteDesktopManager.Engine.ConnectionEngine Engine(bool offlineCopy)
        {
            var engine = new RemoteDesktopManager.Engine.ConnectionEngine { DataSource = new XmlConnectionDataSource { Name = "Local" } };
            engine.DataSourceSettings.OfflineMode = offlineCopy ? OfflineMode.OfflineAdmin : OfflineMode.Forbidden;
            engine.OfflineEngine = offlineCopy ? new RemoteDesktopManager.Engine.ConnectionEngine() : null;
            EngineCurrencyManager.CurrentEngine = engine;
            return engine;
        }
    }
}
