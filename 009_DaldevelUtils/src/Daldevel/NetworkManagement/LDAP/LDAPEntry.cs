using System.Collections.Generic;
using System.Linq;

namespace Daldevel.NetworkManagement.LDAP
{
    /// <summary>
    /// An entry of the directory: its distinguished name and its attributes.
    /// </summary>
    public class LDAPEntry
    {
        public LDAPEntry(string distinguishedName, Dictionary<string, object[]> attributes)
        {
            DistinguishedName = distinguishedName;
            Properties = new LDAPPropertyCollection(attributes);
        }

        public string DistinguishedName { get; }

        public LDAPPropertyCollection Properties { get; }
    }

    /// <summary>
    /// The attributes of an entry by name (case does not matter); an attribute the entry lacks has no value.
    /// </summary>
    public class LDAPPropertyCollection
    {
        private readonly Dictionary<string, object[]> attributes;

        public LDAPPropertyCollection(Dictionary<string, object[]> attributes)
        {
            this.attributes = new Dictionary<string, object[]>(attributes, System.StringComparer.OrdinalIgnoreCase);
        }

        public LDAPProperty this[string name] => new LDAPProperty(attributes.TryGetValue(name, out var values) ? values : new object[0]);
    }

    /// <summary>
    /// The values of one attribute; Value is the first one.
    /// </summary>
    public class LDAPProperty
    {
        public LDAPProperty(object[] values)
        {
            Values = values;
        }

        public object[] Values { get; }

        public object Value => Values.FirstOrDefault();
    }
}
