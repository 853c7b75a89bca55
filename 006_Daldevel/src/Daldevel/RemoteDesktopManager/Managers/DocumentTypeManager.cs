/*
 * Keeps a static registry of document type descriptors, filled once by the static constructor, and
 * uses it to look up a descriptor by file extension, by a connection's document type and subtype,
 * or by an explicit type and subtype; the first match in registration order wins. The export
 * methods turn a document connection's content into bytes, a file path or text by switching on
 * DocumentDataMode: Data reads bytes stored on the connection, AttachmentDBV2 goes through
 * AttachmentManager, and any other mode treats Filename as a local path or an http(s) URL that is
 * first downloaded to the temp directory. Further helpers pick filters, default actions and
 * read-only state, and warn when an embedded document exceeds the offline sync size limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using Daldevel.RemoteDesktopManager.Core;
using System.IO;
using RemoteDesktopManager;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class DocumentTypeManager
    {
        /// <summary>
        /// Registration order matters because every Find overload returns the first matching
        /// descriptor; only Load, run from the static constructor, adds to this list.
        /// </summary>
        private static readonly List<DocumentTypeDescriptor> descriptors = new List<DocumentTypeDescriptor>();

        /// <summary>
        /// Returns a new array on each call, so callers iterate a snapshot and cannot change the
        /// registry.
        /// </summary>
        public static DocumentTypeDescriptor[] Descriptors => descriptors.ToArray();

        static DocumentTypeManager()
        {
            // Runs once, before the first use of any member, so the registry is populated before
            // any lookup.
            Load();
        }

        /// <summary>
        /// Does nothing when the main engine does not allow OfflineAdmin; otherwise it stores
        /// offlineSyncMode on the connection first, so OfflineManager computes the enforced mode
        /// with the new value. It only shows a warning and never blocks the save.
        /// </summary>
        public static void CheckForOfflineSyncMaxFileSize(Connection connection, DocumentDataMode mode, SynchronizeDocumentToOfflineMode offlineSyncMode)
        {
            var engine = EngineCurrencyManager.MainEngine;

            if (!engine.AllowOffline(OfflineMode.OfflineAdmin))
            {
                return;
            }

            connection.Security.SynchronizeDocumentToOfflineMode = offlineSyncMode;
            var enforcedSyncMode = OfflineManager.GetSynchronizeDocumentToOfflineMode(engine, connection);
            // Only embedded content is synced, so documents held as a file path or URL skip the
            // size check.
            var modeIsDbVal = mode == DocumentDataMode.Data || mode == DocumentDataMode.AttachmentDBV2;
            if (modeIsDbVal && enforcedSyncMode == SynchronizeDocumentToOfflineMode.Sync)
            {
                int maximumFileSizeGlobalSetting = EngineCurrencyManager.DataSourceEngine.DataSourceSettings.OfflineModeDocumentSyncMaximumFileSize;
                decimal connectionFileSize = connection.Document.Size;
                // Strictly greater: with a limit of 10 a document measuring 12 MB warns, while
                // exactly 10 MB does not; the limit is inserted into the message.
                if (FileManager.GetFileSizeInMB(connectionFileSize) > maximumFileSizeGlobalSetting)
                    UIService.ShowWarningMessage(string.Format(MsgResources.TheStoredDocumentIsOverXMbAndWillNotBeSyncedAskAdministratorToUpgradeMax, maximumFileSizeGlobalSetting));
            }
        }

        /// <summary>
        /// Downloads a URL into the temp directory under its last path segment and returns the
        /// local path, or null when the URL has no file name, the download throws, or no file
        /// exists afterwards. returnValue is set inside the lambda and read after ShowWaitProgress
        /// returns.
        /// </summary>
        public static string DownloadWebFile(string httpFilename, bool useDefaultCredentials)
        {
            string returnValue = null;

            UIService.ShowWaitProgress("Downloading File ...", () =>
            {
                string filename = Path.GetFileName(httpFilename);
                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }

                string destination = Daldevel.Utils.FileUtils.Combine(FileManager.TempDirectory, filename);
                // Clears the read-only flag that an earlier export may have put on a file of the
                // same name, so DownloadFile can overwrite it.
                FileUtils.SetFileReadOnly(destination, false);

                try
                {
                    WebClient webClient = new WebClient();

                    if (useDefaultCredentials)
                    {
                        // Sends the current process user's Windows credentials, for servers that
                        // require integrated authentication.
                        webClient.Credentials = CredentialCache.DefaultCredentials;
                    }

                    webClient.DownloadFile(httpFilename, destination);

                    if (File.Exists(destination))
                    {
                        returnValue = destination;
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and shown to the user, then the method returns null
                    // because returnValue was never set.
                    LogManager.LogSilentError(ex);
                    UIService.ShowErrorMessage(string.Format(MsgResources.UnableToRetrieveX, filename));
                }
            });

            return returnValue;
        }

        public static byte[] ExportDocumentToBytes(ConnectionEngine engine, Connection connection)
        {
            // The default branch covers every mode other than the two listed cases and treats
            // Filename as either a web URL or a local path.
            switch (connection.Document.DocumentDataMode)
            {
                default:
                {
                    // A URL is downloaded to a temp file, read fully, and the temp file is
                    // deleted; a failed download yields null.
                    if (IsValidWebUrl(connection.Document.Filename))
                    {
                        string tempFile = DownloadWebFile(connection.Document.Filename, connection.Document.UseWebDefaultCredentials);

                        if (string.IsNullOrEmpty(tempFile))
                        {
                            return null;
                        }

                        byte[] result = FileUtils.ReadAllBytes(tempFile);
                        File.Delete(tempFile);
                        return result;
                    }

                    // A local path is read in place; no temp copy is made.
                    return FileUtils.ReadAllBytes(connection.Document.Filename);
                }

                case DocumentDataMode.AttachmentDBV2:
                    return AttachmentManager.ExportToBytesEmbeddedAttachment(engine, connection.ID.ToString(), PrivateAttachmentType.AttachmentV2);

                case DocumentDataMode.Data:
                    return ExportToBytesEmbeddedDataInConnection(connection);
            }
        }

        /// <summary>
        /// Returns a path an opener can use. A URL is downloaded and the temp copy is always marked
        /// read-only whatever tempDocumentReadOnly says, unless webSupportedDirectly is true, in
        /// which case the URL itself is returned. A local path is returned as is, so edits go to
        /// the original file.
        /// </summary>
        public static string ExportDocumentToFile(ConnectionEngine engine, Connection connection, bool tempDocumentReadOnly = true, bool webSupportedDirectly = false)
        {
            switch (connection.Document.DocumentDataMode)
            {
                default:
                {
                    if (!webSupportedDirectly && IsValidWebUrl(connection.Document.Filename))
                    {
                        string tempFile = DownloadWebFile(connection.Document.Filename, connection.Document.UseWebDefaultCredentials);

                        if (string.IsNullOrEmpty(tempFile))
                        {
                            return null;
                        }

                        FileUtils.SetFileReadOnly(tempFile, true);
                        return tempFile;
                    }
                    
                    return connection.Document.Filename;
                }

                case DocumentDataMode.AttachmentDBV2:
                    // Passes the document file name and, when the connection has offline embedded
                    // data, that cached data; the ?. yields null when OfflineEmbeddedDataInfo is
                    // null.
                    return AttachmentManager.ExportToFileEmbeddedAttachment(engine, connection.ID.ToString(), PrivateAttachmentType.AttachmentV2, tempDocumentReadOnly, connection.Document.Filename, connection.OfflineEmbeddedDataInfo?.Data);
                case DocumentDataMode.Data:
                    return ExportToFileEmbeddedDataInConnection(connection, tempDocumentReadOnly ,connection.Document.Filename);
            }
        }

        public static string ExportDocumentToString(ConnectionEngine engine, Connection connection)
        {
            // Decodes the same bytes ExportDocumentToBytes returns, so it follows that method's
            // mode dispatch.
            return StringUtils.FromBytes(ExportDocumentToBytes(engine, connection));
        }

        public static string ExportDocumentToText(ConnectionEngine engine, Connection connection, bool tempDocumentReadOnly = true, bool webSupportedDirectly = false)
        {
            switch (connection.Document.DocumentDataMode)
            {
                default:
                {
                    // Uses ValidationHelper's URL test rather than this class's private
                    // IsValidWebUrl.
                    if (ValidationHelper.IsValidWebUrl(connection.Document.Filename))
                    {
                        string tempFile = DownloadWebFile(connection.Document.Filename, connection.Document.UseWebDefaultCredentials);

                        if (string.IsNullOrEmpty(tempFile))
                        {
                            return null;
                        }

                        string result = FileUtils.ReadAllText(tempFile);
                        File.Delete(tempFile);
                        return result;
                    }

                    return FileUtils.ReadAllText(connection.Document.Filename);
                }

                case DocumentDataMode.AttachmentDBV2:
                    return AttachmentManager.ExportToTextEmbeddedAttachment(engine, connection.ID.ToString(), PrivateAttachmentType.AttachmentV2, connection.OfflineEmbeddedDataInfo?.Data);

                case DocumentDataMode.Data:
                    // Data mode is decoded as UTF-8 in ExportToTextEmbeddedDataInConnection.
                    return ExportToTextEmbeddedDataInConnection(connection);
            }
        }

        /// <summary>
        /// Returns the raw embedded bytes, or null when connection is null.
        /// </summary>
        public static byte[] ExportToBytesEmbeddedDataInConnection(Connection connection)
        {
            return connection?.Document.Data;
        }

        /// <summary>
        /// Matches the file's extension, without its dot, case-insensitively against each
        /// descriptor's Filter entries. For "notes.TXT" the key is "TXT", which matches a filter
        /// entry "txt"; because the comparison is plain equality, only bare extensions in Filter
        /// can match. Returns null for an empty name or a name with no extension.
        /// </summary>
        public static DocumentTypeDescriptor Find(ConnectionEngine engine, string fileName)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            var fileNameAsFilter = FileUtils.GetExtension(fileName);

            if (string.IsNullOrEmpty(fileNameAsFilter))
            {
                return null;
            }

            fileNameAsFilter = fileNameAsFilter.TrimStart('.');

            return descriptors.FirstOrDefault(connectionTypeDescriptor => connectionTypeDescriptor.Filter.Any(filter => filter.ToUpper() == fileNameAsFilter.ToUpper()));
        }

        public static DocumentTypeDescriptor Find(ConnectionEngine engine, Connection connection)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            // Only Document connections have a descriptor; anything else returns null.
            if (connection == null ||
                connection.ConnectionType != ConnectionType.Document)
            {
                return null;
            }

            foreach (var descriptor in descriptors)
            {
                // Null and empty subtypes both become "", so a connection without a subtype
                // matches a descriptor without one.
                if (descriptor.ConnectionType == connection.Document.DocumentType &&
                    StringUtils.NullToEmpty(descriptor.SubType).ToUpper() == StringUtils.NullToEmpty(connection.Document.ConnectionSubType).ToUpper())
                {
                    return descriptor;
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the Connection overload, a null subtype returns null here, while an empty subtype
        /// matches descriptors whose SubType is null or empty; the comparison uses current-culture
        /// ignore-case.
        /// </summary>
        public static DocumentTypeDescriptor Find(ConnectionEngine engine, DocumentConnectionType? connectionType, string connectionSubType)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (!connectionType.HasValue ||
                connectionSubType == null)
            {
                return null;
            }

            return descriptors.FirstOrDefault((descriptor) => (descriptor.ConnectionType == connectionType.GetValueOrDefault() &&
                                                               String.Equals(StringUtils.NullToEmpty(descriptor.SubType), StringUtils.NullToEmpty(connectionSubType), StringComparison.CurrentCultureIgnoreCase)));
        }

        /// <summary>
        /// Maps the user's DefaultDocumentAction option to an open mode; ExternalTool, any value
        /// not listed, and a null connection all give Default.
        /// </summary>
        public static OpenConnectionMode GetDefaultAction(Connection connection)
        {
            if (connection == null)
            {
                return OpenConnectionMode.Default;
            }

            switch (OptionManager.Options.DefaultDocumentAction)
            {
                case DefaultEntryAction.ExternalTool:
                    return OpenConnectionMode.Default;

                case DefaultEntryAction.Properties:
                    return OpenConnectionMode.EditProperties;

                case DefaultEntryAction.Credentials:
                    return OpenConnectionMode.EditConnection;

                case DefaultEntryAction.Launch:
                    return OpenConnectionMode.Launch;
            }

            return OpenConnectionMode.Default;
        }

        /// <summary>
        /// Returns the ConnectionType of the first descriptor whose IsDocumentFile accepts the
        /// name, and ActiveDocument when none does.
        /// </summary>
        public static DocumentConnectionType GetDocumentTypeFromExtension(string fileName)
        {
            foreach (var descriptor in Descriptors)
            {
                if (descriptor.IsDocumentFile(fileName))
                {
                    return descriptor.ConnectionType;
                }
            }
            return DocumentConnectionType.ActiveDocument;
        }

        /// <summary>
        /// Falls back to the all-files filter when no descriptor matches, whereas the Connection
        /// overload below returns null.
        /// </summary>
        public static string[] GetFilter(ConnectionEngine engine, DocumentConnectionType documentConnectionType, string connectionSubType)
        {
            var documentTypeDescriptor = Find(engine, documentConnectionType, connectionSubType);

            if (documentTypeDescriptor == null)
            {
                return FilterConsts.ALL_FILES_FILTER;
            }

            return documentTypeDescriptor.Filter;
        }

        public static string[] GetFilter(ConnectionEngine engine, Connection connection)
        {
            var documentTypeDescriptor = Find(engine, connection);

            if (documentTypeDescriptor == null)
            {
                return null;
            }

            return documentTypeDescriptor.Filter;
        }

        /// <summary>
        /// Concatenates the enum name and subtype with no separator: (Text, null) gives "Text", and
        /// (Text, "Rtf") gives "TextRtf".
        /// </summary>
        public static string GetTypeID(DocumentConnectionType connectionType, string connectionSubType)
        {
            if (String.IsNullOrEmpty(connectionSubType))
            {
                return connectionType.ToString();
            }

            return connectionType + connectionSubType;
        }

        public static bool IsEditor(Connection connection)
        {
            // A null connection yields null, which fails the pattern, so the result is false.
            return connection?.Document.DocumentType is DocumentConnectionType.Html or DocumentConnectionType.Text or DocumentConnectionType.Phonebook;
        }

        public static bool IsEmbeddedDataInAttachment(Connection connection)
        {
            if (connection == null)
            {
                return false;
            }

            return connection.Document.DocumentDataMode == DocumentDataMode.AttachmentDBV2;
        }

        /// <summary>
        /// True only when a descriptor exists for the type and subtype and SupportService accepts
        /// it; a null subtype finds no descriptor and gives false.
        /// </summary>
        public static bool IsSupported(ConnectionEngine engine, DocumentConnection connection)
        {
            var descriptor = Find(engine, connection.DocumentType, connection.ConnectionSubType);

            return descriptor != null && SupportService.IsSupported(descriptor);
        }

        public static bool IsSupported(ConnectionEngine engine, DocumentConnectionType type, string subType)
        {
            var descriptor = Find(engine, type, subType);

            return descriptor != null && SupportService.IsSupported(descriptor);
        }

        /// <summary>
        /// Web documents are always downloaded here, because webSupportedDirectly keeps its default
        /// of false.
        /// </summary>
        public static string PrepareDocument(ConnectionEngine engine, Connection connection, bool tempDocumentReadOnly = true)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);
            return ExportDocumentToFile(engine, connection, tempDocumentReadOnly);
        }

        /// <summary>
        /// Marks the file read-only when reloading, when the caller asks for it, or when checkout
        /// info says the current user cannot edit; otherwise it clears the flag. Every other
        /// attribute is preserved by the bitwise operations, and any failure is logged at debug
        /// level and swallowed.
        /// </summary>
        public static void SetReadOnlyStateOnOpen(ConnectionEngine engine, Connection connection, string filename, OpenConnectionMode openConnectionMode, bool isReadOnly = false)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            try
            {
                FileAttributes fileInfo = File.GetAttributes(filename);
                // Short-circuit evaluation means checkout info is queried only when the first two
                // conditions are false.
                if (openConnectionMode == OpenConnectionMode.Reload || isReadOnly || !((RemoteDesktopManager.Engine.ConnectionEngine)engine).GetCheckoutInfo(connection).CanEdit(engine.Context.User.UserID))
                {
                    fileInfo = fileInfo | FileAttributes.ReadOnly;
                }
                else
                {
                    fileInfo = fileInfo & ~FileAttributes.ReadOnly;
                }

                File.SetAttributes(filename, fileInfo);
            }
            catch (Exception ex)
            {
                LogManager.LogDebug(ex);
            }
        }

        /// <summary>
        /// False when the connection has no matching descriptor; SupportExternal below follows the
        /// same rule.
        /// </summary>
        public static bool SupportEmbedded(ConnectionEngine engine, Connection connection)
        {
            var descriptor = Find(engine, connection);

            if (descriptor == null)
            {
                return false;
            }

            return descriptor.SupportEmbedded;
        }

        public static bool SupportExternal(ConnectionEngine engine, Connection connection)
        {
            var descriptor = Find(engine, connection);

            if (descriptor == null)
            {
                return false;
            }

            return descriptor.SupportExternal;
        }

        /// <summary>
        /// Writes the embedded bytes to the temp directory under the document's file name with its
        /// directory stripped, so two documents with the same name share one temp path and the
        /// later export replaces the earlier one.
        /// </summary>
        private static string ExportToFileEmbeddedDataInConnection(Connection connection, bool readOnly, string fileName)
        {
            if (connection == null)
            {
                return null;
            }

            string filename = Path.GetFileName(fileName);
            filename = Daldevel.Utils.FileUtils.Combine(FileManager.TempDirectory, filename);

            byte[] bytes = connection.Document.Data;
            // An earlier export may have left the file read-only, so the flag is cleared before
            // deleting and rewriting it.
            if (File.Exists(filename))
            {
                FileUtils.SetFileReadOnly(filename, false);
                File.Delete(filename);
            }
              
            File.WriteAllBytes(filename, bytes);

            if (readOnly)
            {
                FileUtils.SetFileReadOnly(filename, true);
            }

            return filename;
        }

        private static string ExportToTextEmbeddedDataInConnection(Connection connection)
        {
            // Decodes the embedded bytes as UTF-8; a null connection gives null.
            return connection != null ? Encoding.UTF8.GetString(connection.Document.Data) : null;
        }

        private static bool IsValidWebUrl(string url)
        {
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return false;
            }

            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The order of these registrations decides which descriptor wins when several match in
        /// Find or GetDocumentTypeFromExtension.
        /// </summary>
        private static void Load()
        {
            descriptors.Add(new CertificateDocumentTypeDescriptor());
            descriptors.Add(new DefaultDocumentTypeDescriptor());
            descriptors.Add(new DaldevelDocumentationTypeDescriptor());
            descriptors.Add(new EmailDocumentTypeDescriptor());
            descriptors.Add(new ExcelDocumentTypeDescriptor());
            descriptors.Add(new HtmlDocumentTypeDescriptor());
            descriptors.Add(new WordDocumentTypeDescriptor());
            descriptors.Add(new PowerPointDocumentTypeDescriptor());
            descriptors.Add(new OneNoteDocumentTypeDescriptor());
            descriptors.Add(new PDFDocumentTypeDescriptor());
            descriptors.Add(new VisioDocumentTypeDescriptor());
            descriptors.Add(new TextPlainDocumentTypeDescriptor());
            descriptors.Add(new TextRtfDocumentTypeDescriptor());
            descriptors.Add(new ImageDocumentTypeDescriptor());
            descriptors.Add(new PhonebookDocumentTypeDescriptor());
            descriptors.Add(new SpreadsheetDocumentTypeDescriptor());
            descriptors.Add(new RichTextEditorDocumentTypeDescriptor());
            descriptors.Add(new VideoDocumentTypeDescriptor());
            descriptors.Add(new HtmlEditorDocumentTypeDescriptor());
            descriptors.Add(new RDDDocumentTypeDescriptor());
            descriptors.Add(new TextEditorDocumentTypeDescriptor());
            descriptors.Add(new XMLDocumentTypeDescriptor());
            descriptors.Add(new JsonDocumentTypeDescriptor());
            descriptors.Add(new SourceCodeDocumentTypeDescriptor());
            descriptors.Add(new ConfigDocumentTypeDescriptor());
            descriptors.Add(new DockerfileDocumentTypeDescriptor());
            descriptors.Add(new YAMLDocumentTypeDescriptor());
            descriptors.Add(new TerraformDocumentTypeDescriptor());
        }
    }
}
