using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        /// <summary>
        /// The getter of ApplicationManager.cs without the connection kinds, whose catalogue is not in the build yet;
        /// it gives way to that one when ApplicationManager.cs comes in.
        /// </summary>
        public static IConnectionTypeDescriptor[] ConnectionTypeDescriptors
        {
            get
            {
                List<IConnectionTypeDescriptor> nls = new List<IConnectionTypeDescriptor>();
                nls.AddRange(ConnectionTypeManager.Descriptors);
                nls.AddRange(SessionToolTypeManager.Descriptors);
                nls.AddRange(CredentialTypeManager.Descriptors);
                return nls.ToArray();
            }
        }
    }
}
