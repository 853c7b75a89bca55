/*
 * Coordinates service startup through static events and a second set of container registrations.
 * DefaultInitialise first hooks Application.ClientStarted and then registers one service object
 * per generic connection-type interface. Run later raises OnStarting and then OnStarted, in that
 * order, with a null sender. All state lives in static event lists shared across the process, so
 * handlers added anywhere receive every raise.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class ServiceMediator
    {

        #region Events

        public static event ServiceStartedHandler OnServiceStarted;

        public static event EventHandler OnStarted;

        public static event EventHandler OnStarting;

        #endregion

        #region Methods

        /// <summary>
        /// The ClientStarted hook is attached before registration, so it stays in place even if a
        /// registration throws. Calling this twice adds OnClientStarted twice.
        /// </summary>
        public static void DefaultInitialise()
        {
            ServiceMediator.Initialise();
            ServiceMediator.RegisterDefaultServices();
        }

        /// <summary>
        /// Every OnStarting handler finishes before any OnStarted handler runs, because both events
        /// are raised synchronously on the calling thread.
        /// </summary>
        public static void Run()
        {
            ServiceMediator.RaiseOnStarting();
            ServiceMediator.RaiseOnStarted();
        }

        public static void Shutdown()
        {
        }

        #endregion

        #region Private methods

        private static void DelayedInitialise()
        {
        }

        private static void Initialise()
        {
            Application.ClientStarted += OnClientStarted;
        }

        private static void OnClientStarted(BaseClient client)
        {
            ServiceMediator.DelayedInitialise();
        }

        private static void RaiseOnServiceStarted(IService service)
        {
            // With no subscribers the event field is null, so this check skips the raise instead
            // of throwing NullReferenceException.
            if (ServiceMediator.OnServiceStarted != null)
            {
                ServiceMediator.OnServiceStarted(new ServiceStartedArgs(service));
            }
        }

        private static void RaiseOnStarted()
        {
            if (ServiceMediator.OnStarted != null)
            {
                ServiceMediator.OnStarted(null, EventArgs.Empty);
            }
        }

        private static void RaiseOnStarting()
        {
            if (ServiceMediator.OnStarting != null)
            {
                ServiceMediator.OnStarting(null, EventArgs.Empty);
            }
        }

        private static void RegisterDefaultServices()
        {
            // Keys are closed generic interface types, so each pair of connection type and
            // descriptor type gets its own entry. These objects are new and separate from the ones
            // ServiceInitializer stores under the non-generic interfaces.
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
            // The VPN key pairs VPNApplication with VPNTypeDescriptor and is served by VPNService.
            ServiceContainer.Register(typeof(IBaseConnectionTypeService<VPNApplication, Business.VPNTypeDescriptors.VPNTypeDescriptor>),
                new VPNService());
        }

        #endregion

    }
}
