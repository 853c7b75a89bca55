/*
 * Lists the instances of one region through paged DescribeInstances calls and turns each one that
 * is not terminated into a host entry. Sync calls CreateConnections only after
 * ValidatePreSyncParameters passes. A service error is logged, shown to the user and returned with
 * hasError set, so Sync adds no action for this run. Folder entries for the availability zones are
 * appended after the host entries.
 */
using Amazon;
using Amazon.EC2;
using Amazon.EC2.Model;
using Amazon.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    /// <summary>
    /// Makes an entry of each instance of an Amazon EC2 region (RDP for Windows, SSH otherwise), signed in with the
    /// synchronizer entry's access key (user name) and secret key (password); the entries are matched by instance ID
    /// and go in a folder per availability zone when the Group field is on. RDM_AWS_EC2_URL points the EC2 endpoint
    /// elsewhere.
    /// </summary>
    public class EC2Synchronizer(ISynchronizerExecutionContext context) : HostSynchronizerBase(context, SyncConnectionType.EC2)
    {
        public override bool ValidatePreSyncParameters(Connection connection)
        {
            // All three settings must be non-empty. Otherwise Sync returns before any AWS call,
            // and the run still counts as a completed task.
            return !string.IsNullOrEmpty(connection.Sync.UserName) && !string.IsNullOrEmpty(connection.Sync.Password) && !string.IsNullOrEmpty(connection.Sync.AmazonRegion);
        }

        public override (Connection[] createdConnections, bool hasError) CreateConnections(Connection syncConnection)
        {
            var sync = syncConnection.Sync;
            var instances = new List<Instance>();
            try
            {
                // The region is looked up by its system name, such as "eu-west-1".
                var config = new AmazonEC2Config { RegionEndpoint = RegionEndpoint.GetBySystemName(sync.AmazonRegion) };
                var url = Environment.GetEnvironmentVariable("RDM_AWS_EC2_URL");
                if (!string.IsNullOrEmpty(url))
                {
                    // When the endpoint is replaced, AuthenticationRegion keeps requests signed
                    // for the chosen region.
                    config.ServiceURL = url;
                    config.AuthenticationRegion = sync.AmazonRegion;
                }

                using var client = new AmazonEC2Client(new BasicAWSCredentials(sync.UserName, sync.Password), config);
                var request = new DescribeInstancesRequest();
                do
                {
                    // This waits synchronously on each page, so the caller is blocked until every
                    // page has arrived.
                    var response = client.DescribeInstancesAsync(request).GetAwaiter().GetResult();
                    // A null Reservations or Instances list counts as empty, so a page with
                    // nothing in it adds no instances.
                    instances.AddRange((response.Reservations ?? new List<Reservation>()).SelectMany(r => r.Instances ?? new List<Instance>()));
                    // The page's token is fed into the next request. The loop stops when a
                    // response returns no token.
                    request.NextToken = response.NextToken;
                }
                while (!string.IsNullOrEmpty(request.NextToken));
            }
            catch (AmazonServiceException ex)
            {
                // Only AmazonServiceException is caught here; other exceptions leave the method,
                // and Sync's finally still counts the task.
                this.Context.LogSilentError(ex);
                this.Context.ShowErrorMessage("Amazon EC2: " + ex.Message);
                return (Array.Empty<Connection>(), true);
            }

            var fields = GetFieldsToSynchronize(sync.Fields);
            var connections = new List<Connection>();
            // Only the Terminated state is skipped. An instance whose State is null passes,
            // because null differs from Terminated.
            foreach (var instance in instances.Where(i => i.State?.Name != InstanceStateName.Terminated))
            {
                // A Name tag of "web-01" gives "web-01"; an instance without that tag takes its
                // instance ID as its name.
                var name = instance.Tags?.FirstOrDefault(t => t.Key == "Name")?.Value ?? instance.InstanceId;
                // Regex.IsMatch is not anchored, so a filter of "test" excludes "my-test-box" too.
                if (!string.IsNullOrEmpty(sync.ExcludeByNameFilter) && Regex.IsMatch(name, sync.ExcludeByNameFilter))
                {
                    continue;
                }

                // With UseIPAddress, the public IP is used, else the private IP. Without it, the
                // public DNS name is used when it is non-empty, else the private IP.
                var host = sync.UseIPAddress ? instance.PublicIpAddress ?? instance.PrivateIpAddress : string.IsNullOrEmpty(instance.PublicDnsName) ? instance.PrivateIpAddress : instance.PublicDnsName;
                // The zone becomes a single folder level under the destination folder, and only
                // when the Group field is enabled.
                var zones = instance.Placement == null ? Array.Empty<string>() : new[] { instance.Placement.AvailabilityZone };
                // A Windows platform gives an RDP entry and anything else gives an SSH shell. The
                // instance ID is the item ID that later runs match on.
                var connection = CreateHostConnection(syncConnection, fields, instance.Platform == PlatformValues.Windows ? ConnectionType.RDPConfigured : ConnectionType.SSHShell, name, instance.InstanceId, zones, host);
                // The entry is null when no template or instance could be made; the instance is
                // then skipped.
                if (connection == null)
                {
                    continue;
                }

                connections.Add(connection);
            }

            // Folder entries needed by the zone paths are added to the list that
            // CompareConnections receives.
            connections.AddRange(CreatePhysicalGroupConnections(syncConnection, connections));
            return (connections.ToArray(), false);
        }
    }
}
