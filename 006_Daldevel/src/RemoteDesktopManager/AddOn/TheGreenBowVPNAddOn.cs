/*
 * VPN add-on that only declares its identity. Every path property returns an empty string,
 * GetConnections returns a new empty list, Close reports success and Open returns null, all
 * without acting on their arguments.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using System.Collections.Generic;

namespace RemoteDesktopManager.AddOn
{
    /// <summary>
    /// The Green Bow VPN Client addon
    /// </summary>   
    public class TheGreenBowVPNAddOn : BaseVPNAddOnOptional
    {
        #region Constants

        /// <summary>
        /// Parsed into the Guid that AddOnID returns on each read.
        /// </summary>
        public const string ADDON_ID = "{8EF45E41-D957-43a9-9B12-07EB6C07665F}";

        private const string APPLICATION_NAME = "TheGreenBow IPSEC VPN Client";

        /// <summary>
        /// Place holder
        /// </summary>
        public static string ApplicationPath { get => string.Empty; }
        /// <summary>
        /// Place holder
        /// </summary>
        public static string InstallationPath { get => string.Empty; }
        /// <summary>
        /// Place holder
        /// </summary>
        public static string TempConnectionPath { get => string.Empty; }
        /// <summary>
        /// the file name path
        /// </summary>
        public static string TempFileName { get => string.Empty; }

        #endregion Constants

        #region Properties

        /// <inheritdoc/>
        public override string AddOnDescription
        {
            get { return "TheGreenBow IPSEC VPN Client AddOn"; }
        }

        /// <inheritdoc/>
        public override System.Guid AddOnID
        {
            get { return new System.Guid(ADDON_ID); }
        }

        /// <inheritdoc/>
        public override string Name
        {
            get { return APPLICATION_NAME; }
        }

        /// <summary>
        /// The SVG name is shorter than the display Name.
        /// </summary>
        public override string SvgName => "TheGreenBow";

        #endregion Properties

        #region Methods

        /// <summary>
        /// Both arguments are ignored, and a new list is made per call, so callers may fill it.
        /// </summary>
        public static List<string> GetConnections(string encryptedPassword, bool forceRefresh)
        {
            var list = new List<string>();
            return list;
        }

        /// <inheritdoc/>
        public override bool Close(VPNAddOnCloseParameters closeParameters)
        {


            // Reports success regardless of closeParameters.
            return true;
        }

        /// <inheritdoc/>
        public override VPNOpenResult Open(ConnectionEngine engine, string properties, string oneTimePassword, Connection connection)
        {

            // Callers receive null for every engine, properties string and password.
            return null;
        }

        #endregion Methods
    }
}
