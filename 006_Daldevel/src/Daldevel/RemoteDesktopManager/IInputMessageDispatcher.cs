/*
 * Contract for sending a batch of INPUT records and getting back a uint result.
 */
namespace Daldevel.RemoteDesktopManager;

public interface IInputMessageDispatcher
{
    uint DispatchInput(INPUT[] inputs);
}
