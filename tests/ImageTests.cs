/*
 * Checks how the app picks and builds images: the default icon and SVG name per entry kind, an
 * entry's index in the image lists, images decoded from bytes under a size cap, and favicons
 * fetched from a site's root and cached. It also covers custom images kept as entries of the
 * system vault and linked to entries by ID, colored custom icons cached as files, migration of
 * entry images into the vault, and bitmap wrappers. Png builds a blank image of a given size, so
 * tests can check sizes on the way back. Tests that set the current engine clear it at their end.
 */
using System.Drawing.Imaging;
using System.Net;
using System.Net.Sockets;
using AppKit;
using CoreGraphics;
using Daldevel.Graphics;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Utils;

namespace Daldevel.Tests
{
    // Entry icons and custom images (006): each kind's icon and SVG name, images from bytes and favicons, custom images
    // of the system vault, bitmap wrappers.
    [Collection("App state")]
    public class ImageTests : DataFolderTests
    {
        /// <summary>
        /// The image is blank; only its pixel size matters to these tests.
        /// </summary>
        static byte[] Png(int width, int height) => ImageUtils.ToBytes(new NSImage(new CGSize(width, height)), ImageFormat.Png);

        [Fact]
        public void EachKindHasItsIconAndSvgName()
        {
            var engine = EntryTypeTests.Engine();
            var service = new ImageService();

            var icon = service.GetDefaultLargeImage(engine, ConnectionType.RDP, null);
            Assert.Equal((32, 32), (icon.Width, icon.Height));
            Assert.Equal(16, service.GetDefaultSmallImage(engine, ConnectionType.RDP, null).Width);
            Assert.Equal("RDP", service.GetDefaultSvgName(engine, ConnectionType.RDP, null, null));
            Assert.Equal("RDPConfigured", service.GetDefaultSvgName(engine, ConnectionType.RDPConfigured, null, null));
            // Kinds without an icon of their own borrow one: a dashboard uses Session, a group
            // Folder, a template TemplateGroup.
            Assert.Equal("Session", service.GetDefaultSvgName(engine, ConnectionType.Dashboard, null, null));
            Assert.Equal("Folder", service.GetDefaultSvgName(engine, ConnectionType.Group, null, null));
            Assert.Equal("TemplateGroup", service.GetDefaultSvgName(engine, ConnectionType.Template, null, null));
            var contact = new Connection { ConnectionType = ConnectionType.Contact };
            contact.MetaInformation.ContactType = ContactConnectionType.Employee;
            // A contact's SVG name comes from its contact type, not its connection type.
            Assert.Equal("Employee", service.GetDefaultSvgName(engine, contact));

            engine.DataSource = new BaseConnectionDataSource();
            service.LoadConnectionImages(engine);
            int index = service.GetImageIndex(new Connection { ConnectionType = ConnectionType.RDP });
            // Indexes up to SelectedGroupRootImageIndex are reserved, so an entry's own icon lies
            // past them.
            Assert.True(index > ImageManager.SelectedGroupRootImageIndex);
            Assert.Equal(16, service.GetSmallImage(index).Width);
            // Both lists hold the same count, so one index names the same icon at either size.
            Assert.Equal(service.SmallImageList.Images.Count, service.LargeImageList.Images.Count);
            // A dashboard has no icon in the lists and gets the not-found index.
            Assert.Equal(ImageManager.NotFoundImageIndex, service.GetImageIndex(new Connection { ConnectionType = ConnectionType.Dashboard }));
        }

        [Fact]
        public void AnImageFromBytesFitsItsSizeAndUnreadableBytesGiveNone()
        {
            // A 64 by 48 image capped at 32 comes back 32 by 32, a square of the cap size rather
            // than a scaled 32 by 24.
            var image = ImageManager.GetImageFromImageBytes(Png(64, 48), 32);
            Assert.Equal((32, 32), (image.Width, image.Height));
            // An image under the cap keeps its size: 20 stays 20 and is not enlarged to 32.
            Assert.Equal(20, ImageManager.GetImageFromImageBytes(Png(20, 20), 32).Width);
            // Bytes that are no image, and null, give null rather than an exception.
            Assert.Null(ImageManager.GetImageFromImageBytes(new byte[] { 1, 2, 3, 4 }, 32));
            Assert.Null(ImageManager.GetImageFromImageBytes(null, 32));
            Assert.True(ImageManager.IsSvgBytes("<svg width='1'/>"u8.ToArray()));
        }

        [Fact]
        public void AWebEntrysFaviconIsReadFromItsSite()
        {
            // Port zero lets the system pick a free port; the probe is stopped at once so the HTTP
            // listener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            using var listener = new HttpListener { Prefixes = { url } };
            listener.Start();
            var requests = new List<string>();
            // The server answers every request with a 24 pixel PNG and records each requested
            // path.
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    requests.Add(context.Request.RawUrl);
                    context.Response.OutputStream.Write(Png(24, 24));
                    context.Response.Close();
                }
            });
            var defaultImage = ImageManager.GetImageFromImageBytes(Png(8, 8), 16);

            // The page URL has a path, yet the favicon is asked for at the site's root.
            var favicon = new ImageService().GetFavicon(url + "login/page.html", defaultImage);

            Assert.Equal(24, favicon.Width);
            // Another page of the same site returns the very same object, so favicons are cached
            // per site.
            Assert.Same(favicon, ImageManager.GetFavicon(url + "other", defaultImage));
            // A single request, for /favicon.ico, proves both the root lookup and the cache.
            Assert.Equal(new[] { "/favicon.ico" }, requests);
            Assert.Same(defaultImage, ImageManager.GetFavicon("not a url", defaultImage));
            listener.Stop();
            // With the server stopped, localhost is a different site with no cache entry; the
            // fetch fails within the short wait given last and the default comes back.
            Assert.Same(defaultImage, ImageManager.GetFavicon(url.Replace("127.0.0.1", "localhost"), defaultImage, 500));
        }

        [Fact]
        public void ACustomImageSavedToTheSystemVaultIsShownByTheEntriesLinkedToIt()
        {
            var engine = EntryTypeTests.Engine();
            EngineCurrencyManager.CurrentEngine = engine;
            EngineCurrencyManager.GlobalEngine = null;
            var image = new Connection { ConnectionType = ConnectionType.System_CustomImage };
            image.CustomImage.Image = Png(28, 28);
            new CustomImageService().SaveImage(engine, image);
            // The entry links to the image only through its ID string.
            var entry = new Connection { ConnectionType = ConnectionType.RDPConfigured, CustomImageID = image.ID.ToString() };

            Assert.Equal(new[] { image }, CustomImageManager.Images);
            // The linked entry's large image is the custom picture at its own 28 pixels, while its
            // small image is scaled to 16.
            Assert.Equal(28, ImageManager.GetLargeImage(engine, entry).Width);
            Assert.Equal(16, ImageManager.GetSmallImage(engine, entry).Width);
            CustomImageManager.DeleteImage(image);
            // Once the image is deleted the entry falls back to the 32 pixel default of its kind.
            Assert.Equal(32, ImageManager.GetLargeImage(engine, entry).Width);
            (EngineCurrencyManager.CurrentEngine, EngineCurrencyManager.GlobalEngine) = (null, null);
        }

        [Fact]
        public void ACustomIconIsDrawnInItsColorOnceAndReadBackFromItsFile()
        {
            // The name is an icon name followed by a color; the first load draws it and writes it
            // to a file.
            var large = CustomImageManager.LoadCustomLargeImage("ServerRed");

            Assert.Equal(32, large.Width);
            Assert.True(File.Exists(Path.Combine(FileManager.CustomImagePath, "ServerRedLarge.png")));
            // The service returns the same object the manager gave, so the drawn image is cached
            // and reused.
            Assert.Same(large, new CustomImageService().LoadCustomLargeImage("ServerRed"));
            // The SVG name is the custom name without its color, and the color comes as six hex
            // digits.
            Assert.Equal("Server", CustomImageManager.GetCustomSvgName("ServerRed"));
            Assert.Equal("FF0000", CustomImageManager.GetCustomImageColorHex("ServerRed"));
            Assert.Equal(16, CustomImageManager.LoadCustomSmallImage("ServerBlack").Width);
        }

        [Fact]
        public void MigrationMovesTheEntriesImagesToTheSystemVault()
        {
            var png = Png(10, 10);
            var entry = new Connection { Name = "a", Image = png, ImageMD5 = "md5" };
            // Same bytes and MD5 as the first entry, but in a separate array.
            var same = new Connection { Name = "b", Image = png.ToArray(), ImageMD5 = "md5" };
            var engine = EntryTypeTests.Engine(entry, new Connection { Name = "no image" }, same);
            var local = new XmlConnectionDataSource { FileName = Path.Combine(folder, "Connections.xml") };
            engine.DataSource = local;
            EngineCurrencyManager.CurrentEngine = engine;
            EngineCurrencyManager.GlobalEngine = null;

            CustomImageManager.MigrateCustomImages(engine);

            // Three entries, one without an image and two with the same image, yield a single
            // vault image.
            var image = Assert.Single(CustomImageManager.Images);
            Assert.Equal(png, image.CustomImage.Image);
            Assert.Equal((image.ID.ToString(), false), (entry.CustomImageID, entry.HasImage));
            Assert.Equal(image.ID.ToString(), same.CustomImageID);     // one system image for the two entries that share it
            // Reading the file back shows the vault image stored as an entry with no link of its
            // own, and the entry stored with its link.
            var saved = local.LoadConnections().ToDictionary(c => c.ID);
            Assert.Equal((null, image.ID.ToString()), (saved[image.ID].CustomImageID, saved[entry.ID].CustomImageID));
            Assert.Equal(png, saved[image.ID].CustomImage.Image);

            // A later migration meeting the same MD5 links to the existing vault image instead of
            // adding another.
            var again = new Connection { Name = "c", Image = png, ImageMD5 = "md5" };
            EngineCurrencyManager.CurrentEngine = EntryTypeTests.Engine(again);
            EngineCurrencyManager.CurrentEngine.DataSource = engine.DataSource;
            CustomImageManager.MigrateCustomImages(engine);
            Assert.Single(CustomImageManager.Images);
            Assert.Equal(image.ID.ToString(), again.CustomImageID);
            (EngineCurrencyManager.CurrentEngine, EngineCurrencyManager.GlobalEngine) = (null, null);
        }

        [Fact]
        public void TheSystemVaultsImagesAndTheSharedTemplatesAreReadBackByTheNextStart()
        {
            var (local, entry) = CommandLineTests.MakeEntry();
            var engine = EngineCurrencyManager.CurrentEngine;
            entry.Image = Png(28, 28);
            engine.SaveConnection(entry, null, true);
            CustomImageManager.MigrateCustomImages(engine);
            TemplateManager.SaveTemplate(engine, new Connection { TemplateName = "Ops", ConnectionType = ConnectionType.RDP });
            var image = Assert.Single(CustomImageManager.Images);

            (EngineCurrencyManager.CurrentEngine, EngineCurrencyManager.GlobalEngine, local.Engine) = (null, null, null);   // the next start
            // Clearing the engines, including the data source's own, then opening the default data
            // source stands for the app's next start.
            DataSourceManager.OpenDefaultDataSource();

            engine = EngineCurrencyManager.CurrentEngine;
            Assert.Equal(image.ID, Assert.Single(CustomImageManager.Images).ID);
            Assert.Equal(28, ImageManager.GetLargeImage(engine, Assert.Single(engine.Connections)).Width);
            Assert.Equal(ConnectionType.RDP, TemplateManager.FindSharedTemplateByName(engine, "Ops").ConnectionType);
            (EngineCurrencyManager.CurrentEngine, EngineCurrencyManager.GlobalEngine) = (null, null);
        }

        [Fact]
        public void ABitmapIsReadFromItsFileWithItsRetinaFileOrFromBytes()
        {
            var path = Path.Combine(folder, "icon.png");
            File.WriteAllBytes(path, Png(12, 12));
            File.WriteAllBytes(Path.Combine(folder, "icon@2x.png"), Png(24, 24));
            var factory = new BitmapWrapperFactory();

            using var bitmap = (BitmapWrapper)factory.Create(path);
            Assert.Equal((12, 12, "icon"), (bitmap.Width, bitmap.Height, bitmap.NativeImage.Name));
            // The bitmap holds two representations, the plain and the @2x file, while its size
            // stays the plain 12 pixels.
            Assert.Equal(2, bitmap.NativeImage.Representations().Length);
            using var fromBytes = (BitmapWrapper)factory.Create(Png(40, 40), 16);
            // A size of 16 given with the bytes turns a 40 pixel PNG into a 16 pixel image.
            Assert.Equal(16, fromBytes.ToImage().Width);
            // A missing file gives an empty bitmap of width zero, not null or an exception.
            Assert.Equal(0, factory.Create(Path.Combine(folder, "missing.png")).Width);
        }
    }
}
