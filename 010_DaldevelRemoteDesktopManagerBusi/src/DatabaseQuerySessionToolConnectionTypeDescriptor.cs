/*
 * Describes the database query session tool by passing DatabaseQuery to its base, with no
 * overrides.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DatabaseQuerySessionToolConnectionTypeDescriptor : SessionToolConnectionTypeDescriptor
    {
        public DatabaseQuerySessionToolConnectionTypeDescriptor()
            : base(SessionToolConnectionType.DatabaseQuery)
        {
        }
    }
}
