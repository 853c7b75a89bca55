namespace Daldevel.Protocols
{
    /// <summary>
    /// A server's keyboard-interactive request: its prompts, answered in order; Responses stays null when nobody answers.
    /// </summary>
    public class Interactive
    {
        public string Instruction { get; set; }

        public string[] Prompts { get; set; }

        public string[] Responses { get; set; }
    }
}
