/*
 * Declares four session service interfaces, each empty, with no members.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IPingService
    {
    }

    public interface IPortService
    {
    }

    public interface ISendKeyService
    {
    }

    public interface IEventService
    {
    }
}
