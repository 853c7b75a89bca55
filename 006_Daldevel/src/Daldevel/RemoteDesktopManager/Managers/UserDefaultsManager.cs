/*
 * Reads and writes per-user preferences in the standard NSUserDefaults store, with one key
 * constant per property. The Boolean properties check the defaults dictionary for the key before
 * reading it, so an absent key is told apart from false and each property chooses its own default.
 */
using System;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers;

public static class UserDefaultsManager
{
    private const string APPLE_PRESS_AND_HOLD_ENABLED_KEY = "ApplePressAndHoldEnabled";
    private const string DALDEVEL_INSTALL_ID_KEY = "DaldevelInstallID";
    private const string DALDEVEL_IS_DEVELOPMENT_COMPUTER_OVERRIDE = "DaldevelIsDevelopmentComputerOverride";
    private const string LOG_AVALONIA_PROPERTIES_TO_FILE_KEY = "LogAvaloniaPropertiesToFile";

    public static bool ApplePressAndHoldEnabled
    {
        get
        {
            var userDefaults = NSUserDefaults.StandardUserDefaults;
            // A missing key counts as enabled. Example: no key returns true, and a key set to
            // false returns false.
            return userDefaults.ToDictionary()?.ContainsKey(new NSString(APPLE_PRESS_AND_HOLD_ENABLED_KEY)) != true || userDefaults.BoolForKey(APPLE_PRESS_AND_HOLD_ENABLED_KEY);
        }
        set
        {
            var userDefaults = NSUserDefaults.StandardUserDefaults;
            // Enabling removes the key instead of storing true, so the getter falls back to its
            // missing-key default; only false is ever written.
            if (value)
            {
                userDefaults.RemoveObject(APPLE_PRESS_AND_HOLD_ENABLED_KEY);
            }
            else
            {
                userDefaults.SetValueForKey(NSNumber.FromBoolean(value), new NSString(APPLE_PRESS_AND_HOLD_ENABLED_KEY));
            }
        }
    }

    /// <summary>
    /// Caches the identifier so the defaults store is read at most once per process.
    /// </summary>
    private static Guid? applicationInstallUniqueID;
    public static Guid ApplicationInstallUniqueID
    {
        get
        {
            if (applicationInstallUniqueID == null)
            {
                var value = NSUserDefaults.StandardUserDefaults.StringForKey(DALDEVEL_INSTALL_ID_KEY);
                if (value == null)
                {
                    // On first use this generates a lowercase GUID and persists it, so later
                    // launches reuse the same identifier.
                    value = Guid.NewGuid().ToString().ToLower();
                    NSUserDefaults.StandardUserDefaults.SetString(value, DALDEVEL_INSTALL_ID_KEY);
                }
                applicationInstallUniqueID = new Guid(value);
            }
            return applicationInstallUniqueID.Value;
        }
    }
    
    /// <summary>
    /// Null when the key is absent, so a stored false is told apart from no override.
    /// </summary>
    public static bool? IsDevelopmentComputerOverride
    {
        get
        {
            var userDefaults = NSUserDefaults.StandardUserDefaults;
            if (userDefaults.ToDictionary()?.ContainsKey(new NSString(DALDEVEL_IS_DEVELOPMENT_COMPUTER_OVERRIDE)) == true)
            {
                return userDefaults.BoolForKey(DALDEVEL_IS_DEVELOPMENT_COMPUTER_OVERRIDE);
            }
            return null;
        }
    }

    public static bool LogAvaloniaPropertiesToFile
    {
        get
        {
            var userDefaults = NSUserDefaults.StandardUserDefaults;
            // The opposite default to ApplePressAndHoldEnabled: a missing key means false.
            return userDefaults.ToDictionary()?.ContainsKey(new NSString(LOG_AVALONIA_PROPERTIES_TO_FILE_KEY)) == true && userDefaults.BoolForKey(LOG_AVALONIA_PROPERTIES_TO_FILE_KEY);
        }
    }
}
