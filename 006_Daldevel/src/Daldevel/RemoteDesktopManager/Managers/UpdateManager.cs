/*
 * Decides whether and how to start a Sparkle update by first reading the release feed itself.
 * CheckForNewVersion and CheckForUpdateInformation each download the same feed, skip to its
 * channel element and deserialize it into UpdatePostChannel, then compare post versions with the
 * running assembly version. Both entry points store the found version in NewVersion and stop on a
 * major-version mismatch. If an update exists but the license cannot update, they ask the user
 * before starting a foreground or background Sparkle check. A history file records each distinct
 * application version the first time it runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Sparkle;
using Daldevel.Utils;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers;

public static class UpdateManager
{
    /// <summary>
    /// Null when offline, on any feed error, or when no post is newer than the running build.
    /// </summary>
    public static Version NewVersion { get; private set; }

    public static void CheckForUpdateAsync()
    {
        NewVersion = UpdateManager.CheckForNewVersion();
        // The beta feed is chosen when any one of these asks for it: a beta registration, a policy
        // forcing beta updates, or the user's channel option.
        bool forceBetaUpdate = RegistrationManager.IsBeta || PolicyManager.Policy.ForceUpdatingAllUpdateAndBeta || OptionManager.Options.CheckForUpdateType == AutoUpdateType.BetaChannel;

        // A null version skips the mismatch test, so the updater is still configured when the feed
        // was unreachable.
        if (NewVersion != null && NewVersion.IsMajorVersionMismatch())
        {
            LogManager.LogDebug("Major version mismatch");
            return;
        }

        SUUpdater.SharedUpdater.FeedURL = new NSUrl(forceBetaUpdate ? ApplicationManager.Descriptor.UpdateFeedBetaUrl : ApplicationManager.Descriptor.UpdateFeedUrl);
		OptionManager.Options.ForceUpdate = false;

        // Short-circuit order matters: the feed is downloaded a second time, the license is
        // checked only when an update exists, and the dialog appears only when the license cannot
        // update. Declining turns off startup checks.
        if (UpdateManager.CheckForUpdateInformation() && !RegistrationManager.CanUpdateApplication() && !UIService.ShowConfirmationMessage(MsgResources.AnUpdateWasFoundBuYourFreeUpgradePeriodIsExpiredDo))
        {
            OptionManager.Options.CheckForUpdateAtStartup = false;
            return;
        }

		UpdateHistoryManager.CheckForUpdate();
    }

    public static void CheckForUpdateInBackground()
    {
        // Unlike the foreground path, this path does not set the feed URL, so the updater uses
        // whichever feed it was last given.
        OptionManager.Options.ForceUpdate = false;

        NewVersion = UpdateManager.CheckForNewVersion();

        if (NewVersion.IsMajorVersionMismatch())
        {
            LogManager.LogDebug("Major version mismatch");
            return;
        }
        
        if (UpdateManager.CheckForUpdateInformation() && !RegistrationManager.CanUpdateApplication() && !UIService.ShowConfirmationMessage(MsgResources.AnUpdateWasFoundBuYourFreeUpgradePeriodIsExpiredDo, false))
        {
            OptionManager.Options.CheckForUpdateAtStartup = false;
            return;
        }
        UpdateManager.DoCheckForUpdateInBackground();
    }

    /// <summary>
    /// Returns the last post newer than the assembly version, in feed order, or null when offline,
    /// when there is no stream, when nothing is newer, or on any exception, which is logged
    /// silently. Example: running 3.1 with posts 3.2 then 3.3 returns 3.3, but posts 3.3 then 3.2
    /// return 3.2.
    /// </summary>
    public static Version CheckForNewVersion()
    {
        try
        {

            var request = (HttpWebRequest)WebRequest.Create(new Uri(ApplicationManager.Descriptor.UpdateFeedUrl));
            request.KeepAlive = false;
            request.Timeout = 5000;

            if (!NetworkHelper.IsInternetConnected)
            {
                return null;
            }

            using (var response = (HttpWebResponse) request.GetResponse())
            {
                using (var stream = response.GetResponseStream())
                {
                    if (stream != null)
                    {
                        var reader = XmlReader.Create(stream);

                        // Advances node by node until the reader is on the channel element, so
                        // ReadSubtree hands the serializer only that element.
                        while (reader.LocalName != "channel")
                            reader.Read();

                        UpdatePostChannel.XmlSerializerNamespaces = new XmlSerializerNamespaces(new[]
                            {new XmlQualifiedName("sparkle", "http://www.andymatuschak.org/xml-namespaces/sparkle")});


                        var post = SerializationManager.GetSerializer(typeof(UpdatePostChannel)).Deserialize(reader.ReadSubtree()) as UpdatePostChannel;

                        var currentVersion = new Version(SystemService.AssemblyVersion);
                        var availableUpdates = post.UpdatePosts.Where(v => v.Detail.Version > currentVersion).ToArray();

                        var index = availableUpdates.Length - 1;
                        return availableUpdates.IsNullOrEmpty() ? null : availableUpdates[index].Detail.Version;
                    }

                    return null;
                }
            }

        }
        catch (Exception exception)
        {
            LogManager.LogSilentError(exception, true);
        }

        return null;
    }

    /// <summary>
    /// Same download and parse as CheckForNewVersion, but only reports whether any post is newer.
    /// False when offline, when there is no stream, or on any logged exception.
    /// </summary>
    public static bool CheckForUpdateInformation()
    {
        try
        {

			var request = (HttpWebRequest)WebRequest.Create(new Uri(ApplicationManager.Descriptor.UpdateFeedUrl));
			request.KeepAlive = false;
			request.Timeout = 5000;

			if (!NetworkHelper.IsInternetConnected)
			{
				return false;
			}


			using (var response = (HttpWebResponse) request.GetResponse())
			{
				using (var stream = response.GetResponseStream())
				{
					if (stream != null)
					{
						var reader = XmlReader.Create(stream);

						while (reader.LocalName != "channel")
							reader.Read();

						UpdatePostChannel.XmlSerializerNamespaces = new XmlSerializerNamespaces(new[]
							{new XmlQualifiedName("sparkle", "http://www.andymatuschak.org/xml-namespaces/sparkle")});

						var post = SerializationManager.GetSerializer(typeof(UpdatePostChannel)).Deserialize(reader.ReadSubtree()) as UpdatePostChannel;

						var currentVersion = new Version(SystemService.AssemblyVersion);

						return !post.UpdatePosts.Where(v => v.Detail.Version > currentVersion).ToArray().IsNullOrEmpty();
					}

					return false;
				}
			}

		}
        catch (Exception exception)
        {
            LogManager.LogSilentError(exception, true);
		}

        return false;
	}

    /// <summary>
    /// Exceptions from the Sparkle call go only to the debug log, so callers never see a failure.
    /// </summary>
    public static void CheckForUpdateInternal()
    {
        try
        {
            UpdateManager.DoCheckForUpdate();
        }
        catch (Exception ex)
        {
            LogManager.LogDebug(ex);
        }
    }

    private static void DoCheckForUpdate()
    {
        SUUpdater.SharedUpdater.CheckForUpdates(new NSObject());
    }

    private static void DoCheckForUpdateInBackground()
    {
        SUUpdater.SharedUpdater.CheckForUpdatesInBackground();
    }

    public static UpdateHistory GetUpdateHistory()
    {
        var filename = FileManager.UpdateHistoryFileName;
        // A missing file yields null, which UpdateHistory treats as an empty history.
        return File.Exists(filename) ? SerializationManager.LoadObjectFromFile<UpdateHistory>(filename, false) : null;
    }

    private sealed class VersionInformationResult
    {
        public Version AutoUpdateVersion { get; set; }
        public string AutoUpdateVersionUrl { get; set; }
        public string AutoUpdateVersionExe { get; set; }

        public Version WebVersion { get; set; }
        public string WebVersionUrl { get; set; }
        public string WebVersionExe { get; set; }
    }

    /// <summary>
    /// Returns (false, null) when internet access is disallowed, when no version is known, or on
    /// any exception. Otherwise it returns the greater of the two reported versions and whether
    /// that version exceeds ApplicationManager.Version. Example: auto-update 4.0, web 4.2 and
    /// running 4.1 give (true, 4.2).
    /// </summary>
    public static (bool NeedToUpdate, Version NewVersion) IsRunningOutdatedVersion()
    {
        if (!SystemManager.AllowInternetAccess)
        {
            return (false, null);
        }

        try
        {
            var info = GetVersionInformation();

            var newVersion = info.AutoUpdateVersion;

            if (info.WebVersion > newVersion)
            {
                newVersion = info.WebVersion;
            }

            if (newVersion == null)
            {
                return (false, null);
            }

            var current = new Version(ApplicationManager.Version);

            return (newVersion > current, newVersion);
        }
        catch (Exception e)
        {
            LogManager.LogDebug(e);
            return (false, null);
        }
    }

    private static VersionInformationResult GetVersionInformation()
    {
        var versionInformation = new VersionInformationResult();

        return versionInformation;
    }


    /// <summary>
    /// Inserts the running version at the head of the history and saves it, returning true, the
    /// first time that version runs. Later runs of the same version return false. Example: history
    /// [5.0] running 5.1 saves [5.1, 5.0]; running 5.1 again returns false.
    /// </summary>
    public static bool UpdateHistory()
    {
        UpdateHistory fileHistory = GetUpdateHistory();

        if (fileHistory == null)
        {
            fileHistory = new UpdateHistory();
        }

        UpdateHistoryItem lastUpdateHistory = null;

        if (fileHistory.Items.Length > 0)
        {
            lastUpdateHistory = fileHistory.Items.First();
        }

        if (lastUpdateHistory == null || lastUpdateHistory.Version != ApplicationManager.Version)
        {
            fileHistory.ItemList.Insert(0, new UpdateHistoryItem(ApplicationManager.Version, DateTime.Now));
            SerializationManager.SaveObjectToFile(FileManager.UpdateHistoryFileName, fileHistory);
            return true;
        }
        return false;
    }
}
