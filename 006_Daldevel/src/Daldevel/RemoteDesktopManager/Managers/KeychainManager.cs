/*
 * Stores and reads keychain generic-password items as bytes, UTF-8 strings or salted encrypted
 * XML-serialized objects, and finds client certificate identities for selection or TLS challenges.
 * Every save tries to add an item first and updates the existing one only when the add fails;
 * reads return null or default when the lookup fails. Certificates found by thumbprint are cached
 * in a shared table guarded by a lock. Identity lists are built by GetOrderedIdentityHandles,
 * optionally filtered against the distinguished names a server sends, and shown in a chooser panel
 * as a modal dialog or as a sheet.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using Foundation;
using AppKit;
using Security;
using UserNotifications;
using ObjCRuntime;
using Daldevel.NativeHelper;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Daldevel.Protocols.Mac;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Data;


using Daldevel.RemoteDesktopManager.DataSources;
using Daldevel.RemoteDesktopManager.Entries;
using Daldevel.Utils;
using System.Net.Http;
using System.Runtime.InteropServices;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Result of filtering identities for a client certificate challenge: the matching identity
    /// handles, plus whether any issuer filtering took place.
    /// </summary>
    public sealed class KeychainClientCertificateCandidates
    {
        public KeychainClientCertificateCandidates(ObjCRuntime.NativeHandle[] identityHandles, bool hasIssuerFilters)
        {
            // A null array becomes empty, so callers can read Length and iterate without a null
            // check.
            IdentityHandles = identityHandles ?? Array.Empty<ObjCRuntime.NativeHandle>();
            HasIssuerFilters = hasIssuerFilters;
        }

        public NativeHandle[] IdentityHandles { get; }

        /// <summary>
        /// False only when the server gave no usable distinguished names. True with an empty
        /// IdentityHandles means filtering ran and nothing matched.
        /// </summary>
        public bool HasIssuerFilters { get; }
    }

    public static class KeychainManager
    {
        /// <summary>
        /// Thumbprint to KeychainCertificate cache, written only by FindCertificate under a lock on
        /// the table itself. Entries stay for the life of the process, and failed lookups are not
        /// stored.
        /// </summary>
        static readonly Hashtable certificateCache = new Hashtable();
        /// <summary>
        /// Keeps the managed delegate referenced while the sheet is open, because BeginSheet gets
        /// only its native handle. Each call to the sheet-based SelectCertificate replaces it.
        /// </summary>
        static IdentityPanelDelegate pendingIdentityPanelDelegate;

        /// <summary>
        /// Removes the generic-password item that matches both service and account. Any status
        /// other than Success, including item not found, returns false.
        /// </summary>
        public static bool DeleteObjectFromKeychain(string serviceName, string accountName)
        {
            var record = new SecRecord(SecKind.GenericPassword);
            record.Service = serviceName;
            record.Account = accountName;

            var deleteStatus = SecKeyChain.Remove(record);
            return deleteStatus == SecStatusCode.Success;
        }

        /// <summary>
        /// Returns the cached certificate for the thumbprint, or loads it through KeychainHelper
        /// and caches it. A null or empty thumbprint returns null without touching the cache.
        /// </summary>
        public static KeychainCertificate FindCertificate(string thumbprint)
        {
            if (string.IsNullOrEmpty(thumbprint))
            {
                return null;
            }

            // The lock keeps the check and the insert atomic, so two threads asking for the same
            // thumbprint do not both load and write it.
            lock (certificateCache)
            {
                if (certificateCache.ContainsKey(thumbprint))
                {
                    return certificateCache[thumbprint] as KeychainCertificate;
                }

                // A null result is not cached, so a missing certificate is looked up again on
                // every call.
                var cert = KeychainHelper.GetCertificatePrivateKeyPair(thumbprint, true);
                if (cert != null)
                {
                    certificateCache[thumbprint] = cert;
                    return cert;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Goes through FindCertificate, so the check also fills the cache.
        /// </summary>
        public static bool IsCertificateHasPrivateKey(string thumbprint)
        {
            if (string.IsNullOrEmpty(thumbprint) || string.IsNullOrEmpty(thumbprint))
            {
                return false;
            }

            var cert = FindCertificate(thumbprint);
            return cert != null && cert.PrivateKey != null;
        }

        public static bool IsValidateCertificate(string thumbprint)
        {
            if (string.IsNullOrEmpty(thumbprint) || string.IsNullOrEmpty(thumbprint))
            {
                return false;
            }

            var cert = FindCertificate(thumbprint);
            return cert != null;
        }

        /// <summary>
        /// An empty service or account name throws ArgumentNullException. A missing or unreadable
        /// item returns null.
        /// </summary>
        public static byte[] LoadByteArrayFromKeychain(string serviceName, string accountName)
        {
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException("serviceName");

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException("accountName");

            if (!GetGenericPassword(serviceName, accountName, out byte[] password))
                return null;

            return password;
        }


        /// <summary>
        /// Reverses SaveObjectToEncryptedKeychainPassword. The stored text is "encrypted salt",
        /// Separator, "encrypted XML". The salt is decrypted with the machine name, the XML with
        /// that salt, and the XML is then deserialized to T.
        /// </summary>
        public static T LoadObjectFromEncryptedKeychainPassword<T>(string serviceName, string accountName, string machineName = null)
        {
            var serializer = SerializationManager.GetSerializer(typeof(T));

            // When the item is missing, default(T) is returned, which is null for reference types.
            if (!GetGenericPassword(serviceName, accountName, out string value))
                return default;

            int separatorIndex = value.IndexOf(UnsafeEncryptionManager.Separator, StringComparison.Ordinal);
            string salt = string.Empty;

            if (separatorIndex > -1)
            {
                // The salt was encrypted with the saving machine's name, so an item saved on
                // another machine needs that machine's name passed here.
                if (string.IsNullOrEmpty(machineName))
                {
                    machineName = Environment.MachineName;
                }

                salt = UnsafeEncryptionManager.DecryptWithSalt(value.Substring(0, separatorIndex), UnsafeEncryptionManager.GetKey(), machineName);
            }

            // The code skips one character past the separator index. With separatorIndex 24, the
            // salt cipher is characters 0 to 23 and the payload starts at 25. With no separator,
            // separatorIndex is -1, so Substring(0) keeps the whole value, which is then decrypted
            // with an empty salt.
            value = value.Substring(separatorIndex + 1);

            value = UnsafeEncryptionManager.DecryptWithSalt(value, UnsafeEncryptionManager.GetKey(), salt);

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
            {
                // DTDs are ignored and character checking is off, so the reader accepts text the
                // serializer wrote without rejecting invalid XML characters.
                XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, CheckCharacters = false });

                var obj = (T)serializer.Deserialize(reader);

                // Runs the type's post-deserialization hook when obj implements
                // ISerializationEvents. Otherwise it passes null.
                UnsafeEncryptionManager.ExecuteAfterDeserialization(obj as ISerializationEvents);

                return obj;
            }
        }

        /// <summary>
        /// An empty service or account name throws. The stored bytes are decoded as UTF-8, and a
        /// failed lookup returns null.
        /// </summary>
        public static string LoadStringFromKeychain(string serviceName, string accountName)
        {
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException("serviceName");

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException("accountName");

            if (GetGenericPassword(serviceName, accountName, out string password))
                return password;

            return null;
        }

        /// <summary>
        /// Add-then-update: a failed add (logged as an error) falls back to updating the existing
        /// item, and false is returned only if both fail. An empty array skips the add and goes
        /// straight to the update.
        /// </summary>
        public static bool SaveByteArrayToKeychain(string serviceName, string accountName, byte[] bytes)
        {
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException("serviceName");

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException("accountName");

            if (bytes == null)
                throw new ArgumentNullException("bytes");

            if (!AddGenericPassword(serviceName, accountName, bytes))
            {
                if (!UpdateGenericPassword(serviceName, accountName, bytes))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool SaveObjectToEncryptedKeychainPassword(string serviceName, string accountName, object value, string salt)
        {
            // The salt is derived before the arguments are checked, so CreateMachineSalt runs even
            // when an argument check throws afterwards.
            salt = UnsafeEncryptionManager.CreateMachineSalt(salt);

            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException("serviceName");

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException("accountName");

            if (value == null)
                throw new ArgumentNullException("value");

            // Returns false without touching the keychain when serialization yields null or an
            // empty string.
            var str = SerializationManager.SaveObjectToString(value);

            if (string.IsNullOrEmpty(str))
                return false;

            str = UnsafeEncryptionManager.EncryptWithSalt(str, UnsafeEncryptionManager.GetKey(), salt);

            // The salt itself is encrypted with the current machine name and put before the
            // payload. LoadObjectFromEncryptedKeychainPassword relies on this layout to split the
            // two parts at the first Separator.
            var str2 = UnsafeEncryptionManager.EncryptWithSalt(salt, UnsafeEncryptionManager.GetKey(), Environment.MachineName) + UnsafeEncryptionManager.Separator + str;

            if (!AddGenericPassword(serviceName, accountName, str2))
            {
                if (!UpdateGenericPassword(serviceName, accountName, str2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same add-then-update order as SaveByteArrayToKeychain. An empty string fails the add
        /// check and is written only through the update path.
        /// </summary>
        public static bool SaveStringToKeychain(string serviceName, string accountName, string value)
        {
            if (string.IsNullOrEmpty(serviceName))
                throw new ArgumentNullException("serviceName");

            if (string.IsNullOrEmpty(accountName))
                throw new ArgumentNullException("accountName");

            if (value == null)
                throw new ArgumentNullException("value");

            if (!AddGenericPassword(serviceName, accountName, value))
            {
                if (!UpdateGenericPassword(serviceName, accountName, value))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Receives the chooser sheet's end callback through the exported selector and reports a
        /// thumbprint, or an empty string, to the stored handler.
        /// </summary>
        class IdentityPanelDelegate : NSObject
        {
            Action<string> completeHandler;

            public IdentityPanelDelegate(Action<string> completeHandler)
            {
                this.completeHandler = completeHandler;
            }

            /// <summary>
            /// The selector string must match the one passed to BeginSheet in SelectCertificate, or
            /// the panel will not find this method.
            /// </summary>
            [Export("createPanelDidEnd:returnCode:contextInfo:")]
            void CreatePanelDidEnd(NSWindow sheet, int returnCode, IntPtr contextInfo)
            {
                if (completeHandler != null)
                {
                    // A return code of 1 is the confirm button. Cancel or any other code falls
                    // through to an empty-string result.
                    if (returnCode == 1)
                    {
                        var panel = ChooseIdentityPanel.SharedChooseIdentityPanel;

                        if (panel.Identity != IntPtr.Zero)
                        {
                            var cert = KeychainCertificate.FromIdentity(panel.Identity);

                            if (cert.X509Certificate2 != null)
                            {
                                completeHandler(cert.X509Certificate2.Thumbprint);
                                return;
                            }
                        }
                    }

                    // Reached on cancel, on no selected identity, or on a certificate without an
                    // X509Certificate2, so the handler is always called once when set.
                    completeHandler(string.Empty);
                }
            }
        }

        /// <summary>
        /// Shows the identity chooser as a sheet on sheetHost and returns at once. The result comes
        /// later through completeHandler.
        /// </summary>
        public static void SelectCertificate(NSWindow sheetHost, string title, Action<string> completeHandler)
        {
            var identities = GetOrderedIdentityHandles(KeychainHelper.AllIdentitites);

            // With no usable identities, no sheet is shown and the handler gets an empty string at
            // once.
            if (identities.Length == 0)
            {
                if (completeHandler != null)
                {
                    completeHandler(string.Empty);
                }

                return;
            }

            ChooseIdentityPanel panel = ChooseIdentityPanel.SharedChooseIdentityPanel;
            panel.AlternateButtonTitle = UIResources.lblCancel;

            // The delegate is stored in the static field before the sheet starts, so it is still
            // referenced when the callback arrives.
            var handler = pendingIdentityPanelDelegate = new IdentityPanelDelegate(completeHandler);
            panel.BeginSheet(sheetHost, handler.Handle, new Selector("createPanelDidEnd:returnCode:contextInfo:"), IntPtr.Zero, NSArray.FromIntPtrs(identities), title);
        }

        /// <summary>
        /// Keeps only identities whose certificate was issued under one of the distinguished names
        /// the server lists in the protection space.
        /// </summary>
        public static KeychainClientCertificateCandidates GetClientCertificateCandidates(NSUrlProtectionSpace protectionSpace, bool includeAllSources = false)
        {
            var acceptableDistinguishedNames = GetDistinguishedNames(protectionSpace);

            LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(GetClientCertificateCandidates)}: host={protectionSpace?.Host}, realm={protectionSpace?.Realm}, distinguishedNames={acceptableDistinguishedNames.Length}", DebugLevel.Basic);

            // Without server names there is nothing to filter by, so an empty list is returned
            // with HasIssuerFilters false. This differs from the case below, where filters exist
            // but no identity is available.
            if (acceptableDistinguishedNames.Length == 0)
            {
                LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(GetClientCertificateCandidates)}: no usable distinguished names were provided by the server", DebugLevel.Basic);
                return new KeychainClientCertificateCandidates(Array.Empty<NativeHandle>(), false);
            }

            var identityHandles = GetOrderedIdentityHandles(KeychainHelper.GetAllIdentitites(includeAllSources));
            LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(GetClientCertificateCandidates)}: evaluating {identityHandles.Length} ordered identities", DebugLevel.Basic);

            if (identityHandles.Length == 0)
            {
                LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(GetClientCertificateCandidates)}: no local identities are available for filtering", DebugLevel.Basic);
                return new KeychainClientCertificateCandidates(Array.Empty<NativeHandle>(), true);
            }

            var matchingIdentityHandles = new List<NativeHandle>();

            foreach (var identityHandle in identityHandles)
            {
                // Each handle becomes a KeychainCertificate. Identities without an
                // X509Certificate2 are skipped rather than passed to issuer matching.
                var certificate = KeychainCertificate.FromIdentity(identityHandle);

                if (certificate?.X509Certificate2 == null)
                {
                    LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(GetClientCertificateCandidates)}: skipping an identity without a usable X509 certificate", DebugLevel.Basic);
                    continue;
                }

                if (!IsCertificateAcceptedByIssuers(certificate.X509Certificate2, acceptableDistinguishedNames))
                {
                    continue;
                }

                matchingIdentityHandles.Add(identityHandle);
            }

            LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(GetClientCertificateCandidates)}: matched {matchingIdentityHandles.Count} identities after issuer filtering", DebugLevel.Basic);
            return new KeychainClientCertificateCandidates(matchingIdentityHandles.ToArray(), true);
        }

        public static string SelectCertificate(string title, bool includeAllSources = false)
        {
            var identityHandles = GetOrderedIdentityHandles(KeychainHelper.GetAllIdentitites(includeAllSources));
            return SelectCertificate(title, identityHandles);
        }

        /// <summary>
        /// Turns the identity picked in the modal chooser into its thumbprint. Dismissal or no
        /// selection yields an empty string.
        /// </summary>
        public static string SelectCertificate(string title, NativeHandle[] identityHandles)
        {
            var selectedIdentityHandle = PickIdentity(title, identityHandles);

            if (selectedIdentityHandle == IntPtr.Zero)
            {
                return string.Empty;
            }

            var selectedCertificate = KeychainCertificate.FromIdentity(selectedIdentityHandle);
            var selectedThumbprint = selectedCertificate?.X509Certificate2?.Thumbprint ?? string.Empty;
            LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(SelectCertificate)}: selected thumbprint={selectedThumbprint}", DebugLevel.Basic);
            return selectedThumbprint;
        }

        /// <summary>
        /// Runs the chooser as a blocking modal. It returns the chosen identity handle, or
        /// IntPtr.Zero when the list is null or empty or the panel is not confirmed with result 1.
        /// </summary>
        public static NativeHandle PickIdentity(string title, NativeHandle[] identityHandles)
        {
            if (identityHandles == null || identityHandles.Length == 0)
            {
                LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(PickIdentity)}: no identities available for the filtered picker", DebugLevel.Basic);
                return IntPtr.Zero;
            }

            LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(PickIdentity)}: showing filtered picker with {identityHandles.Length} identities", DebugLevel.Basic);

            ChooseIdentityPanel panel = ChooseIdentityPanel.SharedChooseIdentityPanel;
            panel.AlternateButtonTitle = UIResources.lblCancel;

            NSArray filteredIdentities = NSArray.FromIntPtrs(identityHandles);
            nint result = panel.RunModal(filteredIdentities, title);

            if (result != 1)
            {
                LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(PickIdentity)}: filtered picker was dismissed", DebugLevel.Basic);
                return IntPtr.Zero;
            }

            // This can still be zero if the panel returns 1 without an identity. SelectCertificate
            // checks for that.
            return panel.Identity;
        }

        /// <summary>
        /// Copies the server's acceptable distinguished names as raw DER bytes, dropping null,
        /// empty and unparseable entries.
        /// </summary>
        static byte[][] GetDistinguishedNames(NSUrlProtectionSpace protectionSpace)
        {
            if (protectionSpace?.DistinguishedNames == null || protectionSpace.DistinguishedNames.Length == 0)
            {
                LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(GetDistinguishedNames)}: protection space does not expose distinguished names", DebugLevel.Basic);
                return Array.Empty<byte[]>();
            }

            var distinguishedNames = new List<byte[]>();

            foreach (var distinguishedNameData in protectionSpace.DistinguishedNames)
            {
                if (distinguishedNameData == null || distinguishedNameData.Length == 0)
                {
                    continue;
                }

                var rawBytes = distinguishedNameData.ToArray();

                try
                {
                    // Reading Name forces the bytes to be decoded. Entries that throw are logged
                    // silently and left out, and the rest are still collected.
                    _ = new X500DistinguishedName(rawBytes).Name;
                    distinguishedNames.Add(rawBytes);
                }
                catch (Exception ex)
                {
                    LogManager.LogSilentError(ex);
                }
            }

            LogManager.LogDebug($"{nameof(KeychainManager)}.{nameof(GetDistinguishedNames)}: parsed {distinguishedNames.Count} distinguished names", DebugLevel.Basic);
            return distinguishedNames.ToArray();
        }

        /// <summary>
        /// A certificate is accepted when its issuer name equals a server name, or when the subject
        /// of any element in its built chain does. The chain also lists the certificate itself
        /// first, so its own subject is compared too.
        /// </summary>
        static bool IsCertificateAcceptedByIssuers(X509Certificate2 certificate, byte[][] distinguishedNames)
        {
            if (certificate == null || distinguishedNames == null || distinguishedNames.Length == 0)
            {
                return false;
            }

            if (MatchesDistinguishedName(certificate.IssuerName, distinguishedNames))
            {
                return true;
            }

            using (var chain = new X509Chain())
            {
                // The return value of Build is not checked. A chain that fails validation still
                // contributes whatever elements it holds.
                chain.Build(certificate);

                foreach (var element in chain.ChainElements)
                {
                    if (MatchesDistinguishedName(element.Certificate.SubjectName, distinguishedNames))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The comparison is exact on encoded bytes. Names that read alike but use different string
        /// encodings or attribute order do not match.
        /// </summary>
        static bool MatchesDistinguishedName(X500DistinguishedName distinguishedName, byte[][] acceptableDistinguishedNames)
        {
            if (distinguishedName?.RawData == null || acceptableDistinguishedNames == null)
            {
                return false;
            }

            foreach (var acceptableDistinguishedName in acceptableDistinguishedNames)
            {
                if (acceptableDistinguishedName.SequenceEqual(distinguishedName.RawData))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Encodes the string as UTF-8. An empty or null string returns false without calling the
        /// keychain.
        /// </summary>
        static bool AddGenericPassword(string serviceName, string accountName, string password)
        {
            if (string.IsNullOrEmpty(password))
                return false;

            return AddGenericPassword(serviceName, accountName, Encoding.UTF8.GetBytes(password));
        }

        static bool AddGenericPassword(string serviceName, string accountName, byte[] password)
        {
            if (string.IsNullOrEmpty(serviceName) || string.IsNullOrEmpty(accountName) || ArrayUtils.IsNullOrEmpty(password))
                return false;

            // When an item already exists for this service and account, this returns a non-success
            // status. The save methods then fall back to UpdateGenericPassword.
            var addStatus = SecKeyChain.AddGenericPassword(serviceName, accountName, password);

            if (addStatus == SecStatusCode.Success)
            {
                return true;
            }

            // The failure is logged as an error even when it is the ordinary already-exists case
            // that leads to an update.
            LogManager.LogError($"{nameof(KeychainManager)}.{nameof(AddGenericPassword)} failed: {addStatus} ({(int)addStatus})");
            return false;
        }

        /// <summary>
        /// UTF-8 decoding of the byte overload's result. On failure the out value is null.
        /// </summary>
        static bool GetGenericPassword(string serviceName, string accountName, out string password)
        {
            if (GetGenericPassword(serviceName, accountName, out byte[] rawPassword))
            {
                password = Encoding.UTF8.GetString(rawPassword);
                return true;
            }
            else
            {
                password = null;
                return false;
            }
        }

        static bool GetGenericPassword(string serviceName, string accountName, out byte[] password)
        {
            // Any non-success status, item not found included, is logged as an error and reported
            // as false with a null buffer.
            var passwordStatus = SecKeyChain.FindGenericPassword(serviceName, accountName, out byte[] buffer);

            if (passwordStatus == SecStatusCode.Success)
            {
                password = buffer;
                return true;
            }
            else
            {
                password = null;

                LogManager.LogError($"{nameof(KeychainManager)}.{nameof(GetGenericPassword)} failed: {passwordStatus} ({(int)passwordStatus})");
                return false;
            }
        }

        /// <summary>
        /// Converts an identity array to native handles, keeps those with both a certificate and a
        /// private key, and orders them by the certificate's FriendlyName.
        /// </summary>
        static NativeHandle[] GetOrderedIdentityHandles(NSArray identityArray)
        {
            if (identityArray == null)
            {
                return Array.Empty<NativeHandle>();
            }

            var handles = identityArray
                .ToManagedArray<NSObject>()
                .Select(handleValue => handleValue.Handle)
                .ToArray();

            if (handles.Length == 0)
            {
                return Array.Empty<NativeHandle>();
            }

            // Dictionary.Add throws ArgumentException if the same handle appears twice in the
            // input array.
            var identitiesByHandle = new Dictionary<NativeHandle, KeychainCertificate>();

            foreach (var handle in handles)
            {
                var certificate = KeychainCertificate.FromIdentity(handle);

                if (certificate == null || certificate.Certificate == null || certificate.PrivateKey == null)
                {
                    continue;
                }

                identitiesByHandle.Add(handle, certificate);
            }

            // OrderBy is stable, so identities with equal friendly names keep their order from the
            // input array.
            return identitiesByHandle
                .OrderBy(pair => pair.Value.X509Certificate2.FriendlyName)
                .Select(identity => identity.Key)
                .ToArray();
        }

        static bool UpdateGenericPassword(string serviceName, string accountName, byte[] password)
        {
            return UpdateGenericPassword(serviceName, accountName, NSData.FromArray(password));
        }

        static bool UpdateGenericPassword(string serviceName, string accountName, string password)
        {
            return UpdateGenericPassword(serviceName, accountName, NSData.FromString(password));
        }

        /// <summary>
        /// The query matches on service and account only, and newValues replaces the item's data.
        /// With no matching item, the update fails and is logged.
        /// </summary>
        static bool UpdateGenericPassword(string serviceName, string accountName, NSData password)
        {
            var query = new SecRecord(SecKind.GenericPassword) { Service = serviceName, Account = accountName };
            var newValues = new SecRecord(SecKind.GenericPassword) { Service = serviceName, Account = accountName, ValueData = password };

            var updateStatus = SecKeyChain.Update(query, newValues);

            if (updateStatus == SecStatusCode.Success)
            {
                return true;
            }
            else
            {
                LogManager.LogError($"{nameof(KeychainManager)}.{nameof(UpdateGenericPassword)} failed: {updateStatus} ({(int)updateStatus})");
                return false;
            }
        }
    }

}
