using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Builds a program's command line: switches take the builder's prefix ("-", "--", "/") unless they carry it,
    /// values go as they are (quoted when they hold spaces), each part separated by a space.
    /// </summary>
    public class ProcessArgumentBuilder(string switchPrefix)
    {
        private readonly List<string> arguments = new List<string>();

        public static string QuoteString(string value)
        {
            return "\"" + value + "\"";
        }

        /// <summary>
        /// A path as one argument: quoted, so that its spaces do not split it.
        /// </summary>
        public static string PreparePathValue(string path)
        {
            return QuoteString(path);
        }

        public void AddPathValue(string path)
        {
            AddValue(PreparePathValue(path));
        }

        public void AddSwitchAndPathValue(string name, string path)
        {
            AddSwitchAndValue(name, PreparePathValue(path));
        }

        public void AddSwitch(string name)
        {
            arguments.Add(name.StartsWith(switchPrefix) ? name : switchPrefix + name);
        }

        public void AddSwitch(string name, string value)
        {
            AddSwitch(name + value);
        }

        public void AddSwitchAndValue(string name, string value)
        {
            AddSwitch(name);
            AddValue(value);
        }

        /// <summary>
        /// A value with spaces goes quoted, as one argument, unless it carries its own quotes or switches ("-x", "/X").
        /// </summary>
        public void AddValue(string value)
        {
            arguments.Add(value != null && value.Contains(' ') && !value.Contains('"') && !value.StartsWith('-') && !value.StartsWith('/') ? QuoteString(value) : value);
        }

        public override string ToString()
        {
            return string.Join(" ", arguments);
        }
    }
}
