/*
 * Works directly on the legacy WebView's DOM. FillAutoLogin sets the username, password, domain,
 * OTP and custom fields through SetElementValue and submits through ClickElement. Both search the
 * main frame's elements by id, then name, then class, and accept a match only when ValidateElement
 * places it in the requested form. GetAttributeValue underlies every lookup and reads any missing
 * attribute of an input element as "text". The rest are synchronous web request helpers that apply
 * ProxyManager's proxy before sending: a HEAD size check, a conditional download, text and stream
 * downloads, and a PUT upload.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using WebKit;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Utils;
using RemoteDesktopManager;
using Daldevel.RemoteDesktopManager;
namespace Daldevel.RemoteDesktopManager.Business
{
    public static partial class WebBrowserManager
    {
        private const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
        private const int SET_FEATURE_ON_PROCESS = 0x00000002;

        /// <summary>
        /// Filled once by the static constructor. The field reference can't be reassigned, but the
        /// list contents can still change.
        /// </summary>
        private static readonly List<string> forceExternalOpeningFileExtensions;
        /// <summary>
        /// Runs once, before any static member of the class is first used; this covers the members
        /// in every part of the partial class, since they form one type.
        /// </summary>
        static WebBrowserManager()
        {
            forceExternalOpeningFileExtensions = new List<string>();
            forceExternalOpeningFileExtensions.Add(".exe");
            forceExternalOpeningFileExtensions.Add(".doc");
            forceExternalOpeningFileExtensions.Add(".docx");
            forceExternalOpeningFileExtensions.Add(".zip");
            forceExternalOpeningFileExtensions.Add(".xls");
            forceExternalOpeningFileExtensions.Add(".xlsx");
            forceExternalOpeningFileExtensions.Add(".vsd");
            forceExternalOpeningFileExtensions.Add(".rar");
            forceExternalOpeningFileExtensions.Add(".msi");
        }
        /// <summary>
        /// Clicks the element named by controlId. "[SUBMIT]" first tries the first submit input or
        /// submit button in the form. Failing that, or for any other ID, it clicks the first
        /// element whose id, then name, then class equals controlId, ignoring case, within the form
        /// when formId is set.
        /// </summary>
        public static bool ClickElement(WebView webView, string controlId, string formId)
        {
            var webFrame = webView.MainFrame;

            if (webFrame == null)
            {
                return false;
            }

            if (controlId.ToUpper() == "[SUBMIT]")
            {
                if (ProcessSubmit(webFrame, formId))
                {
                    return true;
                }
            }
            if (ClickElement("id", webView, controlId, formId))
            {
                return true;
            }
            if (ClickElement("name", webView, controlId, formId))
            {
                return true;
            }
            if (ClickElement("class", webView, controlId, formId))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Returns whether the username or the password was set, and reports a successful click
        /// through submited. Unlike the WKWebView path it runs no custom JavaScript, and values are
        /// expanded only for environment variables, inside SetElementValue.
        /// </summary>
        public static bool FillAutoLogin(WebView webBrowser, IWebConnection webConnection, Connection? connection, bool alreadySubmited, out bool submited, List<string>? frameNames = null)
        {
            var webFrame = webBrowser.MainFrame;
            submited = false;
            if (webFrame == null || webConnection == null)
            {
                return false;
            }

            bool isSetUserName = false;
            bool isSetPassword = false;

            if (!string.IsNullOrEmpty(webConnection.UserNameControlId))
            {
                // Here inputType matters because the lookup compares the element's type attribute,
                // so text, email and textfield are tried in turn. A missing type reads as "text",
                // so an untyped input matches on the first try.
                isSetUserName = SetElementValue(webFrame, webConnection.UserNameControlId, webConnection.WebBrowserUserName!, webConnection.FormId, "text");
                if (!isSetUserName)
                {
                    isSetUserName = SetElementValue(webFrame, webConnection.UserNameControlId, webConnection.WebBrowserUserName!, webConnection.FormId, "email");
                }

                if (!isSetUserName)
                {
                    isSetUserName = SetElementValue(webFrame, webConnection.UserNameControlId, webConnection.WebBrowserUserName!, webConnection.FormId, "textfield");
                }
            }
            if (!string.IsNullOrEmpty(webConnection.PasswordControlId))
            {
                isSetPassword = SetElementValue(webFrame, webConnection.PasswordControlId, webConnection.WebBrowserPassword!, webConnection.FormId, "password");
                if (!isSetPassword && webConnection is IDracConnection)
                {
                    isSetPassword = SetElementValue(webFrame, "credential", webConnection.WebBrowserPassword!, webConnection.FormId, "password");
                }
            }
            if (!string.IsNullOrEmpty(webConnection.DomainControlId))
            {
                if (!SetElementValue(webFrame, webConnection.DomainControlId, webConnection.WebBrowserDomain!, webConnection.FormId, "text"))
                {
                    SetElementValue(webFrame, webConnection.DomainControlId, webConnection.WebBrowserDomain!, webConnection.FormId, "password");
                }
            }

            if (!string.IsNullOrEmpty(webConnection.OTPControlId))
            {
                // A missing or failed OTP leaves the OTP field untouched.
                OtpResult otpResult = OtpHelper.Generate(EngineCurrencyManager.CurrentEngine, connection, useMetadata: true)!;
                if (otpResult != null && otpResult.Status == OTPResultStatus.Success)
                {
                    SetElementValue(webFrame, webConnection.OTPControlId, otpResult.Code, webConnection.FormId, "text");
                }
            }
            if (webConnection.CustomAutoFillHtmlItems != null)
            {
                foreach (WebCustomAutoFillHtmlItem autoFillItem in webConnection.CustomAutoFillHtmlItems)
                {
                    if (!string.IsNullOrEmpty(autoFillItem.HtmlControlID))
                    {
                        // Custom item results are not counted in the returned flag.
                        SetElementValue(webFrame, autoFillItem.HtmlControlID, autoFillItem.GetResolvedValue(), autoFillItem.FormID, autoFillItem.InputType);
                    }
                }
            }
            bool isSet = isSetUserName || isSetPassword;

            // Uses the same submit conditions as the WKWebView path. "[ENTER]" returns before
            // clicking, and submited becomes true only when ClickElement found an element to
            // click.
            if (!string.IsNullOrEmpty(webConnection.SubmitControlId))
            {
                if (isSetUserName || webConnection.SubmitWithoutUserName)
                {
                    if (isSetPassword || string.IsNullOrEmpty(webConnection.PasswordControlId))
                    {
                        if (!alreadySubmited && webConnection.AutoSubmit)
                        {
                            if (webConnection.SubmitControlId.ToUpper() == "[ENTER]")
                            {
                                return isSet;
                            }
                            else if (ClickElement(webBrowser, webConnection.SubmitControlId, webConnection.FormId))
                            {
                                submited = true;
                            }
                        }
                    }
                }
            }

            return isSet;
        }
        /// <summary>
        /// True when an input's id, or failing that its name, equals controlId, ignoring case. A
        /// missing id reads as "text", so controlId "text" matches any input without an id.
        /// </summary>
        public static bool HtmlInputExists(string controlId, WebFrame mainFrame)
        {
            if (mainFrame == null)
            {
                return false;
            }
            var elements = mainFrame.GetAllElements<DomHtmlInputElement>().Where((DomHtmlInputElement i) => string.Compare(GetAttributeValue(i, "id"), controlId, StringComparison.OrdinalIgnoreCase) == 0).ToList();
            if (elements.Count > 0)
            {
                return true;
            }
            elements = mainFrame.GetAllElements<DomHtmlInputElement>().Where((DomHtmlInputElement i) => string.Compare(i.Name, controlId, StringComparison.OrdinalIgnoreCase) == 0).ToList();
            if (elements.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns true once an element is filled; an empty value returns false. "[PASSWORD]" and
        /// "[USERNAME]" try their page scans first. On no match, or for any other ID, the lookup
        /// runs by id, name and class in that order. Exceptions are logged at debug level and read
        /// as false.
        /// </summary>
        public static bool SetElementValue(WebFrame? mainFrame, string controlId, string value, string formId, string inputType)
        {
            try
            {
                if (mainFrame == null || string.IsNullOrEmpty(value))
                {
                    return false;
                }

                value = Environment.ExpandEnvironmentVariables(value);

                if (controlId.ToUpper() == "[PASSWORD]")
                {
                    if (ProcessPassword(mainFrame, value, formId))
                    {
                        return true;
                    }
                }

                if (controlId.ToUpper() == "[USERNAME]")
                {
                    if (ProcessUserName(mainFrame, value, formId))
                    {
                        return true;
                    }
                }

                if (SetElementValue("id", mainFrame, controlId, value, formId, inputType))
                {
                    return true;
                }

                if (SetElementValue("name", mainFrame, controlId, value, formId, inputType))
                {
                    return true;
                }

                if (SetElementValue("class", mainFrame, controlId, value, formId, inputType))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex);
                return false;
            }
        }
        /// <summary>
        /// Clicks the first element of any tag whose given attribute equals controlId, ignoring
        /// case, and that passes ValidateElement. Later matches are ignored.
        /// </summary>
        private static bool ClickElement(string attribute, WebView webView, string controlId, string formId)
        {
            var webFrame = webView.MainFrame;

            if (webFrame == null)
            {
                return false;
            }

            foreach (var element in webFrame.GetAllElements<DomHtmlElement>().Where(i => string.Compare(GetAttributeValue(i, attribute), controlId, StringComparison.OrdinalIgnoreCase) == 0).ToList())
            {
                if (ValidateElement(element, formId))
                {
                    element.Click(webView);
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Walks from the element itself up through its parent nodes to the nearest form. Returns
        /// null when there is none or when a parent is not a DomElement.
        /// </summary>
        private static DomHtmlFormElement GetElementForm(DomElement? element)
        {
            DomHtmlFormElement form = null;
            while (element != null)
            {
                form = element as DomHtmlFormElement;

                if (form != null)
                {
                    return form;
                }

                element = element.ParentNode as DomElement;
            }
            return null;
        }
        /// <summary>
        /// Fills the first password input inside the form, or anywhere on the page when formId is
        /// empty. The type comparison here is case-sensitive.
        /// </summary>
        private static bool ProcessPassword(WebFrame mainFrame, string value, string formId)
        {
            if (mainFrame == null)
            {
                return false;
            }
            foreach (DomHtmlInputElement element in mainFrame.GetAllElements<DomElement>().Where(i => i.LocalName == "input"))
            {
                if (GetAttributeValue(element, "type") == "password" && ValidateElement(element, formId))
                {
                    element.Value = value;
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Prefers a submit input, which is clicked. A submit button is not clicked; its enclosing
        /// form is submitted instead, and a submit button outside any form is skipped.
        /// </summary>
        private static bool ProcessSubmit(WebFrame mainFrame, string formId)
        {
            if (mainFrame == null)
            {
                return false;
            }
            foreach (DomHtmlInputElement element in mainFrame.GetAllElements<DomElement>().Where(i => i.LocalName == "input"))
            {
                if (GetAttributeValue(element, "type") == "submit" && ValidateElement(element, formId))
                {
                    element.Click();
                    return true;
                }
            }

            foreach (DomHtmlElement element in mainFrame.GetAllElements<DomElement>().Where(i => i.LocalName == "button"))
            {
                if (GetAttributeValue(element, "type") == "submit" && ValidateElement(element, formId))
                {
                    DomHtmlFormElement form = GetElementForm(element);
                    if (form != null)
                    {
                        form.Submit();
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Fills the input just before the first password input that passes the form check.
        /// Example: inputs [user, pass] in form F fill user. The earlier input is taken by
        /// position, whatever its type or form.
        /// </summary>
        private static bool ProcessUserName(WebFrame mainFrame, string value, string formId)
        {
            if (mainFrame == null)
            {
                return false;
            }
            List<DomElement> elements = mainFrame.GetAllElements<DomElement>().Where(i => i.LocalName == "input").ToList();

            for (int i = 1; i < elements.Count; i++)
            {
                DomHtmlInputElement html = (DomHtmlInputElement)elements[i];

                if (GetAttributeValue(html, "type") == "password" && ValidateElement(html, formId))
                {
                    ((DomHtmlInputElement)elements[i - 1]).Value = value;
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Matches input elements whose given attribute equals controlId and whose type equals
        /// inputType, ignoring case. The first match in the form gets the value and a light blue
        /// background added to its style.
        /// </summary>
        private static bool SetElementValue(string attribute, WebFrame mainFrame, string controlId, string value, string formId, string inputType)
        {
            foreach (var element in mainFrame.GetAllElements<DomElement>().Where(i =>
            (string.Compare(GetAttributeValue(i, attribute), controlId, StringComparison.OrdinalIgnoreCase) == 0) &&
           (string.Compare(i.LocalName, "input", StringComparison.OrdinalIgnoreCase) == 0) &&
           (string.Compare(GetAttributeValue(i, "type"), inputType, StringComparison.OrdinalIgnoreCase) == 0)
            ))
            {
                if (ValidateElement(element, formId))
                {
                    var html = element as DomHtmlInputElement;

                    if (html != null)
                    {
                        html.Value = value;
                        html.SetAttribute("style", (GetAttributeValue(element, "style") ?? string.Empty) + ";background-color:#ADD8E6");
                        return true;
                    }
                    // Elements that are not DomHtmlInputElement receive the value through the
                    // value attribute instead.
                    element.SetAttribute("value", value);
                    element.SetAttribute("style", (GetAttributeValue(element, "style") ?? string.Empty) + ";background-color:#ADD8E6");
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// An empty formId accepts any element. Otherwise hidden inputs are refused, and the
        /// element or one of its ancestors must be a form or div whose id or name equals formId,
        /// ignoring case. Example: an input inside a div with id "login" passes for formId "login".
        /// </summary>
        private static bool ValidateElement(DomElement? element, string formId)
        {
            if (string.IsNullOrEmpty(formId))
            {
                return true;
            }

            if (element != null &&
                string.Compare(GetAttributeValue(element, "tagName"), "input", StringComparison.OrdinalIgnoreCase) == 0 &&
               string.Compare(GetAttributeValue(element, "type"), "hidden", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            while (element != null)
            {
                if (string.Compare(GetAttributeValue(element, "id"), formId, StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(GetAttributeValue(element, "name"), formId, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (string.Compare(element.LocalName, "form", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(element.LocalName, "div", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return true;
                    }
                }

                element = element.ParentNode as DomElement;
            }

            return false;
        }
        /// <summary>
        /// Returns the attribute when it is non-empty. For input elements, any missing or empty
        /// attribute reads as "text", whatever its name. Other elements return an empty string.
        /// </summary>
        private static string GetAttributeValue(this DomElement element, string name)
        {
            string value = element.GetAttribute(name);
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            if (element.LocalName.ToLower() == "input")
            {
                return "text";
            }

            return string.Empty;
        }
        /// <summary>
        /// Sends a HEAD request and returns Content-Length. An empty URL, a missing header or a
        /// non-integer header gives 0, and so does a size above int.MaxValue, which fails to parse.
        /// Any failure is logged and gives -1.
        /// </summary>
        public static int GetWebFileSize(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return 0;
            }

            try
            {
                var webRequest = WebRequest.Create(url);

                ProxyManager.ApplyProxy(webRequest);

                webRequest.Method = "HEAD";

                using (var webResponse = webRequest.GetResponse())
                {
                    if (int.TryParse(webResponse.Headers.Get("Content-Length"), out var contentLength))
                    {
                        return contentLength;
                    }
                    return 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex, true);
                return -1;
            }
        }
        /// <summary>
        /// Returns null for an empty URL or when the request fails outright. For 304, 404 and 403
        /// only StatusCode is set; any other status also copies LastModified and reads the whole
        /// body into memory. DateTime.MinValue sends no If-Modified-Since header.
        /// </summary>
        public static ModifiedSinceResponse ReadBytesFromWebIfModifiedSince(string? url, DateTime lastModifiedUtc)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            LogManager.LogDebug("Web request: " + url, DebugLevel.Verbosed, logInHistory: false);
            ModifiedSinceResponse response = new ModifiedSinceResponse();

            // Protocol errors come back as their response, so the status checks below can see 304,
            // 403 and 404.
            var webResponse = IsResourceModified(url!, lastModifiedUtc);
            if (webResponse == null)
            {
                return null;
            }
            response.StatusCode = webResponse.StatusCode;

            if (webResponse.StatusCode == HttpStatusCode.NotModified || webResponse.StatusCode == HttpStatusCode.NotFound || webResponse.StatusCode == HttpStatusCode.Forbidden)
            {
                return response;
            }

            response.LastModified = webResponse.LastModified;

            using (var stream = webResponse.GetResponseStream())
            {
                using (var memoryStream = new MemoryStream())
                {
                    stream!.Copy(memoryStream);
                    response.ByteArray = memoryStream.ToArray();
                }
            }

            return response;
        }
        /// <summary>
        /// Returns the whole body as text read by StreamReader, which defaults to UTF-8 with
        /// byte-order-mark detection. KeepAlive is off, and request errors propagate to the caller.
        /// </summary>
        public static string? ReadFileContentFromWeb(string? filenameUrl)
        {
            if (string.IsNullOrEmpty(filenameUrl))
            {
                return null;
            }

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(new Uri(filenameUrl!));
            webRequest.KeepAlive = false;
            ProxyManager.ApplyProxy(webRequest);

            using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
            {
                using (var stream = webResponse.GetResponseStream())
                {
                    if (stream != null)
                    {
                        using (StreamReader sr = new StreamReader(stream))
                        {
                            return sr.ReadToEnd();
                        }
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Makes the same request as ReadFileContentFromWeb but returns the body as a MemoryStream
        /// rewound to position 0. The stream stays readable after the response is disposed, and the
        /// caller owns it.
        /// </summary>
        public static Stream? ReadFileStreamFromWeb(string filenameUrl)
        {
            if (string.IsNullOrEmpty(filenameUrl))
            {
                return null;
            }

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(new Uri(filenameUrl!));
            webRequest.KeepAlive = false;
            ProxyManager.ApplyProxy(webRequest);

            using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
            {
                using (var stream = webResponse.GetResponseStream())
                {
                    if (stream != null)
                    {
                        MemoryStream memoryStream = new MemoryStream();
                        stream.Copy(memoryStream);
                        memoryStream.Position = 0;
                        return memoryStream;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// PUTs the content as UTF-8 and returns the open response, which the caller must dispose.
        /// Failures throw to the caller.
        /// </summary>
        public static HttpWebResponse? SaveFileStreamToWeb(string url, string content)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
            ProxyManager.ApplyProxy(webRequest);
            var encoding = new UTF8Encoding();
            byte[] bytes = encoding.GetBytes(content);
            webRequest.Method = "PUT";
            // ContentLength is the UTF-8 byte count, which is larger than the character count when
            // the content has multi-byte characters.
            webRequest.ContentLength = bytes.Length;

            // With Azure Blob Service REST API, a "x-ms-blob-type" header needs to be added on "Put Blob" operation.
            // For more info, see: http://msdn.microsoft.com/library/azure/dd179451.aspx
            webRequest.Headers.Add("x-ms-blob-type", "BlockBlob");

            using (var dataStream = webRequest.GetRequestStream())
            {
                dataStream.Write(bytes, 0, bytes.Length);
            }

            var response = (HttpWebResponse)webRequest.GetResponse();
            return response;
        }
        /// <summary>
        /// Sends a GET, with If-Modified-Since unless dateTime is MinValue. HttpWebRequest throws
        /// for error statuses and for 304, so those responses are taken from the protocol-error
        /// exception. Other WebExceptions are rethrown, and any other exception is logged and gives
        /// null.
        /// </summary>
        private static HttpWebResponse? IsResourceModified(string url, DateTime dateTime)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            try
            {
                LogManager.LogDebug("Web request: " + url, DebugLevel.Verbosed, logInHistory: false);

                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(new Uri(url!));

                if (dateTime != DateTime.MinValue)
                {
                    webRequest.IfModifiedSince = dateTime;
                }

                ProxyManager.ApplyProxy(webRequest);

                return (HttpWebResponse)webRequest.GetResponse();
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                {
                    return (HttpWebResponse)ex.Response;
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex, true);
                return null;
            }
        }
    }
}
