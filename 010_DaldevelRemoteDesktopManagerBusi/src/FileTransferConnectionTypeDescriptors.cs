// The kinds of session: file transfer and storage.
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The number is the default port given to ConnectionTypeDescriptor: 21 for both FTP kinds, 69
    /// for TFTP and 22 for SCP and SFTP.
    /// </summary>
    public class FtpConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.FTP, 21);

    /// <summary>
    /// Native FTP and native SFTP override SupportEmbedded to true, and no other class here
    /// overrides it.
    /// </summary>
    public class NativeFtpConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.FTPNative, 21)
    {
        public override bool SupportEmbedded => true;
    }

    public class NativeTftpConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.TFTP, 69);
    public class NativeScpConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SCP, 22);

    public class NativeSftpConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SFTP, 22)
    {
        public override bool SupportEmbedded => true;
    }

    /// <summary>
    /// WebDav defaults to port 443 and SMB to 445.
    /// </summary>
    public class WebDavConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.WebDav, 443);
    public class SMBConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.SMB, 445);
    /// <summary>
    /// From here on, the explorer and cloud storage kinds pass no port.
    /// </summary>
    public class FileExplorerConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.FileExplorer);
    public class DropBoxExplorerConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.DropBox);
    public class OneDriveExplorerConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.OneDrive);
    public class GoogleDriveConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.GoogleDrive);
    public class S3ConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.S3);
    public class AzureBlobStorageConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.AzureBlobStorage);
    public class AzureTableStorageConnectionTypeDescriptor() : ConnectionTypeDescriptor(ConnectionType.AzureTableStorage);
}
