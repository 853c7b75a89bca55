namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A command line run by the shell, on an entry or on its own.
    /// </summary>
    public class CommandLineSessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public CommandLineSessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.CommandLine)
        {
        }

        public override bool CanExecuteStandalone => true;

        public override BaseSessionToolRunner CreateRunner()
        {
            return new CommandLineSessionToolRunner();
        }
    }
}
