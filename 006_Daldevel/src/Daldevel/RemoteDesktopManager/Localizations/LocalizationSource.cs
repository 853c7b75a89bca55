using System.Resources;

namespace Daldevel.RemoteDesktopManager.Localizations
{
    /// <summary>
    /// A set of translated texts, read by name.
    /// </summary>
    public interface ITranslationRoot
    {
        ResourceManager ResourceManager { get; }
    }

    /// <summary>
    /// Where the app's texts come from: the resource classes of the current language.
    /// </summary>
    public class LocalizationSource
    {
    }
}
