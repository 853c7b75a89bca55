/*
 * Drives the Tunnelblick app through AppleScript to connect or disconnect a named configuration
 * and then fill in its prompts. Connect runs the connect command, then fills credentials,
 * passphrase and a one-time password in that order. Each step runs only while the earlier ones
 * report success, so the first false ends the chain. Every script error is shown to the user
 * through UIService with the AppleScript message and becomes false; otherwise the script's boolean
 * result is returned.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

using Foundation;

namespace Daldevel.RemoteDesktopManager.Services;

public static class TunnelblickHelper
{
	public static bool Connect(ConnectionEngine engine, string configuration, bool autofillCredentials, string username, string password, bool autofillPassphrase, string passphrase, Connection otpOwner)
	{
		// The configuration name is escaped before it is placed inside the quoted AppleScript
		// string literal.
		NSAppleEventDescriptor result = new NSAppleScript($"tell application \"Tunnelblick\" to connect \"{configuration.Escape()}\"").ExecuteAndReturnError(out NSDictionary error);
		if (error is not null)
		{
			AppleScriptError appleScriptError = new AppleScriptError(error);
	
			UIService.ShowErrorMessage(string.Format(MsgResources.CouldNotConnectToTunnelblickConfigurationX, configuration), appleScriptError.Message);
			return false;
		}
	
		bool connected = result.BooleanValue;
	
		if (connected && autofillCredentials)
		{
			connected = AutofillCredentials(configuration, username, password);
		}
	
		if (connected && autofillPassphrase)
		{
			connected = AutofillPassphrase(configuration, passphrase);
		}
	
		// The OTP is filled only when an owner is given and OtpHelper reports that it uses OTP. If
		// generation does not succeed, connected keeps its earlier value and no code is typed.
		if (connected && otpOwner is not null && OtpHelper.UsesOTP(engine, otpOwner))
		{
			OtpResult otpResult = OtpHelper.Generate(engine, otpOwner, true);
	
			if (otpResult.Status == OTPResultStatus.Success)
			{
				connected = AutofillOTP(configuration, otpResult.Code);
			}
		}
		
		return connected;
	}
	
	public static bool Disconnect(string configuration)
	{
		NSAppleEventDescriptor result = new NSAppleScript($"tell application \"Tunnelblick\" to disconnect \"{configuration.Escape()}\"").ExecuteAndReturnError(out NSDictionary error);
		if (error is not null)
		{
			AppleScriptError appleScriptError = new AppleScriptError(error);
	
			UIService.ShowErrorMessage(string.Format(MsgResources.CouldNotDisconnectTunnelblickConfigurationX, configuration), appleScriptError.Message);
			return false;
		}
		
		return result.BooleanValue;
	}
	
	private static bool AutofillCredentials(string configuration, string username, string password)
	{
		// The embedded script is a format template. Placeholder {0} receives 5, and the escaped
		// configuration, username and password fill {1} to {3}.
		string script = ManifestManager.GetText("Daldevel.RemoteDesktopManager.Resources.Scripts.TunnelblickCredentialsFill.script");
		NSAppleEventDescriptor result =  new NSAppleScript(string.Format(script, 5, configuration.Escape(), username.Escape(), password.Escape())).ExecuteAndReturnError(out NSDictionary error);
		
		if (error is not null)
		{
			AppleScriptError appleScriptError = new AppleScriptError(error);
	
			UIService.ShowErrorMessage(MsgResources.FailedToAutofillTunnelblickSession, appleScriptError.Message);
			return false;
		}
		
		return result.BooleanValue;
	}
	
	private static bool AutofillOTP(string configuration, string otp)
	{
		// Uses the same template pattern as the credentials fill, with the escaped one-time code
		// as the last argument.
		NSAppleEventDescriptor result = new NSAppleScript(string.Format(ManifestManager.GetText("Daldevel.RemoteDesktopManager.Resources.Scripts.TunnelblickOTPFill.script"), 5, configuration.Escape(), otp.Escape())).ExecuteAndReturnError(out NSDictionary error);
		if (error is not null)
		{
			AppleScriptError appleScriptError = new AppleScriptError(error);
	
			UIService.ShowErrorMessage(MsgResources.FailedToAutofillTunnelblickSession, appleScriptError.Message);
			return false;
		}
		
		return result.BooleanValue;
	}
	
	private static bool AutofillPassphrase(string configuration, string passphrase)
	{
		// Uses the same pattern again with the escaped passphrase. A failure here shows the same
		// generic autofill error message.
		NSAppleEventDescriptor result = new NSAppleScript(string.Format(ManifestManager.GetText("Daldevel.RemoteDesktopManager.Resources.Scripts.TunnelblickPassphraseFill.script"), 5, configuration.Escape(), passphrase.Escape())).ExecuteAndReturnError(out NSDictionary error);
		if (error is not null)
		{
			AppleScriptError appleScriptError = new AppleScriptError(error);
	
			UIService.ShowErrorMessage(MsgResources.FailedToAutofillTunnelblickSession, appleScriptError.Message);
			return false;
		}
		
		return result.BooleanValue;
	}
}
