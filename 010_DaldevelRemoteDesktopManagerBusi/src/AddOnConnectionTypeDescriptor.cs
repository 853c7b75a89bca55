namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of session of an add-on: its sub type is the add-on's ID.
    /// </summary>
    public class AddOnConnectionTypeDescriptor(ISessionAddOn sessionAddOn) : ConnectionTypeDescriptor(ConnectionType.AddOn)
    {
        public bool IsAddOn { get; set; }

        public ISessionAddOn SessionAddOn => sessionAddOn;

        public override string SubType => SessionAddOn.AddOnID.ToString();
    }
}
