/*
 * Reads a KeePass XML export and turns each entry into a website or credential connection. Import
 * strips History elements and deserializes the file. When attachments are requested, it decodes
 * the Meta binaries (base64, then gzip) into an indexed list. It then walks the Root groups
 * recursively, building backslash-joined group paths. Each entry is converted according to the
 * transfer type and the enabled sync fields, tagged with its UUID, and, when attachments are on,
 * the binaries it references by index become AttachmentItem records kept on the instance. Callers
 * read those records with GetAttachmentItems after Import, and each Import replaces both lists.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Business.Importers.KeePass;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Business.Importers
{
    public class KeePassXmlImporter
    {
        private readonly IKeePassXmlImporterExecutionContext context;
        /// <summary>
        /// Attachment records built by the latest Import. They stay here until GetAttachmentItems
        /// is called with clear set to true.
        /// </summary>
        private List<AttachmentItem> attachmentItems = new List<AttachmentItem>();
        /// <summary>
        /// Decoded Meta binaries in file order. An entry's binary Ref is used as an index into this
        /// list.
        /// </summary>
        private List<byte[]> attachments = new List<byte[]>();

        public KeePassXmlImporter(IKeePassXmlImporterExecutionContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Returns a snapshot array. With clear true (the default) it also empties both lists, so a
        /// second call returns an empty array until the next Import.
        /// </summary>
        public AttachmentItem[] GetAttachmentItems(bool clear = true)
        {
            var attachmentItemsArray = this.attachmentItems.ToArray();
            if (clear)
            {
                this.attachmentItems.Clear();
                this.attachments.Clear();
            }

            return attachmentItemsArray;
        }

        /// <summary>
        /// Returns an empty array, after showing an error message, when the file does not exist.
        /// Returns null when reading, parsing or converting throws, after logging the exception
        /// silently. Callers must therefore handle both an empty array and null.
        /// </summary>
        public Connection[] Import(string fileName, XmlTransferType xmlTransferType, SyncField[] fieldsToSynchronize, bool importAttachments)
        {
            if (!File.Exists(fileName))
            {
                this.context.ShowErrorMessage(MsgResources.UnableToFindTheKeePassDatabase);
                return Array.Empty<Connection>();
            }

            try
            {
                // History elements are removed from the XML text before deserialization, so only
                // each entry's current values are read.
                var content = FileUtils.ReadAllText(fileName).RemoveNodes("History");
                var obj = SerializationManager.LoadObjectFromStringNotNull<KeePassFile>(content);
                var connections = new List<Connection>();

                // Both lists are replaced on every Import, which drops any attachment records from
                // an earlier call that were never retrieved.
                this.attachments = new List<byte[]>();
                this.attachmentItems = new List<AttachmentItem>();
                if (importAttachments)
                {
                    // This first pass only collects binaries, so every index exists before any
                    // entry is converted in the second pass.
                    foreach (object item in obj.Items)
                    {
                        if (item is KeePassFileMeta meta)
                        {
                            if (meta.Binaries is not null)
                            {
                                foreach (var binary in meta.Binaries)
                                {
                                    if (binary.Binary is not null)
                                    {
                                        // Each binary is base64-decoded and then
                                        // gzip-decompressed. Its position in this list is the
                                        // number that entry Ref values point to.
                                        this.attachments.Add(CompressionUtils.Decompress(Convert.FromBase64String(binary.Binary), CompressionUtilsMode.GZip));
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (object item in obj.Items)
                {
                    if (item is KeePassFileRoot root)
                    {
                        // Top-level groups start with an empty parent, so their path is just their
                        // own name.
                        var parentGroup = string.Empty;
                        foreach (var group in root.Group)
                        {
                            if (group != null)
                            {
                                this.ProcessGroup(xmlTransferType, group, parentGroup, connections, fieldsToSynchronize, importAttachments);
                            }
                        }
                    }
                }

                return connections.ToArray();
            }
            catch (Exception ex)
            {
                this.context.LogSilentError(ex);
                return null;
            }
        }

        /// <summary>
        /// Creates one AttachmentItem per binary reference on the entry, linked to the connection
        /// by its ID. The Ref text is converted to an integer index, and a reference at or beyond
        /// the list length is skipped; for example, Ref "2" with two decoded binaries adds nothing.
        /// </summary>
        private void AddAttachments(Connection connection, GroupEntry groupEntry)
        {
            if (groupEntry.Binaries == null)
            {
                return;
            }

            foreach (var groupEntryBinary in groupEntry.Binaries)
            {
                var @ref = groupEntryBinary.Value.Ref.ToInt();

                if (this.attachments.Count > @ref)
                {
                    var att = new AttachmentItem
                    {
                        ConnectionID = connection.ID,
                        Filename = groupEntryBinary.Key,
                        Title = Path.GetFileName(groupEntryBinary.Key),
                        AttachmentData = this.attachments[@ref],
                        DisplayMode = ConnectionDisplayMode.InformationIconAndTab
                    };

                    // When the host recognizes the filename, the document type and preview subtype
                    // are set, and DisplayTabInformation switches the display to a tab without an
                    // icon. Otherwise the InformationIconAndTab default stays.
                    var val = this.context.GetDocumentConnectionTypeBasedOnFilename(groupEntryBinary.Key);
                    if (val != null)
                    {
                        att.Document.DocumentType = val.Value.DocumentConnectionType;
                        att.Document.ConnectionSubType = val.Value.Preview;

                        if (val.Value.DisplayTabInformation)
                        {
                            att.DisplayMode = ConnectionDisplayMode.InformationTabWithoutIcon;
                        }
                    }

                    this.attachmentItems.Add(att);
                }
            }
        }

        /// <summary>
        /// Joins paths with a backslash; for example, parent "Root\Web" and name "Mail" give
        /// "Root\Web\Mail". A null or empty parent yields the name alone.
        /// </summary>
        private string ConcatGroup(string parentGroup, string name)
        {
            if (string.IsNullOrEmpty(parentGroup))
            {
                return name;
            }

            return parentGroup + @"\" + name;
        }

        /// <summary>
        /// Builds a Credential connection from the entry's key/value strings. Keys are compared in
        /// lower case, and each field is copied only when fieldsToSynchronize holds an enabled
        /// SyncField for it. Returns null when the host cannot create the instance.
        /// </summary>
        private Connection? ConvertToCredential(GroupEntry groupEntry, string groupName, SyncField[] fieldsToSynchronize)
        {
            var connection = this.context.CreateConnectionInstance(ConnectionType.Credential);
            if (connection == null)
            {
                return null;
            }

            foreach (var groupEntryString in groupEntry.String)
            {
                // Only the first value of each string is used; a missing or null value becomes an
                // empty string.
                var value = groupEntryString.Value.Length > 0 ? groupEntryString.Value[0].Value : string.Empty;
                value ??= string.Empty;

                switch (groupEntryString.Key.ToLower())
                {
                    case "title":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.Name && f.Enabled))
                        {
                            connection.Name = value;
                        }
                        break;

                    case "username":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.UserName && f.Enabled))
                        {
                            connection.Credentials.UserName = value;
                        }
                        break;

                    case "password":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.Password && f.Enabled))
                        {
                            connection.Credentials.Password = value;
                        }
                        break;

                    case "notes":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.Notes && f.Enabled))
                        {
                            connection.Description = value;
                        }
                        break;

                    case "url":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.Url && f.Enabled) && !string.IsNullOrEmpty(value))
                        {
                            connection.Url = value;
                            connection.Description = string.IsNullOrEmpty(connection.Description) ? value : connection.Description + System.Environment.NewLine + value;
                        }
                        break;
                }
            }

            connection.OpenEmbedded = true;
            // The group path is placed under the host's base group, if one is set, through
            // GetGroup.
            connection.Group = GetGroup(groupName);
            return connection;
        }

        /// <summary>
        /// Uses the same key matching as ConvertToCredential but writes into the Web fields. Here
        /// the URL goes to WebBrowserUrl even when it is empty, and it is not added to the
        /// description.
        /// </summary>
        private Connection? ConvertToWebsite(GroupEntry groupEntry, string groupName, SyncField[] fieldsToSynchronize)
        {
            var connection = this.context.CreateConnectionInstance(ConnectionType.Web);
            if (connection == null)
            {
                return null;
            }

            foreach (var groupEntryString in groupEntry.String)
            {
                var value = groupEntryString.Value.Length > 0 ? groupEntryString.Value[0].Value : string.Empty;
                value ??= string.Empty;

                switch (groupEntryString.Key.ToLower())
                {
                    case "title":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.Name && f.Enabled))
                        {
                            connection.Name = value;
                        }
                        break;

                    case "username":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.UserName && f.Enabled))
                        {
                            connection.Web.UserName = value;
                        }
                        break;

                    case "password":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.Password && f.Enabled))
                        {
                            connection.Web.Password = value;
                        }
                        break;

                    case "notes":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.Notes && f.Enabled))
                        {
                            connection.Description = value;
                        }
                        break;

                    case "url":
                        if (fieldsToSynchronize.Any(f => f != null && f.Field == SyncFieldName.Url && f.Enabled))
                        {
                            connection.WebBrowserUrl = value;
                        }
                        break;
                }
            }

            connection.OpenEmbedded = true;
            connection.Group = GetGroup(groupName);
            return connection;
        }

        /// <summary>
        /// Picks the converter by transfer type. Any other type, or a null result from the
        /// converter, drops the entry.
        /// </summary>
        private void ProcessEntry(XmlTransferType xmlTransferType, GroupEntry groupEntry, string parentGroup, List<Connection> connections, SyncField[] fieldsToSynchronize, bool importAttachments)
        {
            Connection? newConnection = xmlTransferType switch
            {
                XmlTransferType.Website => ConvertToWebsite(groupEntry, parentGroup, fieldsToSynchronize),
                XmlTransferType.Credentials => ConvertToCredential(groupEntry, parentGroup, fieldsToSynchronize),
                _ => null
            };

            if (newConnection == null)
            {
                return;
            }

            // The KeePass entry UUID is kept on the connection as SynchronizedItemID.
            newConnection.SynchronizedItemID = groupEntry.UUID;

            if (importAttachments)
            {
                // Runs after the connection exists, because each attachment record takes its
                // ConnectionID from the connection.
                this.AddAttachments(newConnection, groupEntry);
            }

            connections.Add(newConnection);
        }

        /// <summary>
        /// Walks the tree depth first. Subgroups (Group1) are processed before this group's own
        /// entries, so entries from subgroups appear earlier in the result. The combined path is
        /// passed down, so every entry receives its full group path.
        /// </summary>
        private void ProcessGroup(XmlTransferType xmlTransferType, Group? groupItem, string parentGroup, List<Connection> connections, SyncField[] fieldsToSynchronize, bool importAttachments)
        {
            if (groupItem == null)
            {
                return;
            }

            var group = this.ConcatGroup(parentGroup, groupItem.Name);

            if (groupItem.Group1 != null)
            {
                foreach (var innerGroup in groupItem.Group1)
                {
                    this.ProcessGroup(xmlTransferType, innerGroup, group, connections, fieldsToSynchronize, importAttachments);
                }
            }

            if (groupItem.Entry != null)
            {
                foreach (var groupEntry in groupItem.Entry)
                {
                    this.ProcessEntry(xmlTransferType, groupEntry, group, connections, fieldsToSynchronize, importAttachments);
                }
            }
        }

        /// <summary>
        /// Prefixes the host's base group through FileUtils.Combine when one is set; otherwise the
        /// KeePass path is used unchanged.
        /// </summary>
        private string GetGroup(string groupName)
        {
            var baseGroup = this.context.GetBaseGroup();

            if (string.IsNullOrEmpty(baseGroup))
            {
                return groupName;
            }

            return FileUtils.Combine(baseGroup, groupName);
        }
    }
}
