using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The members of ServiceMediator.cs that Application.cs calls, here until that file comes in (it waits for VPNService):
    /// the same, without the service of the VPN kinds. Delete this file when ServiceMediator.cs comes in.
    /// </summary>
    public partial class ServiceMediator
    {
        public static event EventHandler OnStarted;

        public static event EventHandler OnStarting;

        public static void DefaultInitialise()
        {
            ServiceMediator.RegisterDefaultServices();
        }

        public static void Run()
        {
            OnStarting?.Invoke(null, EventArgs.Empty);
            OnStarted?.Invoke(null, EventArgs.Empty);
        }

        public static void Shutdown()
        {
        }

        private static void RegisterDefaultServices()
        {
            ServiceContainer.Register(typeof(IBaseConnectionTypeService<ConnectionType, Business.ConnectionTypeDescriptor>),
                new ConnectionTypeService());
            ServiceContainer.Register(typeof(IBaseConnectionTypeService<DocumentConnectionType, Business.DocumentTypeDescriptor>),
                new DocumentTypeService());
            ServiceContainer.Register(typeof(IBaseConnectionTypeService<DataEntryConnectionType, Business.DataEntryConnectionTypeDescriptor>),
                new DataEntryConnectionTypeService());
            ServiceContainer.Register(typeof(IBaseConnectionTypeService<GroupConnectionType, Business.GroupConnectionTypeDescriptor>),
                new GroupConnectionTypeService());
            ServiceContainer.Register(typeof(IBaseConnectionTypeService<CredentialResolverConnectionType, Business.CredentialResolverConnectionTypeDescriptor>),
                new CredentialTypeService());
            ServiceContainer.Register(typeof(IBaseConnectionTypeService<ContactConnectionType, Business.ContactTypeDescriptor>),
                new ContactTypeService());
            ServiceContainer.Register(typeof(IBaseConnectionTypeService<SessionToolConnectionType, Business.SessionToolConnectionTypeDescriptor>),
                new SessionToolConnectionTypeService());
        }
    }
}
