namespace Daldevel.Licensing.Enums
{
    /// <summary>
    /// The application that a client request comes from.
    /// </summary>
    public enum ApplicationSource
    {
        RDM,
    }
}
