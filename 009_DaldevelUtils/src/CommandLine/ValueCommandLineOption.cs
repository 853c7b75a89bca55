namespace Daldevel.Utils.CommandLine
{
    /// <summary>
    /// A switch that carries a value (`/Session:id`); each time it is given adds its value.
    /// </summary>
    public class ValueCommandLineOption : CommandLineOption
    {
        private readonly List<string> values = new List<string>();

        public ValueCommandLineOption(string[] switches)
            : base(switches)
        {
        }

        public string[] Values => values.ToArray();

        public override void Accept(string value)
        {
            base.Accept(value);

            if (value != null)
            {
                values.Add(value);
            }
        }
    }
}
