/*
 * Holds one selectable language: display text, culture name and version. ToString swaps in a
 * localized name from the business resources when one exists, and otherwise falls back to the
 * stored text.
 */
using System;
using System.Text;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using System.Resources;
using Daldevel.RemoteDesktopManager.Kernel;
namespace Daldevel.RemoteDesktopManager.Managers
{
    public class LanguageInfo
    {
        public LanguageInfo(string text, string cultureName, string version)
        {
            Text = text;
            CultureName = cultureName;
            Version = version;
        }

        public string CultureName { get; private set; }

        public string Text { get; private set; }

        public string Version { get; private set; }

        public override string ToString()
        {
            // The key comes from the culture name with dashes turned into underscores. For
            // example, "pt-BR" becomes "Language_pt_BR", because resource names cannot hold a
            // dash.
            string resourceName = "Language_" + this.CultureName.Replace("-","_");
            string resourceValue = Properties.BusinessResources.ResourceManager.GetString(resourceName);
            if (String.IsNullOrEmpty(resourceValue))
            {
                // On a development machine a missing key is printed to the console and shown in a
                // warning as a ready-made resx data entry, with Text as its value. The stored Text
                // is still returned on every machine.
                if (SystemManager.IsDevelopmentComputer)
                {
                    string message = "  <data name=\"{0}\" xml:space=\"preserve\">\n<value>{1}</value>\n</data>";
                    message = string.Format(message, resourceName, Text);
                    Console.WriteLine(message);
                    UIService.ShowWarningMessage(message);
                }
                return this.Text;
            }
            return resourceValue;
        }
    }
}
