using System.Security.Principal;

namespace Daldevel.Security
{
    /// <summary>
    /// Represents a Windows user identity. This contains the real <see cref="WindowsIdentity"/>.
    /// </summary>
    public class WindowsIdentity
    {
        /// <summary>
        /// Wrapper built on the first GetCurrent call that gets an identity, then shared by every
        /// later call.
        /// </summary>
        private static WindowsIdentity currentIdentity;

        private System.Security.Principal.WindowsIdentity realWindowsIdentity;

        private WindowsIdentity(System.Security.Principal.WindowsIdentity windowsIdentity)
        {
            this.realWindowsIdentity = windowsIdentity;
        }

        /// <summary>
        /// The user name of the Windows account. 
        /// </summary>
        public string Name
        {
            get
            {
                return this.realWindowsIdentity.Name;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user has been authenticated.
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                return this.realWindowsIdentity.IsAuthenticated;
            }
        }

        /// <summary>
        /// Creates a <see cref="WindowsIdentity"/> for the current user.
        /// </summary>
        public static WindowsIdentity GetCurrent()
        {
            System.Security.Principal.WindowsIdentity windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent();
            // A null from the platform returns null without creating or caching a wrapper.
            if (windowsIdentity == null)
            {
                return null;
            }

            // Only the first non-null identity is wrapped. Later calls return that same wrapper
            // even if the platform now reports a different identity.
            if (currentIdentity == null)
            {
                currentIdentity = new WindowsIdentity(windowsIdentity);
            }
            return currentIdentity;
        }
    }
}
