using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
	/// <summary>
	/// The members of SyncTypeManager.cs that the entry-type catalogue and SyncTypeService read, before the whole file comes in; its Load
	/// registers the synchronizer kinds, so that until then none is registered. They give way to that file's.
	/// </summary>
	public static partial class SyncTypeManager
	{
		private static bool synched;
		private static int tickCount;
		private static readonly List<SyncTypeDescriptor> descriptors = new List<SyncTypeDescriptor>();

		public static SyncTypeDescriptor[] Descriptors => descriptors.ToArray();

		public static SyncTypeDescriptor Find(ConnectionEngine engine, SyncConnectionType connectionType, string connectionSubType)
		{
			EngineCurrencyManager.AssertNotNull(ref engine, true);

			var descriptor = engine.Descriptor.FindSyncConnectionType(connectionType, connectionSubType);

			if (descriptor != null)
				return descriptor;

			foreach (var item in descriptors)
			{
				if (item.ConnectionType == connectionType && StringUtils.NullToEmpty(item.SubType).Equals(StringUtils.NullToEmpty(connectionSubType), StringComparison.OrdinalIgnoreCase))
				{
					var desc = item.NewInstance(engine);
					engine.Descriptor.AddSyncConnectionType(connectionType, connectionSubType, desc);

					return desc;
				}
			}

			return null;
		}

		public static string GetTypeID(SyncConnectionType connectionType, string connectionSubType)
		{
			if (string.IsNullOrEmpty(connectionSubType))
			{
				return "Sync" + connectionType.ToString();
			}

			return "Sync" + connectionType.ToString() + connectionSubType;
		}

		public static void Reset()
		{
			synched = false;
			tickCount = 0;
		}
	}
}
