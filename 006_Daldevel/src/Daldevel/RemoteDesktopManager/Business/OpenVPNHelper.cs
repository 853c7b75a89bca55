/*
 * Converts between OpenVPN client configuration files and OpenVPNConfiguration objects. Import
 * reads a .ovpn file line by line and splits each directive with SplitOvpnLine. It fills global
 * fields or per-host OpenVPNConnection entries, depending on whether the line sits inside a
 * <connection> block, and loads the bytes of referenced certificate and key files. Export does the
 * reverse: it writes config.ovpn into a folder, cuts every referenced file name down to a bare
 * name with RemoveIllegalPathCharacters, and writes the stored bytes beside it. Both methods
 * report through Kernel.UIService and return null on failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Business
{
    public static class OpenVPNHelper
    {
        /// <summary>
        /// Returns the full path of the written config.ovpn, or null after any exception, which is
        /// logged and shown to the user. The configuration object is changed in place: ConfigFile
        /// is set and the five file-name fields are stripped, so later uses see the stripped names.
        /// showResult also picks the messages. When true, a success message names the folder and a
        /// failure shows a permission error with the folder. When false, there is no success
        /// message and a failure shows a temporary-files error.
        /// </summary>
        public static string Export(OpenVPNConfiguration openvpnConfig, string path, bool showResult)
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists, so an export can
                // reuse a folder.
                System.IO.Directory.CreateDirectory(path);

                openvpnConfig.ConfigFile = System.IO.Path.Combine(path, "config.ovpn");
                // Referenced files are written into path itself, so each name is cut down to a
                // file name. For example, on Windows, where ':' and '\' are invalid in file names,
                // C:\certs\ca.crt becomes Ccertsca.crt, and both the ca line and the written file
                // use that name. A null name becomes an empty string, which skips both the
                // directive and the file.
                openvpnConfig.CAFileName = OpenVPNHelper.RemoveIllegalPathCharacters(openvpnConfig.CAFileName);
                openvpnConfig.CertFileName = OpenVPNHelper.RemoveIllegalPathCharacters(openvpnConfig.CertFileName);
                openvpnConfig.KeyFileName = OpenVPNHelper.RemoveIllegalPathCharacters(openvpnConfig.KeyFileName);
                openvpnConfig.TLSKey = OpenVPNHelper.RemoveIllegalPathCharacters(openvpnConfig.TLSKey);
                openvpnConfig.PKCS12FileName = OpenVPNHelper.RemoveIllegalPathCharacters(openvpnConfig.PKCS12FileName);

                // append is false, so an existing config.ovpn is overwritten. The client directive
                // always comes first.
                StreamWriter sw = new StreamWriter(openvpnConfig.ConfigFile, false);
                sw.WriteLine("client");

                // One remote block is written per host with a non-empty Host; a host without one
                // is skipped along with all its options. The per-host protocol is chosen in this
                // order: a per-host HTTP proxy forces tcp-client, else the host's Proto, else the
                // global Protocol. The global proto below is therefore written only when the host
                // list is empty.
                for (int i = 0; i < openvpnConfig.HostConfigurations.Count; i++)
                {
                    if (!string.IsNullOrEmpty(openvpnConfig.HostConfigurations[i].Host))
                    {
                        sw.WriteLine("remote " + openvpnConfig.HostConfigurations[i].Host + " " + openvpnConfig.HostConfigurations[i].Port);
                        if (!string.IsNullOrEmpty(openvpnConfig.HostConfigurations[i].HttpProxyHost))
                        {
                            sw.WriteLine("proto tcp-client");
                        }
                        else if (!string.IsNullOrEmpty(openvpnConfig.HostConfigurations[i].Proto))
                        {
                            sw.WriteLine("proto " + openvpnConfig.HostConfigurations[i].Proto);
                        }
                        else if (!string.IsNullOrEmpty(openvpnConfig.Protocol))
                        {
                            sw.WriteLine("proto " + openvpnConfig.Protocol);
                        }
                        // Numeric options are written only when above zero, so 0 means unset.
                        if (openvpnConfig.HostConfigurations[i].LPort > 0)
                        {
                            sw.WriteLine("lport " + openvpnConfig.HostConfigurations[i].LPort);
                        }
                        if (openvpnConfig.HostConfigurations[i].ConnectRetry > 0)
                        {
                            sw.WriteLine("connect-retry " + openvpnConfig.HostConfigurations[i].ConnectRetry);
                        }
                        if (openvpnConfig.HostConfigurations[i].ConnectRetryMax > 0)
                        {
                            sw.WriteLine("connect-retry-max " + openvpnConfig.HostConfigurations[i].ConnectRetryMax);
                        }
                        // The http-proxy line needs both a host and a positive port.
                        if (!string.IsNullOrEmpty(openvpnConfig.HostConfigurations[i].HttpProxyHost) && openvpnConfig.HostConfigurations[i].HttpProxyHostPort > 0)
                        {
                            sw.WriteLine("http-proxy " + openvpnConfig.HostConfigurations[i].HttpProxyHost + " " + openvpnConfig.HostConfigurations[i].HttpProxyHostPort);
                        }
                        if (openvpnConfig.HostConfigurations[i].HttpProxyTimeout > 0)
                        {
                            sw.WriteLine("http-proxy-timeout " + openvpnConfig.HostConfigurations[i].HttpProxyTimeout);
                        }
                        if (openvpnConfig.HostConfigurations[i].HttpProxyRetry)
                        {
                            sw.WriteLine("http-proxy-retry");
                        }
                        if (!string.IsNullOrEmpty(openvpnConfig.HostConfigurations[i].SocksProxyHost) && openvpnConfig.HostConfigurations[i].SocksProxyHostPort > 0)
                        {
                            sw.WriteLine("socks-proxy " + openvpnConfig.HostConfigurations[i].SocksProxyHost + " " + openvpnConfig.HostConfigurations[i].SocksProxyHostPort);
                        }
                        if (openvpnConfig.HostConfigurations[i].SocksProxyRetry)
                        {
                            sw.WriteLine("socks-proxy-retry");
                        }
                        if (openvpnConfig.HostConfigurations[i].NoBind)
                        {
                            sw.WriteLine("nobind");
                        }
                        if (openvpnConfig.HostConfigurations[i].AllowFloat)
                        {
                            sw.WriteLine("float");
                        }
                    }
                }

                if (!string.IsNullOrEmpty(openvpnConfig.Device))
                {
                    sw.WriteLine("dev " + openvpnConfig.Device);
                }
                if (!string.IsNullOrEmpty(openvpnConfig.DeviceNode))
                {
                    sw.WriteLine("dev-node " + openvpnConfig.DeviceNode);
                }
                // A global HTTP proxy forces tcp-client. Otherwise the global Protocol is written
                // only when there are no host entries, since each host line above already carries
                // the proto it inherited. When hosts exist but every Host is empty, no proto line
                // is written.
                if (!string.IsNullOrEmpty(openvpnConfig.HttpProxy))
                {
                    sw.WriteLine("proto tcp-client");
                }
                else if (!string.IsNullOrEmpty(openvpnConfig.Protocol) && openvpnConfig.HostConfigurations.Count == 0)
                {
                    sw.WriteLine("proto " + openvpnConfig.Protocol);
                }
                if (openvpnConfig.RemoteRandom)
                {
                    sw.WriteLine("remote-random");
                }
                if (!string.IsNullOrEmpty(openvpnConfig.ResolveRetry))
                {
                    sw.WriteLine("resolv-retry " + openvpnConfig.ResolveRetry);
                }
                if (openvpnConfig.NoBind)
                {
                    sw.WriteLine("nobind");
                }
                if (openvpnConfig.PersistKey)
                {
                    sw.WriteLine("persist-key");
                }
                if (openvpnConfig.PersistTun)
                {
                    sw.WriteLine("persist-tun");
                }
                // Unlike the per-host proxy, the global port is a string and only needs to be
                // non-empty.
                if (!string.IsNullOrEmpty(openvpnConfig.HttpProxy) && !string.IsNullOrEmpty(openvpnConfig.HttpProxyPort))
                {
                    sw.WriteLine("http-proxy " + openvpnConfig.HttpProxy + " " + openvpnConfig.HttpProxyPort);
                }
                if (openvpnConfig.HttpProxyRetry)
                {
                    sw.WriteLine("http-proxy-retry");
                }
                if (openvpnConfig.MuteReplayWarnings)
                {
                    sw.WriteLine("mute-replay-warnings");
                }
                if (openvpnConfig.NSCertType)
                {
                    sw.WriteLine("ns-cert-type server");
                }
                // TLSType carries the key direction: a value of 1 or less is appended after the
                // quoted key name, and any larger value writes the key alone. Import stores 2 when
                // no direction was given. For example, TLSKey ta.key with TLSType 1 gives
                // tls-auth, the quoted ta.key, then 1.
                if (!string.IsNullOrEmpty(openvpnConfig.TLSKey))
                {
                    if (openvpnConfig.TLSType <= 1)
                    {
                        sw.WriteLine("tls-auth " + ProcessArgumentBuilder.QuoteString(openvpnConfig.TLSKey) + " " + openvpnConfig.TLSType);
                    }
                    else
                    {
                        sw.WriteLine("tls-auth " + ProcessArgumentBuilder.QuoteString(openvpnConfig.TLSKey));
                    }
                }
                if (!string.IsNullOrEmpty(openvpnConfig.Cipher))
                {
                    sw.WriteLine("cipher " + openvpnConfig.Cipher);
                }
                if (openvpnConfig.CompLZO)
                {
                    sw.WriteLine("comp-lzo");
                }
                if (openvpnConfig.Verb > 0)
                {
                    sw.WriteLine("verb " + openvpnConfig.Verb);
                }
                if (openvpnConfig.Mute > 0)
                {
                    sw.WriteLine("mute " + openvpnConfig.Mute);
                }
                if (openvpnConfig.ExplicitExitNotify)
                {
                    sw.WriteLine("explicit-exit-notify");
                }
                if (openvpnConfig.AuthUserPass)
                {
                    sw.WriteLine("auth-user-pass");
                }
                if (!string.IsNullOrEmpty(openvpnConfig.AuthRetry))
                {
                    sw.WriteLine("auth-retry " + openvpnConfig.AuthRetry);
                }
                // The pkcs12 line and the separate ca, cert and key lines exclude each other. With
                // UsePKCS12 set, only pkcs12 is written, though the ca, cert and key files are
                // still written to disk below when they have data.
                if (openvpnConfig.UsePKCS12)
                {
                    if (!string.IsNullOrEmpty(openvpnConfig.PKCS12FileName))
                    {
                        sw.WriteLine("pkcs12 " + ProcessArgumentBuilder.QuoteString(openvpnConfig.PKCS12FileName));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(openvpnConfig.CAFileName))
                    {
                        sw.WriteLine("ca " + ProcessArgumentBuilder.QuoteString(openvpnConfig.CAFileName));
                    }
                    if (!string.IsNullOrEmpty(openvpnConfig.CertFileName))
                    {
                        sw.WriteLine("cert " + ProcessArgumentBuilder.QuoteString(openvpnConfig.CertFileName));
                    }
                    if (!string.IsNullOrEmpty(openvpnConfig.KeyFileName))
                    {
                        sw.WriteLine("key " + ProcessArgumentBuilder.QuoteString(openvpnConfig.KeyFileName));
                    }
                }

                // Unknown directives kept by Import are written verbatim after all known ones,
                // skipping empty entries.
                if (openvpnConfig.AdditionalParameters.Count > 0)
                {
                    foreach (string parameter in openvpnConfig.AdditionalParameters)
                    {
                        if (!string.IsNullOrEmpty(parameter))
                        {
                            sw.WriteLine(parameter);
                        }
                    }
                }

                // Close flushes the buffered text to config.ovpn.
                sw.Close();

                // Each referenced file is written under its stripped name only when both the name
                // and its bytes are present, overwriting any file of that name. A name whose data
                // was never loaded leaves only the directive in config.ovpn. For tls-auth, the
                // name is in TLSKey and the bytes are in TLSKeyFile.
                if (!string.IsNullOrEmpty(openvpnConfig.CAFileName) && openvpnConfig.CAFileData != null)
                {
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(path, openvpnConfig.CAFileName), openvpnConfig.CAFileData);
                }
                if (!string.IsNullOrEmpty(openvpnConfig.CertFileName) && openvpnConfig.CertFileData != null)
                {
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(path, openvpnConfig.CertFileName), openvpnConfig.CertFileData);
                }
                if (!string.IsNullOrEmpty(openvpnConfig.KeyFileName) && openvpnConfig.KeyFileData != null)
                {
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(path, openvpnConfig.KeyFileName), openvpnConfig.KeyFileData);
                }
                if (!string.IsNullOrEmpty(openvpnConfig.TLSKey) && openvpnConfig.TLSKeyFile != null)
                {
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(path, openvpnConfig.TLSKey), openvpnConfig.TLSKeyFile);
                }
                if (!string.IsNullOrEmpty(openvpnConfig.PKCS12FileName) && openvpnConfig.PKCS12FileData != null)
                {
                    System.IO.File.WriteAllBytes(System.IO.Path.Combine(path, openvpnConfig.PKCS12FileName), openvpnConfig.PKCS12FileData);
                }

                if (showResult)
                {
                    Kernel.UIService.ShowMessage(string.Format(global::RemoteDesktopManager.AddOn.Properties.OpenVPNResources.ConfigExportedToX, path));
                }
                return openvpnConfig.ConfigFile;
            }
            catch (Exception e)
            {
                if (showResult)
                {
                    Kernel.UIService.ShowErrorMessage(global::RemoteDesktopManager.AddOn.Properties.OpenVPNResources.CouldNotExportConfigurationMakeSureYouHavePermission + path, false, false);
                }
                else
                {
                    Kernel.UIService.ShowErrorMessage(global::RemoteDesktopManager.AddOn.Properties.OpenVPNResources.CouldNotCreateTempFilesForConnection, false, false);
                }
                RemoteDesktopManager.Managers.LogManager.LogError(e);

                return null;
            }
        }

        /// <summary>
        /// Parses the file at readFile into a new OpenVPNConfiguration, shows a success or failure
        /// message, and returns the configuration or null. Directives inside &lt;connection&gt;
        /// blocks go to the current OpenVPNConnection and those outside go to global fields; a
        /// top-level remote line adds a host entry of its own. A line with a missing argument or a
        /// non-numeric number throws. The catch then shows the failure and the exception text and
        /// returns null.
        /// </summary>
        public static OpenVPNConfiguration Import(string readFile)
        {
            OpenVPNConfiguration openVPNConfiguration = new OpenVPNConfiguration();
            openVPNConfiguration.HostConfigurations = new List<OpenVPNConnection>();
            openVPNConfiguration.AdditionalParameters = new List<string>();

            // Runs of whitespace, tabs included, are collapsed to one space so SplitOvpnLine can
            // split on single spaces. For example, a remote line with a tab before the host and
            // two spaces before the port still yields exactly three tokens.
            Regex regex = new Regex("\\s+");

            // isCon tells whether the reader is inside a <connection> block. conCount counts
            // closed blocks and serves as the index into HostConfigurations for the block being
            // read.
            bool isCon = false;
            int conCount = 0;

            // FileInfo supplies the folder used to resolve relative ca, cert, key, pkcs12 and
            // tls-auth paths.
            FileInfo fileInfo = new FileInfo(readFile);
            // If the file cannot be opened, the exception comes from here, before the try, and
            // reaches the caller. Inside the try, the reader is closed on each return path.
            StreamReader sr = File.OpenText(readFile);

            try
            {
                string temp;
                while ((temp = sr.ReadLine()) != null)
                {
                    temp = regex.Replace(temp, " ");
                    temp = temp.Trim();

                    // Blank lines and comment lines starting with # or ; are skipped. Because of
                    // the trim above, an indented comment is still recognized.
                    if (!string.IsNullOrEmpty(temp) && temp.Substring(0, 1) != "#" && temp.Substring(0, 1) != ";")
                    {
                        string[] splittedLine = SplitOvpnLine(temp);

                        // Directive names are matched case-sensitively against the first token.
                        switch (splittedLine[0])
                        {
                            // client is ignored because Export always writes it.
                            case "client":
                                break;
                            // Opening a block appends an empty host entry, which the following
                            // directives fill in until </connection>.
                            case "<connection>":
                                isCon = true;
                                openVPNConfiguration.HostConfigurations.Add(new OpenVPNConnection());
                                break;
                            case "</connection>":
                                isCon = false;
                                conCount += 1;
                                break;
                            case "connect-retry":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].ConnectRetry = Convert.ToInt32(splittedLine[1]);
                                }
                                else
                                {
                                    openVPNConfiguration.ConnectRetry = Convert.ToInt32(splittedLine[1]);
                                }
                                break;
                            case "connect-retry-max":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].ConnectRetryMax = Convert.ToInt32(splittedLine[1]);
                                }
                                else
                                {
                                    openVPNConfiguration.ConnectRetryMax = Convert.ToInt32(splittedLine[1]);
                                }
                                break;
                            case "float":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].AllowFloat = true;
                                }
                                else
                                {
                                    openVPNConfiguration.AllowFloat = true;
                                }
                                break;
                            // Inside a block the proxy port is parsed as a number; outside it is
                            // kept as text, matching the types Export checks. A line without a
                            // port token throws.
                            case "http-proxy":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].HttpProxyHost = splittedLine[1];
                                    openVPNConfiguration.HostConfigurations[conCount].HttpProxyHostPort = Convert.ToInt32(splittedLine[2]);
                                }
                                else
                                {
                                    openVPNConfiguration.HttpProxy = splittedLine[1];
                                    openVPNConfiguration.HttpProxyPort = splittedLine[2];
                                }
                                break;
                            case "http-proxy-retry":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].HttpProxyRetry = true;
                                }
                                else
                                {
                                    openVPNConfiguration.HttpProxyRetry = true;
                                }
                                break;
                            case "http-proxy-timeout":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].HttpProxyTimeout = Convert.ToInt32(splittedLine[1]);
                                }
                                else
                                {
                                    openVPNConfiguration.HttpProxyTimeout = Convert.ToInt32(splittedLine[1]);
                                }
                                break;
                            case "lport":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].LPort = Convert.ToInt32(splittedLine[1]);
                                }
                                else
                                {
                                    openVPNConfiguration.LocalPort = Convert.ToInt32(splittedLine[1]);
                                }
                                break;
                            case "nobind":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].NoBind = true;
                                }
                                else
                                {
                                    openVPNConfiguration.NoBind = true;
                                }
                                break;
                            case "proto":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].Proto = splittedLine[1];
                                }
                                else
                                {
                                    openVPNConfiguration.Protocol = splittedLine[1];
                                }
                                break;
                            case "remote":
                                // The port defaults to 1194 when the remote line has no port
                                // token: remote host1 gives port 1194, and remote host1 443 gives
                                // 443. Outside a block, each remote line becomes its own host
                                // entry, so several top-level remotes yield several hosts in file
                                // order.
                                int port = 1194;
                                if (splittedLine.Length > 2)
                                {
                                    port = Convert.ToInt32(splittedLine[2]);
                                }
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].Host = splittedLine[1];
                                    openVPNConfiguration.HostConfigurations[conCount].Port = port;
                                }
                                else
                                {
                                    openVPNConfiguration.HostConfigurations.Add(new OpenVPNConnection(splittedLine[1], port));
                                }
                                break;
                            case "socks-proxy":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].SocksProxyHost = splittedLine[1];
                                    openVPNConfiguration.HostConfigurations[conCount].SocksProxyHostPort = Convert.ToInt32(splittedLine[2]);
                                }
                                else
                                {
                                    openVPNConfiguration.SocksProxy = splittedLine[1];
                                    openVPNConfiguration.SocksProxyPort = splittedLine[2];
                                }
                                break;
                            case "socks-proxy-retry":
                                if (isCon)
                                {
                                    openVPNConfiguration.HostConfigurations[conCount].SocksProxyRetry = true;
                                }
                                else
                                {
                                    openVPNConfiguration.SocksProxyRetry = true;
                                }
                                break;
                            // auth-retry keeps its argument only when it is non-empty.
                            case "auth-retry":
                                if (!string.IsNullOrEmpty(splittedLine[1]))
                                {
                                    openVPNConfiguration.AuthRetry = splittedLine[1];
                                }
                                break;
                            case "auth-user-pass":
                                openVPNConfiguration.AuthUserPass = true;
                                break;
                            // A path whose second character is a colon, such as C:\certs\ca.crt,
                            // is read as given; any other path is taken relative to the imported
                            // file's folder. The name is kept as written and the bytes are loaded
                            // now, so Export can later write both into a new folder. The same rule
                            // applies to cert, key, pkcs12 and tls-auth.
                            case "ca":
                                openVPNConfiguration.CAFileName = splittedLine[1];
                                if (splittedLine[1].Substring(1, 1) == ":")
                                {
                                    openVPNConfiguration.CAFileData = File.ReadAllBytes(splittedLine[1]);
                                }
                                else if (!string.IsNullOrEmpty(splittedLine[1]))
                                {
                                    openVPNConfiguration.CAFileData = File.ReadAllBytes(System.IO.Path.Combine(fileInfo.DirectoryName, splittedLine[1]));
                                }
                                break;
                            case "cert":
                                openVPNConfiguration.CertFileName = splittedLine[1];
                                if (splittedLine[1].Substring(1, 1) == ":")
                                {
                                    openVPNConfiguration.CertFileData = File.ReadAllBytes(splittedLine[1]);
                                }
                                else if (!string.IsNullOrEmpty(splittedLine[1]))
                                {
                                    openVPNConfiguration.CertFileData = File.ReadAllBytes(System.IO.Path.Combine(fileInfo.DirectoryName, splittedLine[1]));
                                }
                                break;
                            case "cipher":
                                openVPNConfiguration.Cipher = splittedLine[1];
                                break;
                            case "comp-lzo":
                                openVPNConfiguration.CompLZO = true;
                                break;
                            case "dev":
                                openVPNConfiguration.Device = splittedLine[1];
                                break;
                            case "dev-node":
                                openVPNConfiguration.DeviceNode = splittedLine[1];
                                break;
                            case "explicit-exit-notify":
                                openVPNConfiguration.ExplicitExitNotify = true;
                                break;
                            case "key":
                                openVPNConfiguration.KeyFileName = splittedLine[1];
                                if (splittedLine[1].Substring(1, 1) == ":")
                                {
                                    openVPNConfiguration.KeyFileData = File.ReadAllBytes(splittedLine[1]);
                                }
                                else if (!string.IsNullOrEmpty(splittedLine[1]))
                                {
                                    openVPNConfiguration.KeyFileData = File.ReadAllBytes(System.IO.Path.Combine(fileInfo.DirectoryName, splittedLine[1]));
                                }
                                break;
                            case "mute":
                                openVPNConfiguration.Mute = Convert.ToInt32(splittedLine[1]);
                                break;
                            case "mute-replay-warnings":
                                openVPNConfiguration.MuteReplayWarnings = true;
                                break;
                            // The ns-cert-type argument is not kept; Export always writes
                            // ns-cert-type server.
                            case "ns-cert-type":
                                openVPNConfiguration.NSCertType = true;
                                break;
                            case "persist-key":
                                openVPNConfiguration.PersistKey = true;
                                break;
                            case "persist-tun":
                                openVPNConfiguration.PersistTun = true;
                                break;
                            // A pkcs12 line switches the configuration to PKCS12, so Export writes
                            // pkcs12 instead of ca, cert and key.
                            case "pkcs12":
                                openVPNConfiguration.PKCS12FileName = splittedLine[1];

                                if (splittedLine[1].Substring(1, 1) == ":")
                                {
                                    openVPNConfiguration.PKCS12FileData = File.ReadAllBytes(splittedLine[1]);
                                }
                                else if (!string.IsNullOrEmpty(splittedLine[1]))
                                {
                                    openVPNConfiguration.PKCS12FileData = File.ReadAllBytes(System.IO.Path.Combine(fileInfo.DirectoryName, splittedLine[1]));
                                }

                                openVPNConfiguration.UsePKCS12 = true;
                                break;
                            case "remote-random":
                                openVPNConfiguration.RemoteRandom = true;
                                break;
                            case "resolv-retry":
                                openVPNConfiguration.ResolveRetry = splittedLine[1];
                                break;
                            // The optional third token is the key direction. Without it TLSType is
                            // 2, which Export treats as no direction. So tls-auth ta.key comes
                            // back out without a number, and tls-auth ta.key 0 keeps its 0.
                            case "tls-auth":
                                openVPNConfiguration.TLSKey = splittedLine[1];
                                if (splittedLine[1].Substring(1, 1) == ":")
                                {
                                    openVPNConfiguration.TLSKeyFile = File.ReadAllBytes(splittedLine[1]);
                                }
                                else if (!string.IsNullOrEmpty(splittedLine[1]))
                                {
                                    openVPNConfiguration.TLSKeyFile = File.ReadAllBytes(System.IO.Path.Combine(fileInfo.DirectoryName, splittedLine[1]));
                                }

                                openVPNConfiguration.TLSType = splittedLine.Length > 2 ? Convert.ToInt32(splittedLine[2]) : 2;
                                break;
                            case "verb":
                                openVPNConfiguration.Verb = Convert.ToInt32(splittedLine[1]);
                                break;
                            // Unrecognized directives outside a block are kept whole, in their
                            // whitespace-normalized form, for Export to write back. Unrecognized
                            // directives inside a block are dropped.
                            default:
                                if (!isCon)
                                {
                                    openVPNConfiguration.AdditionalParameters.Add(temp);
                                }
                                break;
                        }
                    }
                }

                // The name comes from the first host, falling back to the file path when no host
                // entry exists. It can be null only when the first host entry has no Host, for
                // example a <connection> block without a remote line, and that is reported as an
                // import failure.
                if (openVPNConfiguration.HostConfigurations.Count > 0)
                {
                    openVPNConfiguration.Name = openVPNConfiguration.HostConfigurations[0].Host;
                }
                else
                {
                    openVPNConfiguration.Name = readFile;
                }

                if (openVPNConfiguration.Name == null)
                {
                    Kernel.UIService.ShowErrorMessage(global::RemoteDesktopManager.AddOn.Properties.OpenVPNResources.ImportFailedVerifyThatAtLeastOneRemoteLineExistsInTheFileAndTryAgain, false, false);
                    sr.Close();
                    return null;
                }

                Kernel.UIService.ShowMessage(global::RemoteDesktopManager.AddOn.Properties.OpenVPNResources.ImportSuccessful);
                sr.Close();
                return openVPNConfiguration;
            }
            catch (Exception e)
            {
                Kernel.UIService.ShowErrorMessage(global::RemoteDesktopManager.AddOn.Properties.OpenVPNResources.ImportFailedPleaseReportThisErrorToUs, false, false);
                sr.Close();

                Kernel.UIService.ShowErrorMessage(e.ToString(), false, false);

                return null;
            }
        }

        /// <summary>
        /// Removes every character that Path.GetInvalidFileNameChars lists, so path separators and
        /// drive colons go too and the result is a bare file name. A null path gives an empty
        /// string. For example, on Windows keys\client.key becomes keysclient.key.
        /// </summary>
        public static string RemoveIllegalPathCharacters(string path)
        {
            if (path == null)
            {
                path = string.Empty;
            }

            foreach (char invalidFileNameChar in Path.GetInvalidFileNameChars())
            {
                path = path.Replace(invalidFileNameChar.ToString(), string.Empty);
            }
            return path;
        }

        public static void SendCredentials(OpenVPNConfiguration configuration, global::RemoteDesktopManager.AddOn.OpenVPNCredentialsParameters parameters)
        {

        }

        /// <summary>
        /// Splits a normalized line on single spaces while keeping quoted text together. Spaces
        /// inside quotes are swapped for '?' before the split and swapped back after it, and all
        /// double quotes are removed. For example, ca "my ca.crt" gives the tokens ca and my
        /// ca.crt.
        /// </summary>
        private static string[] SplitOvpnLine(string line)
        {
            bool isquoted = false;

            string l = string.Empty;

            foreach (char c in line)
            {
                if (c == '"')
                {
                    // The flag flips on every quote, so the quote characters themselves are copied
                    // here and removed only after the split.
                    isquoted = !isquoted;
                }

                if (isquoted && c == ' ')
                {
                    l += "?";
                }
                else
                {
                    l += c;
                }
            }

            string[] ret = l.Split(' ');

            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = ret[i].Replace('?', ' ').Replace("\"", string.Empty);
            }

            return ret;
        }
    }
}
