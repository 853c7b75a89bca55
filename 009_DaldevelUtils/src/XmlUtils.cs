using System.Xml.Linq;

namespace Daldevel.Utils
{
    public static class XmlUtils
    {
        /// <summary>
        /// The XML text without the elements of that name (and all they hold).
        /// </summary>
        public static string RemoveNodes(this string xml, string nodeName)
        {
            var document = XDocument.Parse(xml);
            document.Descendants(nodeName).Remove();
            return document.ToString();
        }
    }
}
