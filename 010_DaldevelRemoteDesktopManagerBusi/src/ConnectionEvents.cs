namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What an entry does around its connection.
    /// </summary>
    public class ConnectionEvents
    {
        /// <summary>
        /// The keystrokes typed into the session once it is connected ($USERNAME$ and $PASSWORD$ stand for the credentials).
        /// </summary>
        public string AfterConnectionTypingMacro { get; set; }

        /// <summary>
        /// The password that $MACRO_PASSWORD$ stands for in the typing macro.
        /// </summary>
        public string AfterConnectionTypingMacroPassword { get; set; }
    }
}
