using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    public partial class Option
    {
        /// <summary>
        /// The advanced searches that the user saved.
        /// </summary>
        public List<SearchItemParameters> SavedSearchItemParameters => savedSearchItemParameters;
    }
}
