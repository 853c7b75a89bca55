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

        public ConnectionEventInfo BeforeConnection { get; set; } = new ConnectionEventInfo();

        public ConnectionEventInfo AfterConnection { get; set; } = new ConnectionEventInfo();

        public ConnectionEventInfo BeforeDisconnection { get; set; } = new ConnectionEventInfo();

        public ConnectionEventInfo AfterDisconnection { get; set; } = new ConnectionEventInfo();

        [System.Xml.Serialization.XmlIgnore]
        public ConnectionEventType BeforeConnectionEvent { get => BeforeConnection.EventType; set => BeforeConnection.EventType = value; }

        [System.Xml.Serialization.XmlIgnore]
        public ConnectionEventType AfterConnectionEvent { get => AfterConnection.EventType; set => AfterConnection.EventType = value; }

        [System.Xml.Serialization.XmlIgnore]
        public ConnectionEventType BeforeDisconnectionEvent { get => BeforeDisconnection.EventType; set => BeforeDisconnection.EventType = value; }

        [System.Xml.Serialization.XmlIgnore]
        public ConnectionEventType AfterDisconnectionEvent { get => AfterDisconnection.EventType; set => AfterDisconnection.EventType = value; }

        public ConnectionEventInfo GetBeforeConnectEvent() => BeforeConnection;

        public ConnectionEventInfo GetAfterConnectEvent() => AfterConnection;

        public ConnectionEventInfo GetBeforeDisconnectEvent() => BeforeDisconnection;

        public ConnectionEventInfo GetAfterDisconnectEvent() => AfterDisconnection;

        /// <summary>
        /// The message shown before the session opens (with the pass code to type, when one is set).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string BeforeConnectionPromptMessage { get => BeforeConnection.PromptMessage; set => BeforeConnection.PromptMessage = value; }

        public string BeforeConnectionPassCode { get; set; }

        /// <summary>
        /// The message is shown when the session opens rather than as soon as it is asked for.
        /// </summary>
        public bool BeforeConnectionPromptMessageLate { get; set; }

        public EventMessagePromptMode BeforeConnectionMessagePromptMode { get; set; }

        /// <summary>
        /// Whether the user answered the message's input, and the answer.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public (bool, string) BeforeConnectionPromptVariable { get; set; }

        public BeforeConnectionPowerOnMode BeforeConnectionPowerOnMode { get; set; }

        public int BeforeConnectionWOLRetryCount { get; set; }

        /// <summary>
        /// Milliseconds to wait for the host's port after each Wake-on-LAN try.
        /// </summary>
        public int BeforeConnectionWOLPortScanTimeout { get; set; } = 1000;

        public PortKnock[] BeforeConnectionPortKnocks { get; set; } = new PortKnock[0];

        /// <summary>
        /// Seconds between knocks; 1 means the milliseconds of BeforeConnectionPortKnockIntervalMilliseconds.
        /// </summary>
        public int BeforeConnectionPortKnockInterval { get; set; }

        public int BeforeConnectionPortKnockIntervalMilliseconds { get; set; }

        public int BeforeConnectionPortKnockVerboseLevel { get; set; }

        public PortKnockProtocol BeforeConnectionPortKnockProtocol { get; set; }

        public PortKnock[] AfterDisconnectionPortKnocks { get; set; } = new PortKnock[0];

        public bool AfterConnectionTypingMacroEnabled { get; set; }

        public AfterConnectionMacroMode AfterConnectionMode { get; set; }

        /// <summary>
        /// The macro entry typed when the mode is Reference.
        /// </summary>
        public string AfterConnectionTypingMacroID { get; set; }

        /// <summary>
        /// Seconds to wait once connected before the macro is typed.
        /// </summary>
        public int AfterConnectionTypingMacroInitialDelay { get; set; }

        public int AfterConnectionTypingMacroDelayValue { get; set; }

        public int AfterConnectionTypingMacroCommandDelayValue { get; set; } = 50;
    }
}
