/*
 * Gives the rest of the app culture, language and translated text through ILocalizationService,
 * reading nearly all of it from the static LocalizationManager. Every property is
 * expression-bodied, so each read asks again; when the manager's current culture or language
 * changes, the next read reflects it with no refresh needed here. Helpers such as GetYesNo,
 * GetEnumText and Translate are plain forwards, so their handling of unknown names or values is
 * whatever the manager does.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// The only text taken straight from the UIResources resource class rather than through
        /// LocalizationManager.
        /// </summary>
        public string CreatedByUnknown => Properties.UIResources.lblUnknown;

        public System.Globalization.CultureInfo CurrentCulture => LocalizationManager.CurrentCulture;

        public string CurrentDateFormat => LocalizationManager.CurrentDateFormat;

        public string CurrentDateTimeFormat => LocalizationManager.CurrentDateTimeFormat;

        public System.Globalization.CultureInfo InitialCultureInfo => LocalizationManager.InitialCultureInfo;

        public bool IsEnglish => LocalizationManager.IsEnglish;

        public bool IsFrench => LocalizationManager.IsFrench;

        public bool IsGerman => LocalizationManager.IsGerman;

        public string CurrentLanguage => LocalizationManager.CurrentLanguage;

        public System.Globalization.CultureInfo OriginalCultureInfo => LocalizationManager.OriginalCultureInfo;
        public string RemapLanguage(string value) => LocalizationManager.RemapLanguage(value);
        public string ServiceName => "LocalizationService";

        public Localizations.LocalizationSource Source => LocalizationManager.Source;
        public System.Globalization.CultureInfo TreeViewCultureInfo => LocalizationManager.TreeViewCultureInfo;
        public string TwoLetterISOLanguageName => LocalizationManager.TwoLetterISOLanguageName;
        /// <summary>
        /// These four messages come from the manager's Resources and are re-read on every access.
        /// </summary>
        public string UnableToConnectSonicWallVPN => LocalizationManager.Resources.UnableToConnectSonicWallVPN;
        public string UnableToDisconnectSonicWallVPN => LocalizationManager.Resources.UnableToDisconnectSonicWallVPN;
        public string UnableToOpenCommunicationSessionContinue => LocalizationManager.Resources.UnableToOpenCommunicationSessionContinue;
        public string UnableToOpenVPNContinue => LocalizationManager.Resources.UnableToOpenVPNContinue;

        public System.Globalization.CultureInfo CreateCultureInfo(string language) => LocalizationManager.CreateCultureInfo(language);
        public string GetEnumText<T>(T enumValue) => LocalizationManager.GetEnumText<T>(enumValue);
        /// <summary>
        /// allowNull defaults to false and is forwarded; what comes back for a name with no text
        /// depends on that flag inside the manager.
        /// </summary>
        public string GetUIText(string name, bool allowNull = false) => LocalizationManager.GetUIText(name, allowNull);
        public string GetYesNo(bool value) => LocalizationManager.GetYesNo(value);
        public string GetBusinessTextFromName(string name) => LocalizationManager.GetBusinessTextFromName(name);
        public string Translate(Localizations.ITranslationRoot root, string name) => LocalizationManager.Translate(root, name);
        public string TranslateEnum<T>(T enumValue) => LocalizationManager.TranslateEnum<T>(enumValue);
    }
}
