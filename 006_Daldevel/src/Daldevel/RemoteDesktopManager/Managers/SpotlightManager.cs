/*
 * Publishes the user's entries to the macOS Spotlight index and acts when one is picked from
 * search results. LoadItemInSpotlight gathers the engine's connections, plus private ones when the
 * user engine is ready. It skips non-launchable types, builds one searchable item per entry keyed
 * by its ID, and indexes them. The built items stay in a static list so that UnlockApplication can
 * re-index them without rebuilding. LockApplication removes the app's domain from the index, and
 * ContinueUserActivity reads the ID back to open or reveal the entry.
 */
using CoreSpotlight;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Foundation;

namespace Daldevel.RemoteDesktopManager.Managers;

/// <summary>
/// Service managing the macOS spotlight intents.
/// </summary>
public class SpotlightManager
{
    /// <summary>
    /// List of CSSearchableItem containing all connections entries.
    /// </summary>
    static private List<CSSearchableItem> searchableItems = new ();

    /// <summary>
    /// Continue user activity received from the operating system. This function will perform the action from the user.
    /// </summary>
    /// <param name="engine">An instance of <see cref="ConnectionEngine"/> assigned to this instance.</param>
    /// <param name="userActivity">The user activity received from the system.</param>
    public static void ContinueUserActivity(ConnectionEngine engine, NSUserActivity userActivity)
    {
        // Spotlight returns the item's unique identifier, which LoadItemInSpotlight set to the
        // connection ID, under this user-info key; a null UserInfo leaves value null, so nothing
        // happens.
        var value = userActivity.UserInfo?["kCSSearchableItemActivityIdentifier"].Description;
        
        if (!string.IsNullOrEmpty(value))
        {
            var connection = engine.FindConnection(value);
            if (UIService.ViewMode != ViewMode.Standard)
            {
                UIService.ViewMode = ViewMode.Standard;
            }
            
            if (RepositoryManager.IsSupported(engine))
            {
                // The chosen entry may belong to a repository other than the current one, so the
                // switch happens before the entry is opened.
                if (!RepositoryManager.IsCurrentRepository(engine.DataSource.ID.ToString(), connection.RepositoryID))
                {
                    RepositoryManager.ChangeRepository(engine, new Guid(connection.RepositoryID));
                }
            }
            
            // Credential entries whose password may be viewed show the password; every other case,
            // including credentials that cannot be viewed, is opened in Run mode.
            if (connection.ConnectionType == ConnectionType.Credential && ActionService.CanViewPassword(engine, connection, true))
            {
                ActionService.ViewPassword(engine, connection);
            }
            else
            {
                ActionService.OpenConnection(engine, connection, new OpenConnectionParameter(OpenConnectionMode.Run));
            }
        }
    }

    /// <summary>
    /// Load each connection inside the spotlight intent.
    /// </summary>
    /// <param name="engine">An instance of <see cref="ConnectionEngine"/> assigned to this instance.</param>
    public static async void LoadItemInSpotlight(ConnectionEngine engine)
    {
        // The cached list is replaced on each load so that entries removed since the previous load
        // are not re-indexed later by UnlockApplication.
        searchableItems = [];

        List<Connection> connections = [];
        connections.AddRange(engine.Connections);

        if (engine.UserEngine.IsReady)
        {
            // Private entries are added only when the user engine is ready; otherwise only the
            // engine's shared connections are indexed.
            connections.AddRange(PrivateConnectionManager.GetConnections(engine));
        }

        // Clearing the index, filtering and building the items run on a background task; because
        // the method is async void, callers do not wait for it.
        await Task.Run
        (
            () =>
            {
                // Clears all of the app's items from the default index before the fresh set is
                // added; a failure is only logged.
                CSSearchableIndex.DefaultSearchableIndex.DeleteAll
                (
                    (error) => 
                    {
                        if (error is not null) 
                        {
                            LogManager.LogSilentError($"{error.LocalizedDescription} {error.LocalizedFailureReason}");
                        }
                    }
                );

                foreach (var connection in connections)
                {
                    // Groups, dynamic groups, documents, contacts, web pages, unknown and the
                    // other listed types get no Spotlight item.
                    var isSpotlightWorthy = connection.ConnectionType 
                        != ConnectionType.Group &&
                        connection.ConnectionType != ConnectionType.DynamicGroup &&
                        connection.ConnectionType != ConnectionType.Document &&
                        connection.ConnectionType != ConnectionType.Contact &&
                        connection.ConnectionType != ConnectionType.Online &&
                        connection.ConnectionType != ConnectionType.Zoho &&
                        connection.ConnectionType != ConnectionType.SSHAgent &&
                        connection.ConnectionType != ConnectionType.PasswordList &&
                        connection.ConnectionType != ConnectionType.RemoteDesktopManager &&
                        connection.ConnectionType != ConnectionType.Unknown &&
                        connection.ConnectionType != ConnectionType.WebPage;
                    
                    if (isSpotlightWorthy)
                    {
                        var attributes = new CSSearchableItemAttributeSet
                        {
                            Title = connection.Name,
                            ContentDescription = ConnectionManager.GetConnectionPath(engine, connection),
                        };
                        
                        // The connection ID becomes the unique identifier that
                        // ContinueUserActivity resolves back to the entry, and the domain string
                        // is the one LockApplication deletes by. DistantFuture keeps the items
                        // from expiring.
                        var item = new CSSearchableItem
                        (
                            connection.ID.ToString(), 
                            "com.daldevel.remotedesktopmanager", 
                            attributes
                        )
                        {
                            ExpirationDate = NSDate.DistantFuture
                        };
                        
                        searchableItems.Add(item);
                    }
                }

                // The index call is passed through ThreadManager.Invoke with an array copy of the
                // built list.
                ThreadManager.Invoke(
                    () => 
                    {
                        CSSearchableIndex.DefaultSearchableIndex.Index(
                            searchableItems.ToArray(), 
                            (error) => 
                            {
                                if (error is not null) 
                                {
                                    LogManager.LogSilentError($"{error.LocalizedDescription} {error.LocalizedFailureReason}");
                                }
                            });
                    }
                );
            }
        );
    }

    /// <summary>
    /// Lock the application will force the removal of all connection inside the spotlight.
    /// </summary>
    public static void LockApplication()
    {
        // Removes every item in the app's domain, while searchableItems is kept so that
        // UnlockApplication can restore it; the returned task is not awaited.
        CSSearchableIndex.DefaultSearchableIndex.DeleteWithDomainAsync(["com.daldevel.remotedesktopmanager"]);
    }

    /// <summary>
    /// Unlock the application will force the loading of all connection inside the spotlight.
    /// </summary>
    public static void UnlockApplication()
    {
        // Re-indexes the items cached by the last LoadItemInSpotlight without rereading
        // connections; before any load the list is empty and nothing is added.
        CSSearchableIndex.DefaultSearchableIndex.Index(
            searchableItems.ToArray(), 
            (error) => 
            {
                if (error is not null) 
                {
                    LogManager.LogSilentError($"{error.LocalizedDescription} {error.LocalizedFailureReason}");
                }
            });
    }
}
