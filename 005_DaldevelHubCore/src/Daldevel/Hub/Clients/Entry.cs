using System;

namespace Daldevel.Hub.Clients
{
    /// <summary>
    /// An entry of a vault: its metadata in clear, its data (the serialized entry) encrypted under the hub key.
    /// </summary>
    public class Entry
    {
        public Guid Id { get; set; }

        public EntryMetadata Metadata { get; set; }

        public string Data { get; set; }

        public EntryPermissions AggregatedUserPermissions { get; set; }

        public EntryPermissions AggregatedUserTemporaryPermissions { get; set; }
    }

    public class EntryMetadata
    {
        public string Name { get; set; }

        public EntryType Type { get; set; }

        public VaultVersion VaultVersion { get; set; }

        public int ConnectionType { get; set; }

        public int Version { get; set; }

        public Guid? ParentId { get; set; }

        public Guid? ProviderId { get; set; }

        public PamEntryMetadata Pam { get; set; }

        /// <summary>The key of the entry's passwords, as Base64.</summary>
        public string PasswordKey { get; set; }

        /// <summary>The key of the entry's sensitive data, as Base64.</summary>
        public string SensitiveKey { get; set; }
    }

    public class PamEntryMetadata
    {
        public string AnyIdentityTemplateId { get; set; }

        public int PamType { get; set; }
    }

    public class EntryPermissions
    {
        public bool? ViewPassword { get; set; }

        public bool? ExecuteEntries { get; set; }
    }

    /// <summary>
    /// The keys of an entry's passwords and sensitive data, as Base64 (given only to users allowed to see them).
    /// </summary>
    public class EntryKeys
    {
        public string PasswordKey { get; set; }

        public string SensitiveKey { get; set; }
    }

    public class CheckoutApprovalRequest
    {
        public CheckoutApprovalRequestStatus Status { get; set; }

        public Audit Audit { get; set; }
    }

    public class Audit
    {
        public Guid? CreatedBy { get; set; }
    }

    public enum EntryType
    {
        Connection,
        AzureSubscription,
        AccessManagerSessionHost
    }

    public enum VaultVersion
    {
        Legacy,
        Hub
    }

    public enum CheckoutApprovalRequestStatus
    {
        Pending,
        Approved,
        Rejected,
        Expired
    }
}
