namespace Daldevel.Resources
{
    /// <summary>
    /// The names of the icons that stand for a family of kinds.
    /// </summary>
    public static class SvgNames
    {
        public const string DataEntry = "DataEntry";
        public const string Sync = "Sync";
    }
}
