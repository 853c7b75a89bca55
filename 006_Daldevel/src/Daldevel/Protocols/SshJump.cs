namespace Daldevel.Protocols
{
    /// <summary>
    /// The jump (through an SSH gateway) that a terminal makes to reach its host.
    /// </summary>
    public class SshJump
    {
    }
}
