using System;
using System.Collections.Generic;

namespace Daldevel.Hub
{
    /// <summary>
    /// A group of Hub users.
    /// </summary>
    public class Group
    {
        public Guid Id { get; set; }

        public List<Guid> UserIds { get; set; } = new List<Guid>();
    }
}
