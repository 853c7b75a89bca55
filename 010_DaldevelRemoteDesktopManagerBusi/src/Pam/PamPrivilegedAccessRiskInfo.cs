/*
 * A privileged access risk, identified by a Guid and carrying a display name.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class PamPrivilegedAccessRiskInfo
    {
        public Guid ID { get; set; }

        public string Name { get; set; }
    }
}
