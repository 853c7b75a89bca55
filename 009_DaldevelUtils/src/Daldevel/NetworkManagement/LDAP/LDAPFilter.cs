using System.Linq;
using System.Text;

namespace Daldevel.NetworkManagement.LDAP
{
    /// <summary>
    /// A search filter: a test of one attribute, or And/Or/Not over other filters. ToString writes it in the text form
    /// of RFC 4515, as the server reads it.
    /// </summary>
    public class LDAPFilter
    {
        public LDAPFilterType FilterType { get; set; }

        public string AttributeName { get; set; }

        public string AttributeValue { get; set; }

        public LDAPFilter[] FilterComponents { get; set; }

        /// <summary>
        /// A substrings filter: the value starts with SubInitial and ends with SubFinal; with neither, it holds AttributeValue.
        /// </summary>
        public string SubInitial { get; set; }

        public string SubFinal { get; set; }

        /// <summary>
        /// An extensible match: the rule it applies, and whether the attributes of the entry's DN match too.
        /// </summary>
        public string MatchingRuleID { get; set; }

        public bool DNAttributes { get; set; }

        public override string ToString()
        {
            switch (FilterType)
            {
                case LDAPFilterType.And:
                    return "(&" + string.Concat(FilterComponents.Select(f => f.ToString())) + ")";
                case LDAPFilterType.Or:
                    return "(|" + string.Concat(FilterComponents.Select(f => f.ToString())) + ")";
                case LDAPFilterType.Not:
                    return "(!" + FilterComponents[0] + ")";
                case LDAPFilterType.Present:
                    return "(" + AttributeName + "=*)";
                case LDAPFilterType.Substrings:
                    if (SubInitial == null && SubFinal == null)
                        return "(" + AttributeName + "=*" + Escape(AttributeValue) + "*)";
                    return "(" + AttributeName + "=" + Escape(SubInitial) + "*" + Escape(SubFinal) + ")";
                case LDAPFilterType.GreaterOrEqual:
                    return "(" + AttributeName + ">=" + Escape(AttributeValue) + ")";
                case LDAPFilterType.LessOrEqual:
                    return "(" + AttributeName + "<=" + Escape(AttributeValue) + ")";
                case LDAPFilterType.ApproxMatch:
                    return "(" + AttributeName + "~=" + Escape(AttributeValue) + ")";
                case LDAPFilterType.ExtensibleMatch:
                    var rule = string.IsNullOrEmpty(MatchingRuleID) || MatchingRuleID == "dn" ? string.Empty : ":" + MatchingRuleID;
                    return "(" + AttributeName + (DNAttributes ? ":dn" : string.Empty) + rule + ":=" + Escape(AttributeValue) + ")";
                default:
                    return "(" + AttributeName + "=" + Escape(AttributeValue) + ")";
            }
        }

        /// <summary>
        /// The characters with a meaning in a filter are written as \xx.
        /// </summary>
        private static string Escape(string value)
        {
            var builder = new StringBuilder();
            foreach (var c in value ?? string.Empty)
            {
                if (c == '\\' || c == '*' || c == '(' || c == ')' || c == '\0')
                    builder.Append('\\').Append(((int)c).ToString("x2"));
                else
                    builder.Append(c);
            }

            return builder.ToString();
        }
    }
}
