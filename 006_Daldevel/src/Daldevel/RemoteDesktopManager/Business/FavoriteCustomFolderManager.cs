/*
 * Custom folder manager for favorites that hands folder storage to FavoriteManager. Find returns
 * the first favorite folder whose ID list contains the connection's ID, compared as strings
 * ignoring case. The add and delete operations persist folders through SaveFavoriteFolders.
 */
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business;

public class FavoriteCustomFolderManager : CustomFolderManager
{

    public override ICustomConnectionFolder[] Folders => FavoriteManager.Folders;

    public override ICustomConnectionFolder Find(Connection connection)
    {
        if (connection is null)
        {
            return null;
        }

        var folders = FavoriteManager.Folders;
        var connectionId = connection.ID.ToString();

        // If an ID appears in several folders, the first match wins; the method returns null when
        // no folder holds the ID.
        foreach (var folder in folders)
        {
            if (folder.IDs.Contains(connectionId, StringComparer.CurrentCultureIgnoreCase))
            {
                return folder;
            }
        }

        return null;
    }

    public void AddFolder(ConnectionEngine engine, string currentGroup, string name)
    {
        FavoriteManager.AddFolder(currentGroup, name);
        FavoriteManager.SaveFavoriteFolders(engine);
    }

    public bool DeleteFolder(ConnectionEngine engine, string customFolderName)
    {
        // Folders are saved only when the delete reports success.
        if (!FavoriteManager.DeleteFolder(customFolderName, null, false))
        {
            return false;
        }

        FavoriteManager.SaveFavoriteFolders(engine);
        return true;
    }
}
