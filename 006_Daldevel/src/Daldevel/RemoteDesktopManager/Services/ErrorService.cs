/*
 * Exposes error handling as an IErrorService instance by forwarding every call, unchanged, to the
 * static ErrorManager. The class keeps no state of its own, so any two instances behave alike and
 * ErrorManager decides every result.
 */
namespace Daldevel.RemoteDesktopManager.Services
{
	using System;
	using Business;
	using Daldevel.RemoteDesktopManager.Managers;

	public class ErrorService: IErrorService
	{
		public string ServiceName => "ErrorService";

		public T AsException<T>(Exception exception, params string[] messages) where T : Exception => ErrorManager.AsException<T>(exception, messages);

		public string BuildErrorDetails(Exception parametersException) => ErrorManager.BuildErrorDetails(parametersException);

		/// <summary>
		/// showPrompt defaults to true only for callers that hold the object as ErrorService. A
		/// call through IErrorService takes that interface's default instead, because C# binds
		/// default values at compile time.
		/// </summary>
		public bool HandleError(Exception exception, bool showPrompt = true) => ErrorManager.HandleError(exception, showPrompt);

		public string GetErrorReportContent(string content, bool includeDiagnostic, string details = null) => ErrorManager.GetErrorReportContent(content, includeDiagnostic, details);

		public bool IsException<T>(Exception exception, params string[] messages) where T : Exception => ErrorManager.IsException<T>(exception, messages);

		public bool IsSqlConnectionTypeException(Exception exception) => ErrorManager.IsSqlConnectionTypeException(exception);

		public bool IsSQLException(Exception exception, params int[] errorCodes) => ErrorManager.IsSQLException(exception, errorCodes);

		public bool IsSQLException(Exception exception, params string[] messages) => ErrorManager.IsSQLException(exception, messages);
	}
}
