/*
 * Reads and writes one layout object, of a type the caller picks, at the path
 * FileManager.CurrentOptionLayoutFileName through SerializationManager. Load and save errors are
 * only logged, so callers never see an exception.
 */
using System;
using Daldevel.RemoteDesktopManager.Managers;
using System.IO;

namespace Daldevel.RemoteDesktopManager.Services.Managers
{
    public static class LayoutManager
    {
        public static T LoadLayout<T>()
        {
            if (File.Exists(FileManager.CurrentOptionLayoutFileName))
            {
                try
                {
                    return (T)SerializationManager.LoadObjectFromFile(FileManager.CurrentOptionLayoutFileName, typeof(T));
                }
                catch(Exception ex)
				{
					LogManager.LogSilentError(ex);
				}
            }

            // Reached when the file is absent or deserialization fails, which gives null for
            // reference types.
            return default(T);
        }

        public static void SaveLayout<T>(T obj)
        {
			try
			{
				SerializationManager.SaveObjectToFile(FileManager.CurrentOptionLayoutFileName, obj);
			}
			catch (Exception ex)
			{
				LogManager.LogSilentError(ex);
			}
        }
    }
}
