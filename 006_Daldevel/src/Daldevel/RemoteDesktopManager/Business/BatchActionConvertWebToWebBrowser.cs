/*
 * Batch action that turns a Web connection whose data entry also carries the WebBrowser type into
 * a WebBrowser connection. It copies the URL, equivalent URLs, credential links, login form
 * element names, extension settings and one-time-password settings from the data entry onto the
 * connection and its Web settings. CanExecute filters connections by edit permission and type, and
 * Execute performs the copy and persists it through SaveConnection. Execute does not check the
 * type again, so it relies on the connection having passed CanExecute.
 */
using Daldevel.RemoteDesktopManager.Controls;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Business;

public class BatchActionConvertWebToWebBrowser : BaseBatchAction
{
    public BatchActionConvertWebToWebBrowser()
    {
        SmallImage = ImageResources.BatchActionConvertWebToWebBrowserSmall;
        LargeImage = ImageResources.BatchActionConvertWebToWebBrowserLarge;
    }

    public override BatchActionCategory Category => BatchActionCategory.ConvertTypes;

    public override string Name => UIResources.lblConvertWebToWebBrowser;

    // Returns if this batch action can be executed against the given connection
    public override bool CanExecute(Connection connection, BatchActionParameter batchActionParameter)
    {
        // Edit permission is checked by blocking on the asynchronous security result, and a null
        // connection is rejected before that call is made.
        if (connection is null || !this.Engine.Security.CanEdit(connection).Result)
        {
            return false;
        }

        // Both conditions must hold: the connection itself must still be Web, and its data entry
        // must also report the WebBrowser type.
        return connection.ConnectionType == ConnectionType.Web && connection.DataEntry.HasType(DataEntryConnectionType.WebBrowser);
    }

    public override BatchActionResult Execute(Connection connection, BatchActionParameter batchActionParameter)
    {
        BatchActionResult result = new BatchActionResult();
        result.ConnectionId = connection.ID;
        // The status starts as Failed and becomes Success only after SaveConnection returns, so an
        // exception from any copy or from the save never yields a Success result.
        result.Status = BatchActionResultStatus.Failed;

        // The wait cursor stays up for the whole conversion and is restored when the using block
        // ends, even if an exception escapes.
        using (new WaitCursor())
        {
            connection.ConnectionType = ConnectionType.WebBrowser;
            // Type-specific info is reset to an empty collection once the connection type has
            // changed.
            connection.DataEntry.ConnectionTypeInfos = [];

            connection.WebBrowserUrl = connection.DataEntry.Url;
            // Each equivalent URL is added as a new item with the same compare type and URL, so
            // the Web list never holds the data entry's objects; items are appended to whatever
            // the list already contains.
            foreach (EquivalentUrlItem equivalentUrlItem in connection.DataEntry.EquivalentUrlItemsList)
            {
                connection.Web.EquivalentUrlItemsList.Add(new EquivalentUrlItem
                {
                    CompareType = equivalentUrlItem.CompareType,
                    Url = equivalentUrlItem.Url
                });
            }

            // The subtype is stored as the name of the data entry's browser application value.
            connection.ConnectionSubType = connection.DataEntry.BrowserApplication.ToString();
            connection.WebBrowserApplication = connection.DataEntry.WebBrowserApplication;
            connection.CredentialConnectionID = connection.DataEntry.CredentialConnectionID;
            connection.CredentialConnectionGroup = connection.DataEntry.CredentialConnectionGroup;
            connection.CredentialDynamicDescription = connection.DataEntry.CredentialDynamicDescription;
            connection.CredentialDynamicValue = connection.DataEntry.CredentialDynamicValue;
            connection.CredentialPrivateVaultSearchString = connection.DataEntry.PrivateVaultSearchString;
            connection.Web.UserName = connection.DataEntry.WebUserName;
            connection.Web.Domain = connection.DataEntry.WebDomain;
            connection.Web.Password = connection.DataEntry.WebPassword;
            connection.Web.PrivateSessionMode = connection.DataEntry.PrivateSessionMode;
            connection.Web.ClearCache = connection.DataEntry.WebClearCache;

            connection.Web.FormId = connection.DataEntry.WebFormIdHtmlElementName;
            connection.Web.UserNameControlId = connection.DataEntry.WebUsernameHtmlElementName;
            connection.Web.DomainControlId = connection.DataEntry.WebDomainHtmlElementName;
            connection.Web.PasswordControlId = connection.DataEntry.WebPasswordHtmlElementName;
            connection.Web.OTPControlId = connection.DataEntry.WebOTPHtmlElementName;
            connection.Web.SubmitControlId = connection.DataEntry.WebSubmitHtmlElementName;
            // When the extension is disabled on the data entry, the mode is forced to
            // DoNotUseExtension, whatever mode was stored.
            connection.Web.WebBrowserExtensionMode = connection.DataEntry.WebEnableWebBrowserExtension ? connection.DataEntry.WebBrowserExtensionMode : WebBrowserExtensionMode.DoNotUseExtension;
            connection.Web.UseRegularExpression = connection.DataEntry.WebUrlUseRegularExpression;
            connection.Web.BrowserExtensionLinkerCompareType = connection.DataEntry.BrowserExtensionLinkerCompareTypeWeb;

            connection.Web.OTPAccount = connection.DataEntry.WebOTPAccount;
            connection.Web.OTPApplication = connection.DataEntry.WebOTPApplication;
            connection.Web.OTPKey = connection.DataEntry.WebOTPKey;
            connection.Web.OTPTimeStep = connection.DataEntry.WebOTPTimeStep;
            connection.Web.OTPCodeSize = connection.DataEntry.WebOTPCodeSize;
            connection.Web.OTPHashAlgorithm = connection.DataEntry.WebOTPHashAlgorithm;
            connection.Web.OTPCredentialId = connection.DataEntry.WebOTPCredentialId;
            connection.Web.OTPPrivateVaultSearchString = connection.DataEntry.WebOTPPrivateVaultSearchString;

            // The connection is persisted only here, after every field has been set.
            this.SaveConnection(connection);

            result.Status = BatchActionResultStatus.Success;
        }

        return result;
    }
}
