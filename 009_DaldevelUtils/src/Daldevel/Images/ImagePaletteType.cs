namespace Daldevel.Images
{
    /// <summary>
    /// The colors an icon is drawn in: one palette per kind of entry, one per custom image color.
    /// </summary>
    public enum ImagePaletteType
    {
        Default,
        CodeDark,
        ContactDark,
        DocumentDark,
        Group,
        SessionDark,
        SessionLight,
        SessionSystemLight,
        SessionToolDark,
        SyncSessionDark,
        CustomImageBlue,
        CustomImageForest,
        CustomImageGreen,
        CustomImageGrey,
        CustomImageOrange,
        CustomImagePurple,
        CustomImageRed,
        CustomImageRoyal,
        CustomImageTheme,
        CustomImageYellow,
        Website,
        Folder,
        FixedAssigned,
        Documentation,
    }
}
