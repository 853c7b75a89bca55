using System.Diagnostics;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Tests
{
    // 006 exports: RTF, XAR archives, reports, documents, import and export of entries.
    [Collection("App state")]
    public class ExportTests : DataFolderTests
    {
        [Fact]
        public void TextGoesToRtfAndBack()
        {
            var service = new RtfHelperService();
            string rtf = @"{\rtf1\ansi{\fonttbl\f0\fswiss Helvetica;}{\*\generator Test;}\f0 " + service.ToRtf(@"C:\a {b} é") + @"\par {\v hidden}next\tab \'e0}";

            Assert.Equal("C:\\a {b} é\nnext\tà", service.ToText(rtf));
            Assert.Equal("plain text", service.ToText("plain text"));
            Assert.Equal(string.Empty, service.ToText(null));
            Assert.Equal(@"{\rtf1 unbalanced", service.ToText(@"{\rtf1 unbalanced"));
        }

        [Fact]
        public void AFileIsExtractedFromAXarArchive()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "xar")))
                root = Path.GetDirectoryName(root);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            Directory.CreateDirectory(Path.Combine(folder, "pkg", "Payload"));
            File.WriteAllText(Path.Combine(folder, "pkg", "Payload", "app.txt"), "payload");
            File.WriteAllText(Path.Combine(folder, "pkg", "Distribution"), "<installer-gui-script/>");
            string archive = Path.Combine(folder, "app.pkg");
            Process.Start(new ProcessStartInfo("bsdtar") { ArgumentList = { "--format", "xar", "-cf", archive, "Distribution", "Payload" }, WorkingDirectory = Path.Combine(folder, "pkg") }).WaitForExit();

            string file = XarHelper.ExtractFileFromXarFile(archive, "Payload/app.txt", out string temp);
            Assert.Equal(Path.Combine(temp, "Payload", "app.txt"), file);
            Assert.Equal("payload", File.ReadAllText(file));
            Directory.Delete(temp, true);

            Assert.Null(XarHelper.ExtractFileFromXarFile(Path.Combine(folder, "pkg", "Distribution"), "Payload/app.txt", out temp));
            Directory.Delete(temp, true);
            Assert.Null(XarHelper.ExtractFileFromXarFile(Path.Combine(folder, "missing.pkg"), "Payload/app.txt", out temp));
            Assert.Null(temp);
        }
    }
}
