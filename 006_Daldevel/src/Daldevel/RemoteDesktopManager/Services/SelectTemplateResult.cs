using System;
using System.Windows.Forms;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The answer of the template selector: the button, the template (or templates) picked, and whether the entry keeps
    /// the template's credentials.
    /// </summary>
    public class SelectTemplateResult
    {
        public DialogResult Result { get; set; }

        public string TemplateId { get; set; }

        /// <summary>
        /// Starts as an empty array, so it is never null unless it is set to null.
        /// </summary>
        public Guid[] TemplateIds { get; set; } = Array.Empty<Guid>();

        public bool UseCredentialsFromTemplate { get; set; }
    }
}
