namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Keeps the parts of an entry that are not saved, to put them back on a copy read from its saved form.
    /// </summary>
    public class ConnectionSubData
    {
        private readonly TempConnectionData tempConnectionData;

        public ConnectionSubData(Connection connection)
        {
            tempConnectionData = connection.TempConnectionData;
        }

        public void Restore(Connection connection)
        {
            connection.TempConnectionData = tempConnectionData;
        }
    }
}
