using System;

namespace Daldevel.Compression
{
    /// <summary>
    /// Zip archives of the app: the app tells it where to log the errors it meets and how to ask for an archive's password.
    /// </summary>
    public static class ZipHelper
    {
        public static event Action<Exception> OnLogException;

        public static event Func<string> OnPromptForPassword;
    }
}
