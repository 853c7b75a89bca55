/*
 * Reads an entry's attachment as bytes, a temporary file or UTF-8 text. The offline copy's bytes
 * win over the data source's, and both export forms build on the byte read.
 */
using System.IO;
using System.Text;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The attachments that a data source keeps for its entries, read out as bytes, a file or text. The offline copy's
    /// content serves when there is one.
    /// </summary>
    public static class AttachmentManager
    {
        public static byte[] ExportToBytesEmbeddedAttachment(ConnectionEngine engine, string connectionID, PrivateAttachmentType type, byte[] offlineData = null)
        {
            // With no offline data and no open data source, the result is null.
            return offlineData ?? engine.DataSource?.LoadAttachment(connectionID, type);
        }

        public static string ExportToFileEmbeddedAttachment(ConnectionEngine engine, string connectionID, PrivateAttachmentType type, bool readOnly, string fileName, byte[] offlineData)
        {
            var data = ExportToBytesEmbeddedAttachment(engine, connectionID, type, offlineData);
            // Without data, no file is written and null is returned.
            if (data == null)
                return null;

            // Only the file name is kept, so "docs/report.pdf" becomes report.pdf in the temp
            // directory, and an earlier export with that name is overwritten.
            var destination = Path.Combine(FileManager.TempDirectory, Path.GetFileName(fileName));
            // The read-only state is set off before writing, then set to what readOnly asks once
            // the bytes are written.
            Daldevel.Utils.FileUtils.SetFileReadOnly(destination, false);
            File.WriteAllBytes(destination, data);
            Daldevel.Utils.FileUtils.SetFileReadOnly(destination, readOnly);

            return destination;
        }

        public static string ExportToTextEmbeddedAttachment(ConnectionEngine engine, string connectionID, PrivateAttachmentType type, byte[] offlineData)
        {
            var data = ExportToBytesEmbeddedAttachment(engine, connectionID, type, offlineData);
            return data == null ? null : Encoding.UTF8.GetString(data);
        }
    }
}
