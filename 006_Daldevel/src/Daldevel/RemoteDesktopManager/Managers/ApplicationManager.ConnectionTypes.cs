using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        /// <summary>
        /// The descriptors of the catalogues in the build (ApplicationManager.cs lists the connection and credential
        /// kinds too; this getter gives way to that one when it comes in).
        /// </summary>
        public static IConnectionTypeDescriptor[] ConnectionTypeDescriptors
        {
            get
            {
                List<IConnectionTypeDescriptor> nls = new List<IConnectionTypeDescriptor>();
                nls.AddRange(SessionToolTypeManager.Descriptors);
                nls.AddRange(CredentialTypeManager.Descriptors);
                nls.AddRange(DocumentTypeManager.Descriptors);
                nls.AddRange(GroupConnectionTypeManager.Descriptors);
                nls.AddRange(ContactTypeManager.Descriptors);
                return nls.ToArray();
            }
        }
    }
}
