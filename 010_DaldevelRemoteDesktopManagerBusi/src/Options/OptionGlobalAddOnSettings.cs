using System;

namespace Daldevel.RemoteDesktopManager.Business.Options
{
    /// <summary>
    /// The settings that an add-on keeps for all its entries.
    /// </summary>
    public class OptionGlobalAddOnSettings
    {
        public OptionGlobalAddOnSettings()
        {
        }

        public OptionGlobalAddOnSettings(Guid addOnId, string data)
        {
            AddOnId = addOnId;
            Data = data;
        }

        public Guid AddOnId { get; set; }

        public string Data { get; set; }
    }
}
