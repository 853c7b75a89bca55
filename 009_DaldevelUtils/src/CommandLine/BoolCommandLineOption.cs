namespace Daldevel.Utils.CommandLine
{
    /// <summary>
    /// A switch that is either given or not (`/Close`).
    /// </summary>
    public class BoolCommandLineOption : CommandLineOption
    {
        public BoolCommandLineOption(string[] switches)
            : base(switches)
        {
        }
    }
}
