/*
 * Gives the add-ons' error texts as static string properties. Each text is rebuilt on every read
 * by passing the property's own name to ResourceText.FromKey, which splits the camel-case name
 * into spaced words. Nothing is cached or read from a resource file, so renaming a property
 * changes the text it returns. This class has no ResourceManager, so these texts can only be read
 * through the properties, not looked up by key.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    /// <summary>
    /// The add-ons' English texts, made from their keys.
    /// </summary>
    public static class AddOnResources
    {
        public static string MsgUnableToFindDbVisualizerExecutable => ResourceText.FromKey(nameof(MsgUnableToFindDbVisualizerExecutable));

        public static string MsgUnableToFindNavicatPremiumExecutable => ResourceText.FromKey(nameof(MsgUnableToFindNavicatPremiumExecutable));

        /// <summary>
        /// A run of capitals directly before a capitalised word stays one word and keeps its case,
        /// because it has at least two letters and is all upper case.
        /// </summary>
        public static string MsgUnableToFindZOCExecutable => ResourceText.FromKey(nameof(MsgUnableToFindZOCExecutable));

        public static string UnableToFindMySQLWorkbenchExecutable => ResourceText.FromKey(nameof(UnableToFindMySQLWorkbenchExecutable));

        public static string UnableToFindPgAdmin3Executable => ResourceText.FromKey(nameof(UnableToFindPgAdmin3Executable));

        public static string UnableToFindRemoteUtilitiesViewerExecutable => ResourceText.FromKey(nameof(UnableToFindRemoteUtilitiesViewerExecutable));

        public static string UnableToFindTeradiciPCOIPClientExecutable => ResourceText.FromKey(nameof(UnableToFindTeradiciPCOIPClientExecutable));

        public static string UnableToFindX2GoExecutable => ResourceText.FromKey(nameof(UnableToFindX2GoExecutable));

        /// <summary>
        /// FromKey never changes the first word, so a key that begins in lower case gives a text
        /// that begins in lower case.
        /// </summary>
        public static string msgUnableToFindISLLightExecutable => ResourceText.FromKey(nameof(msgUnableToFindISLLightExecutable));

        /// <summary>
        /// "ComputerPasswordIsRequired" splits into Computer, Password, Is, Required and reads
        /// "Computer password is required", with no closing period.
        /// </summary>
        public static string ComputerPasswordIsRequired => ResourceText.FromKey(nameof(ComputerPasswordIsRequired));

        public static string MsgUnableToFindRoyalTSXExecutable => ResourceText.FromKey(nameof(MsgUnableToFindRoyalTSXExecutable));

        public static string UnableToFindAnyDeskExecutable => ResourceText.FromKey(nameof(UnableToFindAnyDeskExecutable));

        public static string UnableToFindSupremoExecutable => ResourceText.FromKey(nameof(UnableToFindSupremoExecutable));

        public static string UnableToFindVMWareViewExecutable => ResourceText.FromKey(nameof(UnableToFindVMWareViewExecutable));
    }
}
