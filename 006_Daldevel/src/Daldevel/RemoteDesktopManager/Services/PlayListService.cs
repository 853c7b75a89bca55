/*
 * Exposes playlist management through IPlayListService: listing, saving, editing, cloning,
 * deleting, default selection, opening, closing and script runs are all forwarded to the static
 * PlayListManager. Two fixed identifiers are supplied as constant strings. The class has no
 * fields, so the empty constructor only makes it creatable.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;


namespace Daldevel.RemoteDesktopManager.Services
{
    public class PlayListService : IPlayListService
    {
        public PlayListService()
        {

        }

        public string ServiceName => nameof(PlayListService);

        /// <summary>
        /// Fixed name for the last-opened tab playlist; each get returns the same literal.
        /// </summary>
        public string LastOpenedTabPlayListName => "LastOpened";

        /// <summary>
        /// A fixed GUID returned as a string, not a Guid value, so comparisons against it are text
        /// comparisons of this upper-case form unless the caller ignores case.
        /// </summary>
        public string NoDefaultPlayListID => "3177799C-4367-4EB7-8100-6C725091BD12";

        public void DeletePlayList(string name)
        {
            PlayListManager.DeletePlayList(name);
        }

        public ConnectionPlayList EditPlayList(ConnectionEngine engine, ConnectionPlayList playList)
        {
            return PlayListManager.EditPlayList(engine, playList);
        }

        public ConnectionPlayList[] GetPlayLists()
        {
            return PlayListManager.GetPlayLists();
        }

        /// <summary>
        /// overwrite defaults to true and is forwarded with the playlist; the bool result comes
        /// from the manager.
        /// </summary>
        public bool SavePlayList(ConnectionPlayList playList, bool overwrite = true)
        {
            return PlayListManager.SavePlayList(playList, overwrite);
        }

        public ConnectionPlayList ClonePlayList(ConnectionEngine engine, ConnectionPlayList connectionPlayList, bool resetDataSourceID)
        {
            return PlayListManager.ClonePlayList(engine, connectionPlayList, resetDataSourceID);
        }

        public void SetPlayListToDefault(string playListName)
        {
            PlayListManager.SetPlayListToDefault(playListName);
        }

        /// <summary>
        /// checkDataSource defaults to true and is forwarded along with the open mode.
        /// </summary>
        public void ExecutePlayList(ConnectionEngine engine, ConnectionPlayList playlist, OpenConnectionMode openConnectionMode, bool checkDataSource = true)
        {
            PlayListManager.ExecutePlayList(engine, playlist, openConnectionMode, checkDataSource);
        }

        public void SelectPlayList(ConnectionEngine engine, ConnectionPlayList playlist, bool isPrivate)
        {
            // Only the playlist and isPrivate are forwarded; this method does not use the engine
            // argument.
            PlayListManager.SelectPlayList(playlist, isPrivate);
        }

        public void ClosePlayList(ConnectionEngine engine, ConnectionPlayList playlist)
        {
            PlayListManager.ClosePlayList(engine, playlist);
        }

        public void ExecuteScriptAgainstPlayList(ConnectionEngine engine, ConnectionPlayList playlist, bool embedded, bool checkDataSource, Connection scriptConnection, int scriptDelay)
        {
            PlayListManager.ExecuteScriptAgainstPlayList(engine, playlist, embedded, checkDataSource, scriptConnection, scriptDelay);
        }
    }
}
