/*
 * Sends keystrokes for ISendKeyService callers along two routes. The single-string Send goes
 * straight to Windows Forms SendKeys.Send, and every other method forwards its arguments unchanged
 * to SendKeyManager.
 */
using System;
using System.Windows.Forms;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class SendKeyService : ISendKeyService
    {
        public String ServiceName
        {
            get { return "SendKeyService"; }
        }

        public void Send(string keys)
        {
            // SendKeys.Send uses the Windows Forms key-string syntax, in which characters such as
            // +, ^, %, ~ and braces are special, so literal text containing them has to be escaped
            // by the caller.
            SendKeys.Send(keys);
        }

        public void Send(ConnectionEngine engine, string sequence, int delay, int commandDelay, Connection connection, bool includePassword)
        {
            SendKeyManager.Send(engine, sequence, delay, commandDelay, connection, includePassword);
        }

        public void SendEnter()
        {
            SendKeyManager.SendEnter();
        }

        public void SendFocusPreviousWindows()
        {
            SendKeyManager.SendFocusPreviousWindows();
        }

        public void SendToTerminal(ConnectionEngine engine, TerminalMacro[] terminalMacros, int delay, Connection connection, bool includePassword, IBaseEmbeddedView embeddedView = null)
        {
            SendKeyManager.SendToTerminal(engine, terminalMacros, delay, connection, includePassword, embeddedView);
        }
    }
}
