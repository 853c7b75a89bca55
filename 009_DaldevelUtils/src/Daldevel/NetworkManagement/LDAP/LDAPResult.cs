namespace Daldevel.NetworkManagement.LDAP
{
    /// <summary>
    /// The answer of the server to a request: its LDAP result code (0 is success) and message.
    /// </summary>
    public class LDAPResult
    {
        public LDAPResult(int resultCode, string message)
        {
            ResultCode = resultCode;
            Message = message;
        }

        public int ResultCode { get; }

        public string Message { get; }
    }
}
