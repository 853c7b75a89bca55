using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of session tool (command line, script, macro...). A kind runs where it has a runner; the tools made for
    /// Windows are listed but not supported here.
    /// </summary>
    public class SessionToolConnectionTypeDescriptor : BaseConnectionTypeDescriptor
    {
        public SessionToolConnectionTypeDescriptor(SessionToolConnectionType connectionType, bool isSupported = true)
        {
            ConnectionType = connectionType;
            IsSupported = isSupported;
        }

        /// <summary>
        /// The tool runs without an entry to run it on.
        /// </summary>
        public virtual bool CanExecuteStandalone => false;

        public SessionToolConnectionType ConnectionType { get; }

        public virtual MacroScriptToolVisibility DefaultVisibility => MacroScriptToolVisibility.Visible;

        public override bool IsSupported { get; }

        public virtual bool IsQuickScriptSupported => false;

        public override string TypeID => SessionToolTypeManager.GetTypeID(ConnectionType, SubType);

        public virtual BaseSessionToolRunner CreateRunner()
        {
            return null;
        }

        public virtual QuickScriptMessage GetQuickScriptMessage(Connection connection)
        {
            return null;
        }

        /// <summary>
        /// The descriptor that one engine keeps for this kind; the kinds here hold no state, so each serves as it is.
        /// </summary>
        public virtual SessionToolConnectionTypeDescriptor NewInstance(ConnectionEngine engine)
        {
            return this;
        }
    }
}
