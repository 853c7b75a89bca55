/*
 * Extends the data source service base with a settable time zone.
 */
using Daldevel.RemoteDesktopManager.Services;
using System;

namespace Daldevel.Hub.Core.Entities
{
    public class HubBusinessDataSourceService : BusinessDataSourceServiceBase
    {
        public TimeZoneInfo TimeZone { get; set; }
    }
}
