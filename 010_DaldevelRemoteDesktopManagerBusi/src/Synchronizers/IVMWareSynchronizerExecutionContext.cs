/*
 * Extends the synchronizer context for VMware with a lookup of a connection by Guid, which may
 * return null, and the console type to use for a synchronized connection.
 */
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Business.Importers;
using Daldevel.RemoteDesktopManager.Utils;
using Newtonsoft.Json.Linq;
using Daldevel.RemoteDesktopManager.Managers;
using System;

namespace Daldevel.RemoteDesktopManager.Business.Synchronizers
{
    public interface IVMWareSynchronizerExecutionContext : ISynchronizerExecutionContext
    {
        Connection? FindConnection(Guid id);
        VMWareConsoleType GetVMWareConsoleType(Connection syncConnection);
    }
}
