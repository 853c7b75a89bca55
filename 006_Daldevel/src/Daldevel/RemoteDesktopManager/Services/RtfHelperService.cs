/*
 * Wraps the static RtfHelper so that conversion from RTF to text and from text to RTF can be
 * reached as IRtfHelperService; both methods return the helper's result unchanged.
 */
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class RtfHelperService : IRtfHelperService
    {
        public string ServiceName
        {
            get { return "RtfHelperService"; }
        }

        public string ToText(string rtf)
        {
            return RtfHelper.ToText(rtf);
        }

        public string ToRtf(string input)
        {
            return RtfHelper.ToRtf(input);
        }
    }
}
