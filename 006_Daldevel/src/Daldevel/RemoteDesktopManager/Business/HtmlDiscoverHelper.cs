/*
 * Finds the login controls of a page loaded in a WebKit frame so that a web connection can fill
 * them in and submit them. Discover scans every element of the frame's document for text, email
 * and password inputs and for controls that submit. It then lets ExtractInputs and GetUserTextBox
 * replace the user and password picks with the input placed just before the first password field.
 * It records the enclosing form and reports success or failure through a BatchActionResult. When
 * the top frame has neither field, it recurses into the child frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class HtmlDiscoverHelper
    {
        /// <summary>
        /// Returns an HtmlDiscoverResult whose Discovered flag is true once a user or password
        /// field is found in this frame or in a child frame. Status and message go to
        /// batchActionResult, which is created when the caller passes none, so every exit can write
        /// to it. checkUserNameAsEmail lets email inputs count as the user field in this frame.
        /// Child frames are always searched with it set to true.
        /// </summary>
        public static HtmlDiscoverResult Discover(WebKit.WebFrame webFrame, Connection connection, BatchActionResult batchActionResult = null, bool checkUserNameAsEmail = true)
        {
            var htmlDocument = webFrame.DomDocument;
            var result = new HtmlDiscoverResult { Discovered = false };

            batchActionResult = batchActionResult ?? new BatchActionResult();

            if (string.IsNullOrEmpty(connection.WebBrowserUrl))
            {
                batchActionResult.Status = BatchActionResultStatus.Error;
                batchActionResult.Message = Properties.MsgResources.EmptyWebBrowserURL;
                return result;
            }

            // A missing document is treated as a page that failed to load. So is a document whose
            // Domain cannot be read, because GetDomain turns that exception into an empty string.
            if (htmlDocument == null || string.IsNullOrEmpty(GetDomain(htmlDocument)))
            {
                batchActionResult.Status = BatchActionResultStatus.Error;
                batchActionResult.Message = Properties.MsgResources.CouldNotLoadTheHTMLDocument;
                return result;
            }

            // The configured submit control id, used only when the page offers no submit
            // candidates of its own.
            var submitControl = connection.Web.SubmitControlId;

            List<string> submitControls = new List<string>();
            WebKit.DomHtmlElement userInput = null;
            WebKit.DomHtmlElement userPassword = null;

            // A single pass over every element. The first text input becomes the user field, but
            // any email input replaces it when checkUserNameAsEmail is set, so the last email
            // input wins. The last password input wins. Every submit input, submit button and
            // ASP.NET postback link whose id or name is not empty is collected in document order.
            // An element that throws while being read is skipped.
            foreach (WebKit.DomHtmlElement element in htmlDocument.All<WebKit.DomHtmlElement>())
            {
                try
                {
                    if (string.Compare(element.LocalName, "input", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (string.Compare(element.Type(), "hidden", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            continue;
                        }

                        var type = element.Type();

                        if (type == "text" && userInput == null)
                        {
                            userInput = element;
                        }
                        else if (type == "email" && checkUserNameAsEmail == true)
                        {
                            userInput = element;
                        }
                        else if (type == "password")
                        {
                            userPassword = element;
                        }
                        else if (type == "submit")
                        {
                            var controlId = GetHtmlControlId(element);
                            if (!string.IsNullOrEmpty(controlId))
                            {
                                submitControls.Add(controlId);
                            }
                        }
                    }
                    else if (string.Compare(element.LocalName, "button", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (element.Type() == "submit")
                        {
                            var controlId = GetHtmlControlId(element);
                            if (!string.IsNullOrEmpty(controlId))
                            {
                                submitControls.Add(controlId);
                            }
                        }
                    }
                    else if (string.Compare(element.LocalName, "a", StringComparison.OrdinalIgnoreCase) == 0 &&
                             element.GetAttribute("href").ToUpper()
                                 .Contains("javascript:WebForm_DoPostBackWithOptions".ToUpper()))
                    {
                        var controlId = GetHtmlControlId(element);
                        if (!string.IsNullOrEmpty(controlId))
                        {
                            submitControls.Add(controlId);
                        }
                    }
                }
                catch
                {
                }
            }

            result.SubmitControlIds = submitControls.ToArray();

            // With no candidates the configured id is kept. Otherwise the first candidate in
            // document order is used; for example, candidates [btnLogin, btnCancel] give btnLogin.
            if (submitControls.Count == 0)
            {
                result.SubmitControlId = submitControl;
            }

            if (submitControls.Count > 0)
            {
                result.SubmitControlId = submitControls[0];
            }


            // A second pass over the body only. If ExtractInputs finds an input placed right
            // before a password input, that pair overrides the first-pass picks. For example,
            // inputs [search, user, pass] select user rather than search, the first text input.
            var inputs = ExtractInputs(webFrame.DomDocument, checkUserNameAsEmail);

            var uInput = GetUserTextBox(inputs);
            var uPassword = GetPasswordTextBox(inputs);

            if (uInput != null)
            {
                userInput = uInput;
            }

            if (uPassword != null)
            {
                userPassword = uPassword;
            }

            if (userInput != null)
            {
                result.UserNameControlId = GetHtmlControlId(userInput);
            }

            if (userPassword != null)
            {
                result.PasswordControlId = GetHtmlControlId(userPassword);
            }

            // Walks up through parent elements from the user field, or from the password field
            // when there is no user field, until a form is found. The loop ends without a FormId
            // when a parent is null or is not a DomHtmlElement.
            var temp = userInput ?? userPassword;

            while (temp != null)
            {

                if (string.Compare(temp.LocalName, "form", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result.FormId = GetHtmlControlId(temp);
                    break;
                }

                temp = temp.ParentElement as WebKit.DomHtmlElement;
            }

            // Either field alone counts as success. The message is cleared so that no earlier
            // error message stays on the shared batchActionResult.
            if (userInput != null || userPassword != null)
            {
                batchActionResult.Status = BatchActionResultStatus.Success;
                batchActionResult.Message = string.Empty;
                result.Discovered = true;

                return result;
            }

            // Child frames are tried in order, and the first one that discovers a field is
            // returned. A frame that throws is skipped. When none succeeds, result holds the last
            // child frame's result before the error below is written.
            if (webFrame != null && webFrame.ChildFrames != null)
            {
                foreach (WebKit.WebFrame frame in webFrame.ChildFrames)
                {
                    try
                    {
                        result = Discover(frame, connection, batchActionResult, true);

                        if (result.Discovered)
                        {
                            return result;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            batchActionResult.Status = BatchActionResultStatus.Error;
            batchActionResult.Message = Properties.MsgResources.CouldNotFindTheControls;

            return result;
        }


        /// <summary>
        /// Lists the text and password inputs under the body in document order, plus email inputs
        /// when emailAsUserName is true; other input types are left out. A missing document or body
        /// gives an empty array. GetPasswordTextBoxIndex and GetUserTextBox rely on this order.
        /// </summary>
        public static WebKit.DomHtmlElement[] ExtractInputs(WebKit.DomDocument document, bool emailAsUserName = false)
        {
            if (document == null || document.Body == null)
            {
                return new WebKit.DomHtmlElement[0];
            }

            var arr = new List<WebKit.DomHtmlElement>();
            var list = document.Body.All<WebKit.DomHtmlElement>().ToArray();

            foreach (WebKit.DomHtmlElement element in list)
            {
                if (string.Compare(element.LocalName, "input", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    var type = element.Type();
                    if (type == "text")
                    {
                        arr.Add(element);
                    }
                    else if (type == "password")
                    {
                        arr.Add(element);
                    }
                    else if (type == "email" && emailAsUserName == true)
                    {
                        arr.Add(element);
                    }
                }
            }

            return arr.ToArray();
        }

        public static WebKit.DomHtmlElement GetPasswordTextBox(WebKit.DomHtmlElement[] inputs)
        {
            int index = GetPasswordTextBoxIndex(inputs);

            if (index < 0)
            {
                return null;
            }

            return inputs[index];
        }

        /// <summary>
        /// Index of the first password input, or -1 when there is none or the array is empty.
        /// </summary>
        public static int GetPasswordTextBoxIndex(WebKit.DomHtmlElement[] inputs)
        {
            for (int i = 0; i < inputs.Length; i++)
            {
                if (inputs[i].Type() == "password")
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the input immediately before the first password input. The test index &lt; 1
        /// covers both no password (-1) and a password at position 0, which has no predecessor, so
        /// both cases return null.
        /// </summary>
        public static WebKit.DomHtmlElement GetUserTextBox(WebKit.DomHtmlElement[] inputs)
        {
            int index = GetPasswordTextBoxIndex(inputs);

            if (index < 1)
            {
                return null;
            }

            return inputs[index - 1];
        }

        /// <summary>
        /// Reading Domain can throw. Any exception becomes an empty string, which Discover treats
        /// as a load failure.
        /// </summary>
        private static string GetDomain(WebKit.DomDocument htmlDocument)
        {
            if (htmlDocument == null)
            {
                return string.Empty;
            }

            try
            {
                return htmlDocument.Domain;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Prefers the id attribute and falls back to name when id is null or empty. A null element
        /// gives an empty string.
        /// </summary>
        private static string GetHtmlControlId(WebKit.DomHtmlElement htmlElement)
        {
            if (htmlElement == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(htmlElement.GetAttribute("id")))
            {
                return htmlElement.GetAttribute("name");
            }

            return htmlElement.GetAttribute("id");
        }
    }
}
