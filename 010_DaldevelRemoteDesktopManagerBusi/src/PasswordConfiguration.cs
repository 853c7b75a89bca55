namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The rules of the password generator: the least count of each kind of character.
    /// </summary>
    public class PasswordConfiguration
    {
        public int BracketsMin { get; set; }

        public int DigitsMin { get; set; }

        public int HighAnsiMin { get; set; }

        public int LowerCaseMin { get; set; }

        public int MinusMin { get; set; }

        public int SpaceMin { get; set; }

        public int SpecialCharMin { get; set; }

        public int UnderlineMin { get; set; }

        public int UpperCaseMin { get; set; }
    }
}
