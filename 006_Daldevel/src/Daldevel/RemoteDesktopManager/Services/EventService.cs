/*
 * Serves connection event checks and the before-connect, init and after-connect hooks through
 * IEventService by passing each call straight to the static EventManager. It keeps no state, so
 * call order is whatever callers and EventManager impose.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
	using Business;
	using Daldevel.RemoteDesktopManager.Managers;

	public class EventService: IEventService
	{
		public string ServiceName => "EventService";

		public void CheckEventSecurityWarning(ConnectionEngine engine, Connection connection) => EventManager.CheckEventSecurityWarning(engine, connection);

		public bool ContainsRiskyEvent(Connection connection) => EventManager.ContainsRiskyEvent(connection);

		public RiskyEvents RiskyEventsSettings(ConnectionEngine engine) => EventManager.RiskyEventsSettings(engine);

		public bool ExecuteOnAfterConnect(ConnectionEngine engine, Connection connection) => EventManager.ExecuteOnAfterConnect(engine, connection);

		/// <summary>
		/// Unlike the other hooks, this one also passes an OpenSessionComment prompt through to the
		/// manager.
		/// </summary>
		public bool ExecuteOnBeforeConnect(ConnectionEngine engine, Connection connection, OpenSessionComment prompt) => EventManager.ExecuteOnBeforeConnect(engine, connection, prompt);

		public bool ExecuteOnConnectionInit(ConnectionEngine engine, Connection connection) => EventManager.ExecuteOnConnectionInit(engine, connection);
	}
}
