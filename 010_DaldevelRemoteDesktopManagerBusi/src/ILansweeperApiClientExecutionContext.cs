/*
 * Defines the host callbacks a Lansweeper API client uses to report errors, either to the user or
 * silently.
 */
using System;

namespace Daldevel.RemoteDesktopManager.Business
{
   public interface ILansweeperApiClientExecutionContext
   {
     void ShowErrorMessage(string message);
     void LogSilentErrorWithoutErrorHandling(System.Exception e);      
   }
}
