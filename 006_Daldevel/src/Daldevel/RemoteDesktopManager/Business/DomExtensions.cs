using System.Collections.Generic;
using System.Linq;
using WebKit;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Walks the DOM of the legacy web view's pages.
    /// </summary>
    public static class DomExtensions
    {
        /// <summary>
        /// The nodes under a node, of the kind asked, in the page's order.
        /// </summary>
        public static IEnumerable<T> All<T>(this DomNode node) where T : DomNode
        {
            DomNodeList children = node.ChildNodes;
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i] is T child)
                {
                    yield return child;
                }

                foreach (T descendant in children[i].All<T>())
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>
        /// The elements of the frame's page, of the kind asked, in the page's order.
        /// </summary>
        public static IEnumerable<T> GetAllElements<T>(this WebFrame frame) where T : DomNode
        {
            return frame.DomDocument?.All<T>() ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// The type of an input or a button as the page states it, in lower case; an input is "text" and a button
        /// "submit" unless it says otherwise.
        /// </summary>
        public static string Type(this DomHtmlElement element)
        {
            string type = element.GetAttribute("type")?.ToLowerInvariant();
            if (!string.IsNullOrEmpty(type))
            {
                return type;
            }

            switch (element.LocalName)
            {
                case "input":
                    return "text";
                case "button":
                    return "submit";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Clicks an element of the page that the web view shows.
        /// </summary>
        public static void Click(this DomHtmlElement element, WebView webView)
        {
            element.Click();
        }
    }
}
