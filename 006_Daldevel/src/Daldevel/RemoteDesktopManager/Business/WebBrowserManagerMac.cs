/*
 * Fills a login page in a WKWebView by running generated JavaScript. FillAutoLoginAsync resolves
 * each configured value, passes it to SetElementValueJavascriptWebViewAsync for the username,
 * password, domain, OTP and custom fields, runs the entry's custom script, then may click the
 * submit control through SubmitFormJavascriptWebViewAsync. The setter escapes the value into a
 * JavaScript string literal and handles the [PASSWORD] and [USERNAME] placeholders with page-wide
 * scans. Otherwise it looks the control up by ID, name or class, or inside a named form,
 * optionally through a chain of named frames. Fill scripts end in a boolean read back by
 * EvaluateBooleanJavascriptAsync, and script errors are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Foundation;
using WebKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using RemoteDesktopManager;
using Daldevel.RemoteDesktopManager;
namespace Daldevel.RemoteDesktopManager.Business
{
    public static partial class WebBrowserManager
    {
        /// <summary>
        /// Returns (filled, submitted), where filled means the username or the password was set;
        /// the domain, OTP and custom fields don't count. Any exception is logged and gives (false,
        /// false).
        /// </summary>
        public static async Task<(bool, bool)> FillAutoLoginAsync(WKWebView webView, IWebConnection webConnection, Connection? connection, bool alreadySubmitted, List<string>? frameNames = null)
        {
            bool submitted = false;
            try
            {
                if (webView == null || webConnection == null)
                {
                    return (false, submitted);
                }
                bool isSetUserName = false;
                bool isSetPassword = false;

                string username;

                if (!string.IsNullOrEmpty(webConnection.UserNameControlId))
                {
                    // Values are expanded against the current engine here and expanded again
                    // inside the setter.
                    username = VariableManager.ExpandVariables(EngineCurrencyManager.CurrentEngine, webConnection.WebBrowserUserName!);
                    // Tries the same control with input types text, email and textfield in turn,
                    // stopping at the first success.
                    isSetUserName = await SetElementValueJavascriptWebViewAsync(webConnection.UserNameControlId, username, webConnection.FormId, "text", webView, frameNames, checkPasswordInput: false);

                    if (!isSetUserName)
                    {
                        isSetUserName = await SetElementValueJavascriptWebViewAsync(webConnection.UserNameControlId, username, webConnection.FormId, "email", webView, frameNames, checkPasswordInput: false);
                    }
                    if (!isSetUserName)
                    {
                        isSetUserName = await SetElementValueJavascriptWebViewAsync(webConnection.UserNameControlId, username, webConnection.FormId, "textfield", webView, frameNames, checkPasswordInput: false);
                    }
                }

                if (!string.IsNullOrEmpty(webConnection.PasswordControlId))
                {
                    // OnlySendPasswordInPasswordField becomes checkPasswordInput, so the value is
                    // written only when the element found has type password.
                    isSetPassword = await SetElementValueJavascriptWebViewAsync(
                        webConnection.PasswordControlId,
                        VariableManager.ExpandVariables(EngineCurrencyManager.CurrentEngine, webConnection.WebBrowserPassword!),
                        webConnection.FormId,
                        "password",
                        webView,
                        frameNames, 
                        webConnection.OnlySendPasswordInPasswordField);

                    // For IDracConnection entries, a failed password fill is retried against a
                    // control with the ID, name or class "credential".
                    if (!isSetPassword && webConnection is IDracConnection)
                    {
                        isSetPassword = await SetElementValueJavascriptWebViewAsync(
                        "credential",
                        webConnection.WebBrowserPassword!,
                        webConnection.FormId,
                        "password",
                        webView,
                        frameNames, 
                        webConnection.OnlySendPasswordInPasswordField);
                    }
                }

                // The domain goes to a text field, or to a password field when that fails; neither
                // result counts toward filled. The username variable is reused to hold the domain.
                if (!string.IsNullOrEmpty(webConnection.DomainControlId))
                {
                    username = VariableManager.ExpandVariables(EngineCurrencyManager.CurrentEngine, webConnection.WebBrowserDomain!);
                    if (!await SetElementValueJavascriptWebViewAsync(webConnection.DomainControlId, username, webConnection.FormId, "text", webView, frameNames, checkPasswordInput: false))
                    {
                        await SetElementValueJavascriptWebViewAsync(webConnection.DomainControlId, username, webConnection.FormId, "password", webView, frameNames, checkPasswordInput: false);
                    }
                }

                if (!string.IsNullOrEmpty(webConnection.OTPControlId))
                {
                    // An OTP is written only when generation reports Success; otherwise the OTP
                    // field is left as it is.
                    var otpResult = OtpHelper.Generate(EngineCurrencyManager.CurrentEngine, connection, useMetadata: true);
                    if (otpResult != null && otpResult.Status == OTPResultStatus.Success)
                    {
                        await SetElementValueJavascriptWebViewAsync(webConnection.OTPControlId, otpResult.Code, webConnection.FormId, "text", webView, frameNames, checkPasswordInput: false);
                    }
                }

                if (webConnection.CustomAutoFillHtmlItems != null)
                {
                    foreach (WebCustomAutoFillHtmlItem autoFillItem in webConnection.CustomAutoFillHtmlItems)
                    {
                        if (!string.IsNullOrEmpty(autoFillItem.HtmlControlID))
                        {
                            // checkPasswordInput is on only for items whose input type is
                            // "password", ignoring case, and only when the entry restricts
                            // passwords to password fields.
                            await SetElementValueJavascriptWebViewAsync(autoFillItem.HtmlControlID, autoFillItem.GetResolvedValue(), autoFillItem.FormID, autoFillItem.InputType, webView, frameNames, checkPasswordInput: autoFillItem.InputType.ToLower() == "password" && webConnection.OnlySendPasswordInPasswordField);
                        }
                    }
                }

                // The custom script runs after the field fills and before submit. If it fails, the
                // failure is logged and the submit step still runs.
                if (!string.IsNullOrEmpty(webConnection.CustomJavaScript))
                {
                    string javascriptCode = VariableManager.ReplaceVariables(EngineCurrencyManager.CurrentEngine, webConnection.CustomJavaScript, connection, useScriptVariable: true, escapeForJavaScript: false, useJavascriptListString: true)!;

                    try
                    {
                        await webView.EvaluateJavaScriptAsync(javascriptCode);
                    }
                    catch (Exception ex)
                    {
                        LogManager.LogDebugErrorWithoutErrorHandling(ex);
                    }
                }

                bool isSet = isSetUserName || isSetPassword;

                // Submitting needs a submit control, a set username unless SubmitWithoutUserName
                // is on, a set password unless no password control is configured, AutoSubmit, and
                // no earlier submit. "[ENTER]" returns without clicking, so submitted stays false.
                if (!string.IsNullOrEmpty(webConnection.SubmitControlId))
                {
                    if (isSetUserName || webConnection.SubmitWithoutUserName)
                    {
                        if (isSetPassword || string.IsNullOrEmpty(webConnection.PasswordControlId))
                        {
                            if (!alreadySubmitted && webConnection.AutoSubmit)
                            {
                                if (webConnection.SubmitControlId.ToUpper() == "[ENTER]")
                                {
                                    return (isSet, submitted);
                                }
                                else
                                {
                                    submitted = await SubmitFormJavascriptWebViewAsync(webConnection, webView, frameNames);
                                }
                            }
                        }
                    }
                }
                return (isSet, submitted);
            }
            catch (Exception ex)
            {
                LogManager.LogDebugErrorWithoutErrorHandling(ex);
                submitted = false;
                return (false, submitted);
            }
        }
        /// <summary>
        /// Writes the value into the first input whose type is password. The value is spliced into
        /// the script as is, so it must already be the quoted, escaped literal built by
        /// SetElementValueJavascriptWebViewAsync.
        /// </summary>
        private static async Task<bool> ProcessPasswordWebViewAsync(WKWebView webView, string value)
        {
            string javascriptCode = "var elements = window.document.getElementsByTagName(\"input\")\r\nvar filled = false;\r\n\r\nfor (var i = 0; i < elements.length; i++)\r\n{\r\n    var element = elements[i];\r\n    var elementType = element.type;\r\n\r\n    if (elementType.toLowerCase() === \"password\")\r\n    {\r\n        element.value = " + value + ";\r\n        filled = true;\r\n        break;\r\n    }\r\n}\r\nfilled;\r\n";

            return await EvaluateBooleanJavascriptAsync(webView, javascriptCode);
        }
        /// <summary>
        /// Writes the value into the input just before the first password input. The scan starts at
        /// index 1 because a password field at index 0 has no earlier input. Example: inputs
        /// [email, password] fill email. The earlier input is taken by position, whatever its type.
        /// </summary>
        private static async Task<bool> ProcessUserNameWebViewAsync(WKWebView webView, string value)
        {
            string javascriptCode = "var elements = window.document.getElementsByTagName(\"input\")\r\nvar filled = false;\r\n\r\nfor (var i = 1; i < elements.length; i++)\r\n{\r\n    var element = elements[i];\r\n    var elementType = element.type;\r\n\r\n    if (elementType.toLowerCase() === \"password\")\r\n    {\r\n        var usernamePosition = i - 1;\r\n        elements[usernamePosition].value = " + value + ";\r\n        filled = true;\r\n        break;\r\n    }\r\n}\r\nfilled;\r\n";

            return await EvaluateBooleanJavascriptAsync(webView, javascriptCode);
        }
        /// <summary>
        /// The script's result, when it gives a boolean: false when it gives none or fails (the failure logged).
        /// </summary>
        private static async Task<bool> EvaluateBooleanJavascriptAsync(WKWebView webView, string javascriptCode)
        {
            try
            {
                var result = await webView.EvaluateJavaScriptAsync(javascriptCode);
                // Only an NSNumber result is read; a string or any other object also counts as
                // false.
                return result is NSNumber nsResult && nsResult.BoolValue;
            }
            catch (Exception ex)
            {
                LogManager.LogDebugErrorWithoutErrorHandling(ex);
                return false;
            }
        }
        /// <summary>
        /// Returns true when the script found and filled an element; an empty value returns false
        /// without touching the page. inputType is not used in the generated script.
        /// </summary>
        private static async Task<bool> SetElementValueJavascriptWebViewAsync(string controlId, string value, string formId, string inputType, WKWebView webView, List<string>? frameNames = null, bool checkPasswordInput = false)
        {
            try
            {
                if (webView == null || string.IsNullOrEmpty(value))
                {
                    return false;
                }

                value = VariableManager.ExpandVariables(EngineCurrencyManager.CurrentEngine, value);

                // Backslashes are doubled before quotes are escaped, so the backslash added for a
                // quote is not doubled again. Example: a"b becomes "a\"b".
                value = value.Replace("\\", "\\\\");
                value = value.Replace("\"", "\\\"");
                value = '"' + value + '"';

                // A placeholder scan that finds nothing falls through to the ordinary lookup,
                // which then uses the placeholder text as the control ID.
                if (controlId.ToUpper() == "[PASSWORD]")
                {
                    if (await ProcessPasswordWebViewAsync(webView, value))
                    {
                        return true;
                    }
                }
                if (controlId.ToUpper() == "[USERNAME]")
                {
                    if (await ProcessUserNameWebViewAsync(webView, value))
                    {
                        return true;
                    }
                }

                string javascriptCode;
                // Sets the value, dispatches bubbling input events so page scripts see the change,
                // and tints the field light blue to mark it as filled.
                string filler = "fieldToFill.value = " + value + "; fieldToFill.dispatchEvent(new Event('input', {'bubbles': true})); fieldToFill.dispatchEvent(new Event('input', {'change': true})); fieldToFill.style.background += \"#ADD8E6\"";
                var frameWord = string.Empty;
                // Builds a frame path prefix. Example: frames A then B give
                // frames["A"].frames["B"]. so the lookups below run in the innermost frame.
                if (frameNames != null)
                {
                    foreach (var frame in frameNames)
                    {
                        frameWord += $"frames[\"{frame}\"].";
                    }
                }

                if (string.IsNullOrEmpty(formId))
                {
                    // Without a form ID the control is looked up by ID, then by name, then by
                    // class, taking the first match each time.
                    var basicScript = "var fieldToFill = " + frameWord + "document.getElementById(\"" + controlId + "\"); if (!fieldToFill) {fieldToFill = " + frameWord + "document.getElementsByName(\"" + controlId + "\")[0]; } if (!fieldToFill) {fieldToFill = " + frameWord + "document.getElementsByClassName(\"" + controlId + "\")[0]; }";
                    // Each branch ends with a literal true or false, so the script's last
                    // expression is the boolean that EvaluateBooleanJavascriptAsync reads.
                    javascriptCode = checkPasswordInput ? basicScript + "if (fieldToFill && fieldToFill.type.toLowerCase() === \"password\") { " + filler + "; true; } else { false; }" : basicScript + "if (fieldToFill) { " + filler + "; true; } else { false; }";
                }
                else
                {
                    // With a form ID, the control is looked up only as a named member of that
                    // form.
                    javascriptCode = checkPasswordInput ? "var fieldToFill = " + frameWord + "document.forms[\"" + formId + "\"][\"" + controlId + "\"]; if (fieldToFill && fieldToFill.type.toLowerCase() === \"password\") { " + filler + "; true; } else { false; }" : "var fieldToFill = " + frameWord + "document.forms[\"" + formId + "\"][\"" + controlId + "\"]; if (fieldToFill) { " + filler + "; true; } else { false; }";
                }

                return await EvaluateBooleanJavascriptAsync(webView, javascriptCode);
            }
            catch (Exception ex)
            {
                LogManager.LogDebugErrorWithoutErrorHandling(ex);
                return false;
            }
        }
        /// <summary>
        /// Tries a series of click scripts and returns false only for a null entry or view. The
        /// first script uses the frame path and finds the control by ID, or by form and name when a
        /// form ID is set. If that throws, it retries by ID in the top document, then by name or
        /// form. Next it clicks a submit input whose value equals the control text, then any link
        /// or button whose inner HTML equals it.
        /// </summary>
        private static async Task<bool> SubmitFormJavascriptWebViewAsync(IWebConnection? webConnection, WKWebView? webView, List<string>? frameNames = null)
        {
            if (webConnection == null || webView == null)
            {
                return false;
            }

            var frameWord = string.Empty;
            if (frameNames != null)
            {
                foreach (var frame in frameNames)
                {
                    frameWord += $"frames[\"{frame}\"].";
                }
            }

            var javascriptCode = frameWord + "document.getElementById(\"" + webConnection.SubmitControlId + "\").click();";
            if (!string.IsNullOrEmpty(webConnection.FormId))
            {
                javascriptCode = frameWord + "document.forms[\"" + webConnection.FormId + "\"][\"" + webConnection.SubmitControlId + "\"].click()";
            }

            try
            {
                // A JavaScript error, such as calling click on a missing element, surfaces as an
                // exception and moves on to the fallbacks.
                await webView.EvaluateJavaScriptAsync(javascriptCode);
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    // This retry ignores both frames and the form and searches the top document by
                    // ID.
                    javascriptCode = "document.getElementById(\"" + webConnection.SubmitControlId + "\").click();";
                    await webView.EvaluateJavaScriptAsync(javascriptCode);
                    return true;
                }
                catch (Exception ex2)
                {
                    LogManager.LogDebugErrorWithoutErrorHandling(ex2);
                }

                LogManager.LogDebugErrorWithoutErrorHandling(ex);
            }

            // Reached only when both ID attempts threw. This attempt's result is only logged, so
            // the next steps run either way.
            javascriptCode = "document.getElementsByName(\"" + webConnection.SubmitControlId + "\")[0].click();";
            if (!string.IsNullOrEmpty(webConnection.FormId))
            {
                javascriptCode = "document.forms[\"" + webConnection.FormId + "\"][\"" + webConnection.SubmitControlId + "\"].click()";
            }

            try
            {
                await webView.EvaluateJavaScriptAsync(javascriptCode);
            }
            catch (Exception ex)
            {
                LogManager.LogDebugErrorWithoutErrorHandling(ex);
            }

            var framePath = string.Empty;
            try
            {
                // Optional chaining lets this script succeed even when no submit input matches, so
                // the loop below runs only if this evaluation throws.
                await webView.EvaluateJavaScriptAsync("var inputs = " + framePath + "document.getElementsByTagName('input'); var inputTest = null; for (var index = 0; index < inputs.length; index++) {if (inputs[index].type.toLowerCase() === 'submit' && inputs[index].value === \"" + webConnection.SubmitControlId + "\"){inputTest = inputs[index];}} inputTest?.click();");
                return true;
            }
            catch (Exception ex)
            {
                LogManager.LogDebugErrorWithoutErrorHandling(ex);
            }

            // Matches links and buttons by exact inner HTML, so a control ID holding the visible
            // label can still submit.
            foreach (var type in new[] { "a", "button" })
            {
                try
                {
                    await webView.EvaluateJavaScriptAsync("var inputs = " + framePath + "document.getElementsByTagName(\"" + type + "\"); var inputTest = null; for (var index = 0; index < inputs.length; index++) {if (inputs[index].innerHTML === \"" + webConnection.SubmitControlId + "\"){inputTest = inputs[index];}} inputTest?.click();");
                }
                catch (Exception ex)
                {
                    LogManager.LogDebugErrorWithoutErrorHandling(ex);
                }
            }

            return true;
        }
    }
}
