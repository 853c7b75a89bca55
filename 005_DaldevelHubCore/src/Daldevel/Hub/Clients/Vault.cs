using System;
using System.Collections.Generic;

namespace Daldevel.Hub.Clients
{
    public class Vault
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public VaultType Type { get; set; }

        public VaultContentType VaultContentType { get; set; }

        public VaultState State { get; set; }

        public VaultPermissions VaultPermissions { get; set; }
    }

    /// <summary>
    /// The roles given on a vault, by user ID and by group ID.
    /// </summary>
    public class VaultPermissions
    {
        public Dictionary<string, VaultPermissionRole> Users { get; set; } = new Dictionary<string, VaultPermissionRole>();

        public Dictionary<string, VaultPermissionRole> Groups { get; set; } = new Dictionary<string, VaultPermissionRole>();
    }

    /// <summary>
    /// What a user may do in a vault: the highest of the roles given to the user and to the user's groups.
    /// </summary>
    public class VaultPermission
    {
        public VaultPermissionRole Role { get; set; }

        public static implicit operator VaultPermission(VaultPermissionRole role)
        {
            return new VaultPermission { Role = role };
        }

        public void Merge(VaultPermissionRole role)
        {
            if (role > Role)
                Role = role;
        }
    }

    public enum VaultPermissionRole
    {
        None,
        Reader,
        Contributor,
        Manager,
        Owner
    }

    public enum VaultType
    {
        Personal,
        Shared,
        EnterpriseVault
    }

    public enum VaultContentType
    {
        Default,
        ConnectionSecrets
    }

    public enum VaultState
    {
        Active,
        Archived
    }

    public class User
    {
        public Guid Id { get; set; }

        public bool? IsEnabled { get; set; }

        /// <summary>The user's personal vault.</summary>
        public Guid? VaultId { get; set; }
    }

    public class AuthenticationResult
    {
        public User AuthenticatedUser { get; set; }

        /// <summary>The hub key encrypted with the user's key, as Base64.</summary>
        public string EncryptedHubKey { get; set; }
    }

    public class Invitation
    {
        public string InvitationKey { get; set; }

        public string EncryptedHubKey { get; set; }
    }
}
