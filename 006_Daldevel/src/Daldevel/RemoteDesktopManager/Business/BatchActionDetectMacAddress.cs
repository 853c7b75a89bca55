/*
 * Batch action that looks up the MAC address of each selected connection's host and stores it in
 * the connection's meta information. Execute resolves the host name, asks PingManager for the
 * address, saves the connection only when an address was found, and refreshes the main view in
 * both outcomes.
 */
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Business;

public class BatchActionDetectMacAddress : BaseBatchAction
{
    public BatchActionDetectMacAddress()
    {
        this.SmallImage = ImageResources.BatchActionDetectMacAddressesSmall;
        this.LargeImage = ImageResources.BatchActionDetectMacAddressesLarge;
    }

    public override string Name => UIResources.lblDetectMacAddresses;

    // Returns if this batch action can be executed against the given connection
    public override bool CanExecute(Connection connection, BatchActionParameter batchActionParameter)
    {
        // Only edit permission is checked, because a found address is saved onto the connection.
        if (!this.Engine.Security.CanEdit(connection).Result)
        {
            return false;
        }

        return true;
    }

    public override BatchActionResult Execute(Connection connection, BatchActionParameter batchActionParameter)
    {
        BatchActionResult result = new BatchActionResult();
        result.ConnectionId = connection.ID;
        result.Status = BatchActionResultStatus.Failed;

        var macAddress = PingManager.GetMACAddress(ConnectionManager.ExtractHostName(EngineCurrencyManager.Current, connection, true));

        // A null or empty lookup result leaves the connection unchanged and reports
        // OperationFailed with an explanatory message.
        if (!string.IsNullOrEmpty(macAddress))
        {
            connection.MetaInformation.MAC = macAddress;
            this.SaveConnection(connection);
            result.Status = BatchActionResultStatus.Success;
        }
        else
        {
            result.Message = MsgResources.MacAddressCouldNotBeDetected;
            result.Status = BatchActionResultStatus.OperationFailed;
        }

        // The main view is refreshed for each connection, after success and failure alike.
        UIService.FrmMain.RefreshView(false);

        return result;
    }
}
