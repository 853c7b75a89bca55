/*
 * Holds the app's chosen language and the culture built from it, and looks texts up in that
 * culture. Setting CurrentLanguage remaps the name, builds the culture and puts it into the UI
 * culture of this thread and of threads started later; Initialize does this from the options.
 * Lookups give back the key or name asked for when a resource set has no entry.
 */
using System;
using System.Globalization;
using Daldevel.RemoteDesktopManager.Localizations;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The current language of the app and the texts read in it.
    /// </summary>
    public static class LocalizationManager
    {
        /// <summary>
        /// This stays "en-US" until CurrentLanguage is set, while CurrentCulture starts from the
        /// system UI culture, so the two can disagree before Initialize runs.
        /// </summary>
        private static string currentLanguage = "en-US";

        public static CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentUICulture;

        public static string CurrentDateFormat => CurrentCulture.DateTimeFormat.ShortDatePattern;

        public static string CurrentDateTimeFormat => CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CurrentCulture.DateTimeFormat.LongTimePattern;

        /// <summary>
        /// Sets the language of the texts and of the formats; old names are read as their current ones.
        /// </summary>
        public static string CurrentLanguage
        {
            get => currentLanguage;
            set
            {
                // Null or empty becomes "en-US"; the remapped name is kept even when
                // CreateCultureInfo cannot build it and falls back to the invariant culture.
                currentLanguage = RemapLanguage(string.IsNullOrEmpty(value) ? "en-US" : value);
                CurrentCulture = CreateCultureInfo(currentLanguage);
                // Only the UI culture is replaced; CultureInfo.CurrentCulture, which formats
                // numbers and dates elsewhere, is left as it was.
                CultureInfo.CurrentUICulture = CurrentCulture;
                CultureInfo.DefaultThreadCurrentUICulture = CurrentCulture;
            }
        }

        /// <summary>
        /// This is captured once, when the class is first used and before any language is set, so
        /// it keeps the system UI culture.
        /// </summary>
        public static CultureInfo InitialCultureInfo { get; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// After an unknown language the culture is invariant, whose two-letter name is "iv", so
        /// none of these three is true.
        /// </summary>
        public static bool IsEnglish => TwoLetterISOLanguageName == "en";

        public static bool IsFrench => TwoLetterISOLanguageName == "fr";

        public static bool IsGerman => TwoLetterISOLanguageName == "de";

        public static CultureInfo OriginalCultureInfo { get; } = CultureInfo.CurrentCulture;

        public static LocalizationSource Source { get; } = new LocalizationSource();

        /// <summary>
        /// An empty option follows the app language; otherwise a new culture is built on each read.
        /// </summary>
        public static CultureInfo TreeViewCultureInfo => string.IsNullOrEmpty(OptionManager.Options.TreeViewCultureInfo) ? CurrentCulture : CreateCultureInfo(OptionManager.Options.TreeViewCultureInfo);

        public static string TwoLetterISOLanguageName => CurrentCulture.TwoLetterISOLanguageName;

        public static class Resources
        {
            public static string UnableToConnectSonicWallVPN => MsgResources.UnableToConnectSonicWallVPN;

            public static string UnableToDisconnectSonicWallVPN => MsgResources.UnableToDisconnectSonicWallVPN;

            public static string UnableToOpenCommunicationSessionContinue => MsgResources.UnableToOpenCommunicationSessionContinue;

            public static string UnableToOpenVPNContinue => MsgResources.UnableToOpenVPNContinue;
        }

        public static CultureInfo CreateCultureInfo(string language)
        {
            try
            {
                return new CultureInfo(RemapLanguage(language));
            }
            catch (CultureNotFoundException ex)
            {
                LogManager.LogDebug(ex);
                return CultureInfo.InvariantCulture;
            }
        }

        public static string GetBusinessTextFromName(string name)
        {
            return BusinessResources.ResourceManager.GetString(name, CurrentCulture) ?? name;
        }

        /// <summary>
        /// The text of an enum value: its business text ("TypeName_Value") or else its name in words.
        /// </summary>
        public static string GetEnumText<T>(T enumValue)
        {
            // The key uses the static type T, so a value passed as object or Enum looks up
            // "Object_..." or "Enum_..." and not its own enum's name.
            return BusinessResources.ResourceManager.GetString(typeof(T).Name + "_" + enumValue, CurrentCulture) ?? ResourceText.FromKey(enumValue.ToString());
        }

        public static string GetUIText(string name, bool allowNull = false)
        {
            // With allowNull a missing text gives null, so the caller can tell it apart from a
            // text equal to its key.
            return UIResources.ResourceManager.GetString(name, CurrentCulture) ?? (allowNull ? null : name);
        }

        public static string GetYesNo(bool value)
        {
            return value ? UIResources.lblYes : UIResources.lblNo;
        }

        /// <summary>
        /// The current name of a language that the app named otherwise before.
        /// </summary>
        public static string RemapLanguage(string value)
        {
            switch (value)
            {
                case "zh-CHS":
                    return "zh-Hans";
                case "zh-CHT":
                case "zh-TW":
                    return "zh-Hant";
                default:
                    return value;
            }
        }

        public static string Translate(ITranslationRoot root, string name)
        {
            return root.ResourceManager.GetString(name, CurrentCulture) ?? name;
        }

        public static string TranslateEnum<T>(T enumValue)
        {
            return GetEnumText(enumValue);
        }

        /// <summary>
        /// Takes the language of the options.
        /// </summary>
        public static void Initialize()
        {
            // This goes through the setter, so an empty option still yields "en-US" and the thread
            // cultures change.
            CurrentLanguage = OptionManager.Options.CurrentLanguage;
        }
    }
}
