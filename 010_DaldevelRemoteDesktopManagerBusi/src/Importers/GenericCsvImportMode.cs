namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    /// <summary>
    /// How the generic CSV import makes each row's entry: of the type named in the row, or from a template.
    /// </summary>
    public enum GenericCsvImportMode
    {
        /// <summary>
        /// The first value, so a row's own type is used unless set otherwise.
        /// </summary>
        ByConnectionType,
        UseTemplate
    }
}
