/*
 * Adds the labels and messages of the HTML overview and reports to the partial UIResources and
 * MsgResources classes. Most texts come from the property name through ResourceText.FromKey, which
 * drops a leading lbl. Keys whose names stand for placeholders hold literal format patterns
 * instead. Each class's KeyResourceManager reflects over the whole type, so these properties can
 * also be looked up by name through it.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    // The texts of the HTML overview and reports.
    public static partial class UIResources
    {
        /// <summary>
        /// "lblBadKey" loses its lbl prefix and reads "Bad key"; the first word keeps its capital
        /// and the rest are lowered.
        /// </summary>
        public static string lblBadKey => ResourceText.FromKey(nameof(lblBadKey));

        public static string lblCheckedOut => ResourceText.FromKey(nameof(lblCheckedOut));

        public static string lblClearClipboardDelay => ResourceText.FromKey(nameof(lblClearClipboardDelay));

        public static string lblClipboardCopyMethod => ResourceText.FromKey(nameof(lblClipboardCopyMethod));

        public static string lblCreatedBy => ResourceText.FromKey(nameof(lblCreatedBy));

        public static string lblCreationDate => ResourceText.FromKey(nameof(lblCreationDate));

        public static string lblCredentialCopyOptions => ResourceText.FromKey(nameof(lblCredentialCopyOptions));

        /// <summary>
        /// FromKey adds no punctuation, so this reads "Decryption error maybe bad cipher" as one
        /// run of words.
        /// </summary>
        public static string lblDecryptionErrorMaybeBadCipher => ResourceText.FromKey(nameof(lblDecryptionErrorMaybeBadCipher));

        public static string lblDecryptionErrorMaybeBadKey => ResourceText.FromKey(nameof(lblDecryptionErrorMaybeBadKey));

        public static string lblDescription => ResourceText.FromKey(nameof(lblDescription));

        public static string lblDisabled => ResourceText.FromKey(nameof(lblDisabled));

        public static string lblDomain => ResourceText.FromKey(nameof(lblDomain));

        public static string lblEnterPassword => ResourceText.FromKey(nameof(lblEnterPassword));

        public static string lblExpirationDate => ResourceText.FromKey(nameof(lblExpirationDate));

        public static string lblFolder => ResourceText.FromKey(nameof(lblFolder));

        public static string lblHost => ResourceText.FromKey(nameof(lblHost));

        public static string lblInherited => ResourceText.FromKey(nameof(lblInherited));

        public static string lblInvalidKeySizeSpecified => ResourceText.FromKey(nameof(lblInvalidKeySizeSpecified));

        public static string lblInvalidPassword => ResourceText.FromKey(nameof(lblInvalidPassword));

        public static string lblKeywords => ResourceText.FromKey(nameof(lblKeywords));

        public static string lblLastSuccessfulHeartbeat => ResourceText.FromKey(nameof(lblLastSuccessfulHeartbeat));

        public static string lblModifiedBy => ResourceText.FromKey(nameof(lblModifiedBy));

        public static string lblModifiedOn => ResourceText.FromKey(nameof(lblModifiedOn));

        public static string lblName => ResourceText.FromKey(nameof(lblName));

        public static string lblNoDataToDisplay => ResourceText.FromKey(nameof(lblNoDataToDisplay));

        public static string lblNote => ResourceText.FromKey(nameof(lblNote));

        /// <summary>
        /// "Ok" is the only word, so it keeps its written case and stays "Ok", not "OK".
        /// </summary>
        public static string lblOk => ResourceText.FromKey(nameof(lblOk));

        public static string lblOutOfSync => ResourceText.FromKey(nameof(lblOutOfSync));

        public static string lblOwner => ResourceText.FromKey(nameof(lblOwner));

        public static string lblPassword => ResourceText.FromKey(nameof(lblPassword));

        public static string lblPleaseEnterThePassword => ResourceText.FromKey(nameof(lblPleaseEnterThePassword));

        public static string lblProvider => ResourceText.FromKey(nameof(lblProvider));

        public static string lblResource => ResourceText.FromKey(nameof(lblResource));

        public static string lblUnsealEntry => ResourceText.FromKey(nameof(lblUnsealEntry));

        public static string lblUsername => ResourceText.FromKey(nameof(lblUsername));

        /// <summary>
        /// "VPNType" splits before Type, because a capital followed by a capital and a lower-case
        /// letter starts a new word. VPN has two or more letters, all upper case, so it keeps its
        /// case: "VPN type".
        /// </summary>
        public static string lblVPNType => ResourceText.FromKey(nameof(lblVPNType));

        public static string lblValue => ResourceText.FromKey(nameof(lblValue));

        public static string lblVault => ResourceText.FromKey(nameof(lblVault));

        public static string lblWebsite => ResourceText.FromKey(nameof(lblWebsite));

        /// <summary>
        /// A derived text would read "Authorized by x", since a lone letter is lowered. This one
        /// therefore holds a format pattern whose {0} stands where the name has X.
        /// </summary>
        public static string lblAuthorizedByX => "Authorized by {0}";

        public static string lblCheckedOutByX => "Checked out by {0}";

        /// <summary>
        /// Derived from its name, this key would read "Custom field title1", because digits stay on
        /// the word before them. The five numbered titles are written out instead.
        /// </summary>
        public static string lblCustomFieldTitle1 => "Custom field 1";

        public static string lblCustomFieldTitle2 => "Custom field 2";

        public static string lblCustomFieldTitle3 => "Custom field 3";

        public static string lblCustomFieldTitle4 => "Custom field 4";

        public static string lblCustomFieldTitle5 => "Custom field 5";

        /// <summary>
        /// The generic form of the numbered titles above, taking the field number or label as {0}.
        /// </summary>
        public static string lblCustomFieldTitleX => "Custom field {0}";

        public static string lblYouHaveTheRightToExecuteThisEntryUntilX => "You have the right to execute this entry until {0}";

        public static string lblYouHaveTheRightToUseThisEntryUntilX => "You have the right to use this entry until {0}";

        public static string lblYouHaveTheRightToViewThisEntrysCredentialsUntilX => "You have the right to view this entry's credentials until {0}";

        /// <summary>
        /// Two placeholders, {0} and {1}, in the order the name gives X and Y.
        /// </summary>
        public static string lblYouHaveTheXPermissionSetOnThisEntryUntilY => "You have the {0} permission set on this entry until {1}";
    }

    public static partial class MsgResources
    {
        /// <summary>
        /// "ThisIsASealedEntry" splits into This, Is, A, Sealed, Entry. The lone A is lowered,
        /// giving "This is a sealed entry".
        /// </summary>
        public static string ThisIsASealedEntry => ResourceText.FromKey(nameof(ThisIsASealedEntry));

        public static string UnsealingThisEntryWillNotifyTheAdministrators => ResourceText.FromKey(nameof(UnsealingThisEntryWillNotifyTheAdministrators));

        /// <summary>
        /// Reads "Sealed entries cannot be accessed in offline mode". MsgResources.ResourceManager
        /// also returns this text for the key "SealedEntriesCannotBeAccessedInOfflineMode".
        /// </summary>
        public static string SealedEntriesCannotBeAccessedInOfflineMode => ResourceText.FromKey(nameof(SealedEntriesCannotBeAccessedInOfflineMode));
    }
}
