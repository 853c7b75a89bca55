namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// How an opened session shows that it is recorded, as the options say.
    /// </summary>
    public class BusinessSessionRecordingParameters
    {
        public SessionRecordingVisualIndicatorMode VisualIndicatorMode { get; set; }

        public static BusinessSessionRecordingParameters Get()
        {
            return new BusinessSessionRecordingParameters { VisualIndicatorMode = RemoteDesktopManager.Managers.OptionManager.Options.SessionRecordingVisualIndicatorMode };
        }
    }
}
