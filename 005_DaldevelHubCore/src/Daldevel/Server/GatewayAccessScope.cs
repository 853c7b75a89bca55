namespace Daldevel.Server.ApiWrapper.Models.Gateway
{
    /// <summary>
    /// What a token lets its bearer do on a gateway.
    /// </summary>
    public enum GatewayAccessScope
    {
        Wildcard,
        SessionsRead,
        SessionTerminate,
        ConfigWrite
    }

    public static class GatewayAccessScopeExtensions
    {
        /// <summary>
        /// The scope as the gateway names it in a token's "scope" claim.
        /// </summary>
        public static string ToAccessScope(this GatewayAccessScope scope)
        {
            return scope switch
            {
                GatewayAccessScope.SessionsRead => "gateway.sessions.read",
                GatewayAccessScope.SessionTerminate => "gateway.session.terminate",
                GatewayAccessScope.ConfigWrite => "gateway.config.write",
                _ => "*"
            };
        }
    }
}
