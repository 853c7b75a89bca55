/*
 * Launches ISL Light from its app bundle with "--" switches built from the add-on's XML
 * parameters. Silent mode, user name and password are always sent. A proxy host, auto-close and a
 * connect mode are added depending on the configuration, and the free-form OtherParameters come
 * last. In ConnectTo mode, the computer password comes from the plain field or else the encrypted
 * one. If a prompt is required and neither field has a value, the launch is stopped with a
 * warning.
 */
using System;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Services.AddOn
{
	public class ISLLightAddOnConnector : BaseSessionAddOnOptionalConnector
	{
		private const string APPLICATION_EXECUTABLE = "Contents/MacOS/isllight";

		public override ExternalConnectionAddOnResult ConnectExternal(string parameters, Connection session)
		{
			var executablePath = InstallationPathService.GetFullPathForApplication("ISL Light");

			if (string.IsNullOrEmpty(executablePath) || executablePath.Trim().Length == 0 || executablePath.Contains(".Trash"))
			{
				UIService.ShowWarningMessage(AddOnResources.msgUnableToFindISLLightExecutable, logException: false);
				return null;
			}

			var path = Path.Combine(executablePath, APPLICATION_EXECUTABLE);

			if (!File.Exists(path))
			{
				UIService.ShowWarningMessage(AddOnResources.msgUnableToFindISLLightExecutable, logException: false);
				return null;
			}

			var cfg = ISLLightConfiguration.FromXml(parameters);

			var argBuilder = new ProcessArgumentBuilder("--");

			// Switch names end in a space, which puts the space between the switch and any value
			// that follows.
			argBuilder.AddSwitch("silent ");
			// The user name and password are added even when empty, so an empty quoted value is
			// still passed.
			argBuilder.AddSwitchAndValue("username ", ProcessArgumentBuilder.QuoteString(cfg.UserName));
			argBuilder.AddSwitchAndValue("password ", ProcessArgumentBuilder.QuoteString(cfg.Password));

			// The proxy is passed only when the override is on and ServerAddress parses as an
			// absolute URI. Only its Host part is used, so the scheme, port and path are dropped.
			// An address with no scheme fails the parse and sends no proxy.
			if (cfg.OverrideProxyServerAddress && Uri.TryCreate(cfg.ServerAddress, UriKind.Absolute, out var url))
			{
				argBuilder.AddSwitchAndValue("proxy-address ", ProcessArgumentBuilder.QuoteString(url.Host));
			}

			if (cfg.AutomaticallyClose)
			{
				argBuilder.AddSwitch("auto-close ");
			}

			// A ConnectMode that is neither GetCode nor ConnectTo adds no mode switch.
			switch (cfg.ConnectMode)
			{
				case ISLLightConfiguration.ISLConnectMode.GetCode:
					argBuilder.AddSwitch("get-code ");
					break;
				case ISLLightConfiguration.ISLConnectMode.ConnectTo:
					{
						if (cfg.UseComputerNameAsSearchString)
						{
							argBuilder.AddSwitch("connect-search ", ProcessArgumentBuilder.QuoteString(cfg.ComputerName));
						}
						else
						{
							argBuilder.AddSwitch("connect ", ProcessArgumentBuilder.QuoteString(cfg.ComputerUID));
						}
						// A non-empty plain password wins. Otherwise the encrypted field is used
						// as it is, with no decryption here.
						var pass = !string.IsNullOrEmpty(cfg.ComputerPassword) ? cfg.ComputerPassword : cfg.ComputerPasswordEncrypted;
						// When PromptComputerPassword is false and both fields are empty, the
						// computer-password switch is still added, with an empty quoted value.
						if (cfg.PromptComputerPassword && string.IsNullOrEmpty(pass))
						{
							UIService.ShowWarningMessage(AddOnResources.ComputerPasswordIsRequired, logException: false);
							return null;
						}
						argBuilder.AddSwitch("computer-password ", ProcessArgumentBuilder.QuoteString(pass));
					}
					break;
			}

			// OtherParameters is added last, without any emptiness check.
			argBuilder.AddValue(cfg.OtherParameters);

			try
			{
				return BaseSessionAddOnOptionalConnector.Start(path, argBuilder.ToString());
			}
			catch (Exception)
			{
				return null;
			}
		}

		public override ISessionEditorUserControl CreateEditor()
		{
			return null;
		}
	}
}
