/*
 * Batch action that runs a user-supplied AppleScript once per selected connection. Setup asks the
 * user for the script, refuses it for non-administrators when text patterns suggest it edits
 * passwords, groups or security, and wraps it in a parameter object. Execute then receives that
 * object for each connection. ExecuteNestedScript prefixes the script with a line that binds
 * _connection to the current entry, runs it through NSAppleScript, and writes the script output
 * and any error details into the result message and status.
 */
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Business;

public class BatchActionCustomAppleScript : BaseBatchAction
{
    public BatchActionCustomAppleScript()
    {
        this.SmallImage = ImageResources.MacroScriptAppleScriptSmall;
        this.LargeImage = ImageResources.MacroScriptAppleScriptLarge;
    }

    /// <summary>
    /// A custom script parameter class which can be used to get extra information from the user when the Setup method is called.
    /// </summary>
    public class BatchActionCustomAppleScriptParameter : BatchActionParameter
    {
        /// <summary>
        /// Script text entered by the user; Setup creates a parameter only when this text is
        /// non-empty.
        /// </summary>
        public string Script { get; set; }
    }

    public override string Name => UIResources.lblCustomAppleScript;

    // Returns if this batch action can be executed against the given connection
    public override bool CanExecute(Connection connection, BatchActionParameter batchActionParameter)
    {
        // Only edit permission is required, and any connection type is accepted.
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

        // A missing parameter, or one of another type, fails the action without running anything.
        if (batchActionParameter is not BatchActionCustomAppleScriptParameter customAppleScriptParameter)
        {
            result.Message = MsgResources.NullParameter;
            result.Status = BatchActionResultStatus.OperationFailed;
            return result;
        }

        this.ExecuteNestedScript(connection, customAppleScriptParameter, result);
        return result;
    }

    /// <summary>
    /// This method allows to define a ui to get additional information from the user prior to trigger the batch function.
    /// </summary>
    public override BatchActionParameter Setup(Connection[] connections)
    {
        var script = UIService.GetBatchActionCustomAppleScript(this.Engine);
        // Null or empty input, such as a cancelled prompt, returns null instead of a parameter.
        if (string.IsNullOrEmpty(script))
         {
             return null;
         }

        BatchActionCustomAppleScriptParameter result = new BatchActionCustomAppleScriptParameter();
        result.Script = script;

        // Check if the script contains code that can update the password of a connection or data entry and check if the user has admin privileges.
        // If not, warn the user that the script will not be executed. Not perfect but it's a start.
        if (!ConnectionManager.DataSource.Context.IsAdministrator)
        {
            // The three checks are plain text heuristics on the script, and a match in any one of
            // them is enough to reject it.
            if (this.IsPasswordEditCommand(result.Script) || this.IsGroupEditCommand(result.Script) || this.IsSecurityEditCommand(result.Script))
            {
                UIService.ShowWarningMessage(MsgResources.ScriptContainsUnsafeCode, false);
                return null;
            }
        }

        return result;
    }

    private static string AppleEventDescriptorToString(Foundation.NSAppleEventDescriptor eventDescriptor)
    {
        // A null descriptor formats as an empty string, which the caller treats as no output.
        if (eventDescriptor is null)
        {
            return string.Empty;
        }

        // A descriptor with no items is treated as a single value and wrapped in quotes.
        if (eventDescriptor.NumberOfItems < 1)
            return "\"" + eventDescriptor.StringValue + "\"";

        var s = " { ";
        // Descriptor items are indexed from 1, so the loop runs up to NumberOfItems inclusive, and
        // nested lists recurse; for example, a list of "a" and "b" becomes { "a", "b" } with
        // spaces around the braces.
        for (var i = 1; i <= eventDescriptor.NumberOfItems; i++)
        {
            s += AppleEventDescriptorToString(eventDescriptor.DescriptorAtIndex(i));
            if (i < eventDescriptor.NumberOfItems)
            {
                s += ", ";
            }
        }

        s += " } ";

        return s;
    }

    private void ExecuteNestedScript(Connection connection, BatchActionCustomAppleScriptParameter parameter, BatchActionResult batchActionResult)
    {
        var scriptToExecute = new System.Text.StringBuilder();
        // The connection ID is written as the first line so the user script can refer to the
        // current entry as _connection, and the blank line keeps it apart from the user code.
        scriptToExecute.AppendLine("set _connection to entry id \"" + connection.ID + "\"");
        scriptToExecute.AppendLine();
        scriptToExecute.AppendLine(parameter.Script);

        var script = new Foundation.NSAppleScript(scriptToExecute.ToString());
        Foundation.NSAppleEventDescriptor eventDescriptor = null;
        Foundation.NSDictionary errorInfo = null;

        var resultMessage = new System.Text.StringBuilder();

        try
        {
            // After this call, errorInfo is filled when the script reports an error, and the
            // descriptor carries the script's result value.
            eventDescriptor = script.ExecuteAndReturnError(out errorInfo);
        }
        catch (Exception e)
        {
            batchActionResult.Status = BatchActionResultStatus.OperationFailed;
            resultMessage.AppendLine(e.Message);
            batchActionResult.Message = resultMessage.ToString();
        }

        // This is a wait manner to log output because when an exception occurs, we loose the script output.
        if (eventDescriptor is not null)
        {
            // Script output is appended before any error text, so one message can hold both.
            var scriptOutput = AppleEventDescriptorToString(eventDescriptor);
            if (!string.IsNullOrEmpty(scriptOutput))
            {
                resultMessage.AppendLine(scriptOutput);
                batchActionResult.Message = resultMessage.ToString();
            }
        }

        if (errorInfo is not null && errorInfo.Count > 0)
        {
            // A non-empty error dictionary marks the run as OperationFailed and appends up to
            // three lines: the message or "unknown", then the error number and the range when each
            // is present.
            batchActionResult.Status = BatchActionResultStatus.OperationFailed;
            resultMessage.AppendLine("error " + (errorInfo.ContainsKey(Foundation.FoundationConstants.NSAppleScriptErrorMessage) ? errorInfo.ValueForKey(new Foundation.NSString(Foundation.FoundationConstants.NSAppleScriptErrorMessage)).ToString() : "unknown"));

            if (errorInfo.ContainsKey(Foundation.FoundationConstants.NSAppleScriptErrorNumber))
            {
                resultMessage.AppendLine("number " + errorInfo.ValueForKey(new Foundation.NSString(Foundation.FoundationConstants.NSAppleScriptErrorNumber)));
            }
            if (errorInfo.ContainsKey(Foundation.FoundationConstants.NSAppleScriptErrorRange))
            {
                // The "NSRange: " prefix is removed so that only the range values remain.
                resultMessage.AppendLine("range " + errorInfo.ValueForKey(new Foundation.NSString(Foundation.FoundationConstants.NSAppleScriptErrorRange)).ToString().Replace("NSRange: ", string.Empty));
            }

            batchActionResult.Message = resultMessage.ToString();
        }
        else
        {
            batchActionResult.Status = BatchActionResultStatus.Success;
        }
    }

    private bool IsGroupEditCommand(string script)
    {
        script = script.ToLower();
        // After lowercasing, this matches a dot followed by optional whitespace and the word
        // group, such as ".group" or ". group".
        var result = System.Text.RegularExpressions.Regex.Matches(script, @"\.\s*group");
        return result.Count > 0;
    }

    private bool IsPasswordEditCommand(string script)
    {
        script = script.ToLower();
        // Because passwordcontrolid also contains password, each of its occurrences is counted by
        // both patterns. A script whose only mention is one passwordcontrolid gives counts of 1
        // and 1 and passes, while adding one plain password gives 2 and 1 and is flagged.
        var passwordPatternCount = System.Text.RegularExpressions.Regex.Matches(script, "password|passphrase").Count;
        var passwordControlIdPatternCount = System.Text.RegularExpressions.Regex.Matches(script, "passwordcontrolid").Count;
        return (script.Contains("password") || script.Contains("passphrase")) && (passwordPatternCount != passwordControlIdPatternCount);
    }

    private bool IsSecurityEditCommand(string script)
    {
        script = script.ToLower();
        // Looks for the literal text of property "security in the lowercased script.
        var result = System.Text.RegularExpressions.Regex.Matches(script, @"of property ""security");
        return result.Count > 0;
    }
}
