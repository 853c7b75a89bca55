namespace Daldevel.Utils.CommandLine
{
    /// <summary>
    /// Reads the arguments of the command line into the switches registered with it.
    /// </summary>
    public class CommandLineManager
    {
        private readonly List<CommandLineOption> options = new List<CommandLineOption>();

        public void RegisterCommandLineSwitch(CommandLineOption option)
        {
            options.Add(option);
        }

        public CommandLineOption GetCommandLineOptionBySwitch(string name)
        {
            return options.FirstOrDefault(o => o.IsNamed(name.TrimEnd(':')));
        }

        /// <summary>
        /// The registered switches, one a line, as the help shows them.
        /// </summary>
        public string Usage => string.Join(Environment.NewLine, options.Select(o => string.Join(" | ", o.Switches.Select(s => "/" + s.TrimEnd(':') + (o is ValueCommandLineOption ? ":<value>" : string.Empty)))));

        /// <summary>
        /// Sets the switches that the arguments name; false when an argument is not a registered switch
        /// (written to the error output when reportErrors).
        /// </summary>
        public bool Process(string[] args, bool reportErrors)
        {
            bool valid = true;

            foreach (string arg in args)
            {
                string text = arg.TrimStart('/', '-');
                int separator = text.IndexOf(':');
                string name = separator < 0 ? text : text.Substring(0, separator);
                string value = separator < 0 ? null : text.Substring(separator + 1);
                CommandLineOption option = arg.Length > text.Length ? GetCommandLineOptionBySwitch(name) : null;

                if (option == null)
                {
                    valid = false;

                    if (reportErrors)
                    {
                        Console.Error.WriteLine($"Unknown switch: {arg}");
                    }

                    continue;
                }

                option.Accept(value);
            }

            return valid;
        }

        /// <summary>
        /// Forgets the registered switches (and what the arguments gave them).
        /// </summary>
        public void Reset()
        {
            options.Clear();
        }
    }
}
