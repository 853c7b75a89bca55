namespace Daldevel.Protocols
{
    /// <summary>
    /// What the terminal knows to answer a server's prompts: the entry's password.
    /// </summary>
    public class TerminalInteractiveParameters
    {
        public string Password { get; set; }
    }
}
