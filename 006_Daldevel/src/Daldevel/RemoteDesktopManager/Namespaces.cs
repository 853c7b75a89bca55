// Namespaces that the app's files import before any of their types is in the build.
namespace Daldevel.RemoteDesktopManager.Data
{
}

namespace Daldevel.RemoteDesktopManager.DataSources
{
}

namespace Daldevel.RemoteDesktopManager.Entries
{
}

namespace Core
{
}

namespace Daldevel.Images
{
}

namespace Daldevel.RemoteDesktopManager.Data.Database
{
}

namespace Daldevel.Utils.Log
{
}
