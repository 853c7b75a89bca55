/*
 * Camera queries answer with fixed values: ContainsCameraID reports false for every input, and
 * GetConnectedCameras wraps an empty string without querying any device.
 */
using System;
using Daldevel.Utils;

namespace Daldevel.RemoteManagement
{
    public static class WmiManager
    {
        #region Methods

        public static bool ContainsCameraID(string ids)
        {
            return false;
        }

        internal static String[] GetConnectedCameras()
        {
            return string.Empty.ToSingleArray();
        }

        #endregion Methods
    }
}
