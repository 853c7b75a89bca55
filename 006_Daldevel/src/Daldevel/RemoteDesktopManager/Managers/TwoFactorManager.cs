using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The second factors that this platform supports, each through its registered descriptor; a kind without a
    /// descriptor is not supported and never passes.
    /// </summary>
    public static class TwoFactorManager
    {
        private static readonly List<BaseTwoFactorDescriptor> descriptors = new List<BaseTwoFactorDescriptor>();

        public static BaseTwoFactorDescriptor[] Descriptors => descriptors.ToArray();

        public static void EditDataSourceMFA(BaseConnectionDataSource dataSource)
        {
            var descriptor = Find(dataSource.GetResolvedTwoFactorInfo().AuthenticationType) ?? descriptors.FirstOrDefault();
            if (descriptor == null)
            {
                Kernel.UIService.ShowWarningMessage("No second factor is supported on this platform.");
                return;
            }

            descriptor.Edit(dataSource);
        }

        public static BaseTwoFactorDescriptor Find(TwoFactorAuthenticationType authenticationType)
        {
            return descriptors.FirstOrDefault(d => d.AuthenticationType == authenticationType);
        }

        public static BaseTwoFactorDescriptor FindByName(string name)
        {
            return descriptors.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static void Register(BaseTwoFactorDescriptor descriptor)
        {
            descriptors.Add(descriptor);
        }

        public static bool Validate(ConnectionEngine engine, TwoFactorInfo info)
        {
            var descriptor = Find(info.AuthenticationType);
            if (descriptor == null)
            {
                LogManager.LogError($"{nameof(TwoFactorManager)}: the second factor {info.AuthenticationType} is not supported on this platform.");
                return false;
            }

            return descriptor.Validate(engine, info);
        }

        /// <summary>
        /// The data source checks the second factor itself, on this computer.
        /// </summary>
        public static bool ValidateDataSourceMode(ConnectionEngine engine, TwoFactorInfo info)
        {
            return Validate(engine, info);
        }

        /// <summary>
        /// The data source's server checks the second factor; no such server answers here, so nothing passes.
        /// </summary>
        public static bool ValidateServerMode(TwoFactorInfo info)
        {
            LogManager.LogError($"{nameof(TwoFactorManager)}: no server checks the second factor {info.AuthenticationType}.");
            return false;
        }
    }
}
