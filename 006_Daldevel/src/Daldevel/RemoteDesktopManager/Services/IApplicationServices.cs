/*
 * Declares nine service interfaces that have no members, so each one is only a type, such as a key
 * under which ServiceContainer registers and resolves an implementation.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IUpdateService
    {
    }

    public interface IErrorService
    {
    }

    public interface ITrackingService
    {
    }

    public interface ITrayNotifierService
    {
    }

    public interface ISystemService
    {
    }

    public interface IShortcutService
    {
    }

    public interface IDataSourceService
    {
    }

    public interface IApplicationService
    {
    }

    public interface IConsoleService
    {
    }
}
