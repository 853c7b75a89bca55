using System;

namespace Daldevel.RemoteDesktopManager.Business.Security
{
    /// <summary>
    /// A temporary access request on an entry, as its approver resolved it.
    /// </summary>
    public class AccessRequest
    {
        public Guid ConnectionID { get; set; }

        public string UserID { get; set; }

        public AccessRequestAction ResolvedAction { get; set; }

        /// <summary>
        /// When the access ends (UTC).
        /// </summary>
        public DateTime? AuthorizationExpirationDate { get; set; }

        public string AuthorizationMessage { get; set; }

        public string AuthorizedLoggedUserName { get; set; }

        public Guid? AuthorizedPermissionSetID { get; set; }

        /// <summary>
        /// The name of the permission set granted, as the request carries it.
        /// </summary>
        public string PermissionSet { get; set; }
    }
}
