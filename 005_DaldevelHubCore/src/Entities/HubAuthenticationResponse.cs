/*
 * Result of ConnectToHub: on success it carries the logged-in client and hub key, and otherwise
 * ErrorMessage describes the failure.
 */
using Daldevel.Hub.Clients;
using System;

namespace Daldevel.Hub.Core.Entities
{
    public class HubAuthenticationResponse
    {
        public HubClient HubClient { get; internal set; }
        public byte[] HubKey { get; set; }
        public bool isSuccess { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
        public Version ServerVersion { get; set; }
    }
}
