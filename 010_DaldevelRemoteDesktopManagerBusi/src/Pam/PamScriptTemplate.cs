/*
 * A PAM script template with its name and an ID that may be null.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class PamScriptTemplate
    {
        public Guid? Id { get; set; }

        public string Name { get; set; }
    }
}
