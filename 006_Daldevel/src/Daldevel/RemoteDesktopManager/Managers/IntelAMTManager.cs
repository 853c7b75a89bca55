/*
 * Sends power and boot commands to an Intel AMT endpoint as WS-Management SOAP messages over HTTP
 * or HTTPS with Digest authentication. RequestPowerStateChange resolves the host and splits a
 * combined request such as "reset to CD-ROM" into a base power state and a boot option. Under a
 * wait-progress UI it first calls SetPowerOptions, which posts three boot-configuration messages,
 * and then posts the power-state change. Every message goes through PostData, and AmtConfiguration
 * supplies the scheme, port and URI from the TLS option.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// This class contains methods to manage intel amt power
    /// </summary>
    public static class IntelAMTManager
    {
        #region Class Members

        /// <summary>
        /// As written this returns true unconditionally, so the guard in RequestPowerStateChange
        /// never exits early.
        /// </summary>
        public static bool IsIntelAMTSupport()
        {
            return true;
        }


        public static void RequestPowerStateChange(ConnectionEngine engine, Connection connection, PowerState requestedState, string commandText)
        {
            if (!IsIntelAMTSupport())
                return;

            // The engine is passed by ref, so this call may replace the reference before GetHost
            // reads it.
            EngineCurrencyManager.AssertNotNull(ref engine);

            string host = ConnectionTypeManager.GetHost(engine, connection);

            // The message text comes from a resource format string, with commandText filling its
            // placeholder.
            string message = string.Format(MsgResources.IntelAMTSendingCommand, commandText);

            // The connection work is handed to ShowWaitProgress as a delegate, together with the
            // message to display.
            UIService.ShowWaitProgress(message, () =>
            {
                // None stays in place for any state not listed below, so plain power states are
                // sent unchanged and the boot settings are reset to no override.
                PowerOption powerOption = PowerOption.None;

                // Each of the eight combined states is split into a base state (PowerOn or Reset)
                // and a boot option. For example, ResetToCdRom becomes Reset with BootToCDRom.
                // This reassigns the captured requestedState, and the payload below reads that new
                // value.
                switch (requestedState)
                {
                    case PowerState.PowerToBios:
                        requestedState = PowerState.PowerOn;
                        powerOption = PowerOption.BootToBios;
                        break;
                    case PowerState.ResetToBios:
                        requestedState = PowerState.Reset;
                        powerOption = PowerOption.BootToBios;
                        break;
                    case PowerState.PowerToFloppy:
                        requestedState = PowerState.PowerOn;
                        powerOption = PowerOption.BootToFloppy;
                        break;
                    case PowerState.ResetToFloppy:
                        requestedState = PowerState.Reset;
                        powerOption = PowerOption.BootToFloppy;
                        break;
                    case PowerState.PowerToCdRom:
                        requestedState = PowerState.PowerOn;
                        powerOption = PowerOption.BootToCDRom;
                        break;
                    case PowerState.ResetToCdRom:
                        requestedState = PowerState.Reset;
                        powerOption = PowerOption.BootToCDRom;
                        break;
                    case PowerState.PowerToPxe:
                        requestedState = PowerState.PowerOn;
                        powerOption = PowerOption.BootToPxe;
                        break;
                    case PowerState.ResetToPxe:
                        requestedState = PowerState.Reset;
                        powerOption = PowerOption.BootToPxe;
                        break;
                }


                // The TLS flag comes from the global options rather than the connection, so it
                // picks both the scheme and the port (see GetPort) for every host.
                var configuration = new AmtConfiguration(host, connection.Intel.Username, connection.Intel.Password, OptionManager.Options.AMTWebSecurityType == IntelAMTWebSecurityType.Tls);

                try
                {
                    // The boot settings are posted before the power change so they are already in
                    // place when the machine starts. If any of them throws a WebException, the
                    // power request is never sent.
                    SetPowerOptions(configuration, powerOption);

                    // The requested state is written into the PowerState element as its integer
                    // enum value. The target is the computer system selected by CreationClassName
                    // and Name.
                    string payload = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:a=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\" xmlns:w=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\" xmlns=\"http://www.w3.org/2003/05/soap-envelope\"><Header><a:Action>http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService/RequestPowerStateChange</a:Action><a:To>{configuration.GetUri("wsman")}</a:To><w:ResourceURI>http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService</w:ResourceURI><a:MessageID>542</a:MessageID><a:ReplyTo><a:Address>http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous</a:Address></a:ReplyTo><w:OperationTimeout>PT60S</w:OperationTimeout></Header><Body><r:RequestPowerStateChange_INPUT xmlns:r=\"http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService\"><r:PowerState>{(int)requestedState}</r:PowerState><r:ManagedElement><Address xmlns=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\">http://schemas.xmlsoap.org/ws/2004/08/addressing</Address><ReferenceParameters xmlns=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\"><ResourceURI xmlns=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\">http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_ComputerSystem</ResourceURI><SelectorSet xmlns=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\"><Selector Name=\"CreationClassName\">CIM_ComputerSystem</Selector><Selector Name=\"Name\">ManagedSystem</Selector></SelectorSet></ReferenceParameters></r:ManagedElement></r:RequestPowerStateChange_INPUT></Body></Envelope>";
                
                    // The response text returned by PostData is not used here. Success means only
                    // that no exception was thrown.
                    PostData(configuration, payload);
                }
                catch (WebException ex)
                {
                    // Only WebException is caught, including one rethrown from PostData. Any other
                    // exception leaves the delegate.
                    UIService.ShowErrorMessage(ex.Message);
                }

            });
        }

        /// <summary>
        /// Posts one SOAP envelope to the "wsman" path and returns the whole response body as a
        /// string. A WebException from the response is logged and rethrown.
        /// </summary>
        private static string PostData(AmtConfiguration configuration, string payload)
        {
            var myCredentialCache = new CredentialCache();
            var uri = configuration.GetUri(string.Empty);
            var networkCredential = new NetworkCredential(configuration.Username, configuration.Password);
            // Only the Digest scheme is offered, so the server must challenge with Digest for
            // these credentials to be sent.
            myCredentialCache.Add(uri, "Digest", networkCredential);

            var myHttpWebRequest = (HttpWebRequest)WebRequest.Create(configuration.GetUri("wsman"));
            myHttpWebRequest.Method = "POST";
            myHttpWebRequest.Credentials = myCredentialCache;
            myHttpWebRequest.UserAgent = "Openwsman";
            myHttpWebRequest.KeepAlive = true;
            myHttpWebRequest.ContentType = "application/soap+xml;charset=UTF-8";
            // This is 10 seconds for the HTTP request. It is separate from the 60-second
            // OperationTimeout inside the SOAP header.
            myHttpWebRequest.Timeout = 10000;

            // ASCII encoding turns any non-ASCII character in the payload, such as one in the host
            // name, into '?'. ContentLength is the byte count, so it matches what is written.
            byte[] data = Encoding.ASCII.GetBytes(payload);
            myHttpWebRequest.ContentLength = data.Length;

            // Exceptions thrown while opening or writing the request stream happen outside the try
            // below, so they are not logged here.
            Stream requestStream = myHttpWebRequest.GetRequestStream();
            requestStream.Write(data, 0, data.Length);
            requestStream.Close();

            string result = string.Empty;
           
            try
            {
                // GetResponse throws WebException for HTTP error statuses such as 401 or 500,
                // which sends control to the catch.
                var reader = new StreamReader(myHttpWebRequest.GetResponse().GetResponseStream());
                var readBuffer = new char[256];
                var builder = new StringBuilder();

                // The response is read in chunks of up to 256 characters until Read returns 0,
                // which marks the end of the stream. An empty body yields an empty string.
                int count = reader.Read(readBuffer, 0, 256);

                while (count > 0)
                {
                    var str = new string(readBuffer, 0, count);
                    builder.Append(str);
                    count = reader.Read(readBuffer, 0, 256);
                }

                result = builder.ToString();
            }
            catch (WebException ex)
            {
                Console.WriteLine(ex.Message);
                // A bare throw keeps the original stack trace, so the caller sees the same
                // exception.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Sets the one-time boot behaviour with three posts in a fixed order: a Put of
        /// AMT_BootSettingData, then SetBootConfigRole, then ChangeBootOrder. It runs for every
        /// request, so None clears any earlier override.
        /// </summary>
        private static void SetPowerOptions(AmtConfiguration configuration, PowerOption options)
        {
            // The flags are derived per option. BootToBios gives "true", "false", "0".
            // BootToFloppy gives "false", "true", "0". BootToCDRom gives "false", "true", "1".
            // None and BootToPxe give "false", "false", "0".
            string forceBios = options == PowerOption.BootToBios ? "true" : "false";
            string forceIDE = (options == PowerOption.BootToFloppy || options == PowerOption.BootToCDRom) ? "true" : "false";
            string forcedBootDevice = options == PowerOption.BootToCDRom ? "1" : "0";
            
            // The Put replaces the whole settings instance. Every field not driven by the three
            // flags above is written with a fixed value.
            string payload = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:a=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\" xmlns:w=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\" xmlns=\"http://www.w3.org/2003/05/soap-envelope\"><Header><a:Action>http://schemas.xmlsoap.org/ws/2004/09/transfer/Put</a:Action><a:To>{configuration.GetUri("wsman")}</a:To><w:ResourceURI>http://intel.com/wbem/wscim/1/amt-schema/1/AMT_BootSettingData</w:ResourceURI><a:MessageID>3864</a:MessageID><a:ReplyTo><a:Address>http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous</a:Address></a:ReplyTo><w:OperationTimeout>PT60.000S</w:OperationTimeout></Header><Body><r:AMT_BootSettingData xmlns:r=\"http://intel.com/wbem/wscim/1/amt-schema/1/AMT_BootSettingData\"><r:BIOSPause>false</r:BIOSPause><r:BIOSSetup>{forceBios}</r:BIOSSetup><r:BootMediaIndex>0</r:BootMediaIndex><r:ConfigurationDataReset>false</r:ConfigurationDataReset><r:ElementName>Intel(r) AMT Boot Configuration Settings</r:ElementName><r:EnforceSecureBoot>false</r:EnforceSecureBoot><r:FirmwareVerbosity>0</r:FirmwareVerbosity><r:ForcedProgressEvents>false</r:ForcedProgressEvents><r:IDERBootDevice>{forcedBootDevice}</r:IDERBootDevice><r:InstanceID>Intel(r) AMT:BootSettingData 0</r:InstanceID><r:LockKeyboard>false</r:LockKeyboard><r:LockPowerButton>false</r:LockPowerButton><r:LockResetButton>false</r:LockResetButton><r:LockSleepButton>false</r:LockSleepButton><r:OwningEntity>Intel(r) AMT</r:OwningEntity><r:ReflashBIOS>false</r:ReflashBIOS><r:UseIDER>{forceIDE}</r:UseIDER><r:UseSOL>false</r:UseSOL><r:UseSafeMode>false</r:UseSafeMode><r:UserPasswordBypass>false</r:UserPasswordBypass></r:AMT_BootSettingData></Body></Envelope>";
            
            PostData(configuration, payload);

            // This sets role 1 on the boot configuration instance named in the selector. It comes
            // after the settings Put and before the boot order is changed.
            payload = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:a=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\" xmlns:w=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\" xmlns=\"http://www.w3.org/2003/05/soap-envelope\"><Header><a:Action>http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootService/SetBootConfigRole</a:Action><a:To>{configuration.GetUri("wsman")}</a:To><w:ResourceURI>http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootService</w:ResourceURI><a:MessageID>751</a:MessageID><a:ReplyTo><a:Address>http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous</a:Address></a:ReplyTo><w:OperationTimeout>PT60S</w:OperationTimeout></Header><Body><r:SetBootConfigRole_INPUT xmlns:r=\"http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootService\"><r:BootConfigSetting><Address xmlns=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\">http://schemas.xmlsoap.org/ws/2004/08/addressing</Address><ReferenceParameters xmlns=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\"><ResourceURI xmlns=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\">http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootConfigSetting</ResourceURI><SelectorSet xmlns=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\"><Selector Name=\"InstanceID\">Intel(r) AMT: Boot Configuration 0</Selector></SelectorSet></ReferenceParameters></r:BootConfigSetting><r:Role>1</r:Role></r:SetBootConfigRole_INPUT></Body></Envelope>";
            
            PostData(configuration, payload);

            // Only PXE picks a boot source, the "Force PXE Boot" setting. Every other option sends
            // an empty ChangeBootOrder input, which names no source.
            if (options == PowerOption.BootToPxe)
            {
                payload = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:a=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\" xmlns:w=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\" xmlns=\"http://www.w3.org/2003/05/soap-envelope\"><Header><a:Action>http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootConfigSetting/ChangeBootOrder</a:Action><a:To>{configuration.GetUri("wsman")}</a:To><w:ResourceURI>http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootConfigSetting</w:ResourceURI><a:MessageID>705</a:MessageID><a:ReplyTo><a:Address>http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous</a:Address></a:ReplyTo><w:OperationTimeout>PT60S</w:OperationTimeout></Header><Body><r:ChangeBootOrder_INPUT xmlns:r=\"http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootConfigSetting\"><r:Source><Address xmlns=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\">http://schemas.xmlsoap.org/ws/2004/08/addressing</Address><ReferenceParameters xmlns=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\"><ResourceURI xmlns=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\">http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootSourceSetting</ResourceURI><SelectorSet xmlns=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\"><Selector Name=\"InstanceID\">Intel(r) AMT: Force PXE Boot</Selector></SelectorSet></ReferenceParameters></r:Source></r:ChangeBootOrder_INPUT></Body></Envelope>";
                PostData(configuration, payload);
            }
            else
            {
                payload = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:a=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\" xmlns:w=\"http://schemas.dmtf.org/wbem/wsman/1/wsman.xsd\" xmlns=\"http://www.w3.org/2003/05/soap-envelope\"><Header><a:Action>http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootConfigSetting/ChangeBootOrder</a:Action><a:To>{configuration.GetUri("wsman")}</a:To><w:ResourceURI>http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootConfigSetting</w:ResourceURI><a:MessageID>752</a:MessageID><a:ReplyTo><a:Address>http://schemas.xmlsoap.org/ws/2004/08/addressing/role/anonymous</a:Address></a:ReplyTo><w:OperationTimeout>PT60S</w:OperationTimeout></Header><Body><r:ChangeBootOrder_INPUT xmlns:r=\"http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BootConfigSetting\"></r:ChangeBootOrder_INPUT></Body></Envelope>";
                PostData(configuration, payload);
            }
        }

        #endregion

        #region Private Helper Class

        /// <summary>
        /// Holds the boot override that RequestPowerStateChange derives from the combined power
        /// states, and that SetPowerOptions turns into settings flags and a boot order.
        /// </summary>
        private enum PowerOption
        {
            None,

            BootToBios,

            BootToFloppy,

            BootToCDRom,

            BootToPxe
        }

        /// <summary>
        /// Holds the target host, credentials and TLS choice for one request. Its setters are
        /// private, so the values are fixed once it is built. It produces the port and URI used by
        /// every message.
        /// </summary>
        private class AmtConfiguration
        {
            const int TCP_KVM_PORT = 16994;
            const int TCP_WEB_PORT = 16992;
            const int TLS_KVM_PORT = 16995;
            const int TLS_WEB_PORT = 16993;

            public AmtConfiguration(string host, string username, string password, bool useTls)
            {
                Host = host;
                Username = username;
                Password = password;
                UseTls = useTls;
            }

            public string Host { get; private set; }

            public string Password { get; private set; }

            public string Username { get; private set; }

            public bool UseTls { get; private set; }

            /// <summary>
            /// Picks the TLS or plain port for the port type. Any other PortType value returns 0,
            /// which would put port 0 into the URI.
            /// </summary>
            public int GetPort(PortType type)
            {
                switch (type)
                {
                    case PortType.KVM:
                        return UseTls ? TLS_KVM_PORT : TCP_KVM_PORT;
                    case PortType.WEB:
                        return UseTls ? TLS_WEB_PORT : TCP_WEB_PORT;
                    default:
                        return 0;
                }
            }

            internal Uri GetUri(string document)
            {
                string protocol = UseTls ? "https" : "http";

                return new Uri($"{protocol}://{Host}:{GetPort(PortType.WEB)}/{document}");
            }
        }

        /// <summary>
        /// Chooses which of the two port pairs GetPort returns. Only WEB is used when building
        /// URIs.
        /// </summary>
        private enum PortType
        {
            KVM,

            WEB
        }

        #endregion
    }
}
