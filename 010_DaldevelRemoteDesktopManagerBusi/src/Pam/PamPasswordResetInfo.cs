/*
 * The password reset schedule of a lifecycle policy: its mode, a frequency counted in units, and
 * an optional date and time that is null when unset.
 */
using System;
using Daldevel.Server.Managers.Pam.Enums;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class PamPasswordResetInfo
    {
        public ResetPasswordScheduleMode ScheduleMode { get; set; }

        public PamResetPasswordFrequencyUnit ScheduleFrequencyUnit { get; set; }

        public int ScheduleFrequency { get; set; }

        public DateTime? ScheduleAtDateTime { get; set; }
    }
}
