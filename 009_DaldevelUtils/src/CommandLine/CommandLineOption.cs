namespace Daldevel.Utils.CommandLine
{
    /// <summary>
    /// A switch of the command line under one or more names (`/Name` or `-Name`; a name that ends with ':' takes a value,
    /// `/Name:value`); Found once an argument named it.
    /// </summary>
    public abstract class CommandLineOption
    {
        protected CommandLineOption(string[] switches)
        {
            Switches = switches;
        }

        public string[] Switches { get; }

        public bool Found { get; protected set; }

        public bool IsNamed(string name)
        {
            return Switches.Any(s => string.Equals(s.TrimEnd(':'), name, StringComparison.OrdinalIgnoreCase));
        }

        public virtual void Accept(string value)
        {
            Found = true;
        }
    }
}
