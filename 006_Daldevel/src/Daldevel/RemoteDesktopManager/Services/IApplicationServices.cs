namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IUpdateService
    {
    }

    public interface IErrorService
    {
    }

    public interface IConsoleService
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

    public interface IApplicationService
    {
    }

    public interface IDataSourceService
    {
    }
}
