// Stand-in for macOS's Foundation framework (host): copying files and folders (NSFileManager) and property-list files
// read into and written from a dictionary (strings and numbers, in the XML property-list form). Only the members that
// the project's files call.
using System.Xml.Linq;

namespace Foundation
{
	public class NSFileManager : NSObject
	{
		public static NSFileManager DefaultManager { get; } = new NSFileManager();

		/// <summary>Copies a file, or a folder with all it holds; the error says why it could not.</summary>
		public bool Copy(string srcPath, string dstPath, out NSError error)
		{
			error = null;
			try {
				Directory.CreateDirectory(Path.GetDirectoryName(dstPath));
				if (File.Exists(srcPath)) {
					File.Copy(srcPath, dstPath);
					return true;
				}
				foreach (var file in Directory.GetFiles(srcPath, "*", SearchOption.AllDirectories)) {
					var target = Path.Combine(dstPath, Path.GetRelativePath(srcPath, file));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target);
				}
				return true;
			} catch (Exception e) when (e is IOException or UnauthorizedAccessException) {
				error = new NSError(e.HResult, e.Message);
				return false;
			}
		}
	}

	public partial class NSDictionary
	{
		public int Count => Pairs.Count();
	}

	public partial class NSMutableDictionary
	{
		public NSMutableDictionary()
		{
		}

		/// <summary>The dictionary of a property-list file.</summary>
		public NSMutableDictionary(string path)
		{
			var entries = XDocument.Load(path).Root.Element("dict").Elements().ToList();
			for (var i = 0; i + 1 < entries.Count; i += 2) {
				var value = entries[i + 1];
				NSObject item = value.Name.LocalName switch {
					"true" => NSNumber.FromBoolean(true),
					"false" => NSNumber.FromBoolean(false),
					"real" or "integer" => new NSNumber(double.Parse(value.Value, System.Globalization.CultureInfo.InvariantCulture)),
					_ => new NSString(value.Value)
				};
				SetObject(item, new NSString(entries[i].Value));
			}
		}

		public bool WriteToFile(string path, bool useAuxiliaryFile)
		{
			var dict = new XElement("dict");
			foreach (var (key, value) in Pairs)
				dict.Add(new XElement("key", key.ToString()), value is NSNumber number
					? new XElement("real", number.DoubleValue.ToString(System.Globalization.CultureInfo.InvariantCulture))
					: new XElement("string", value.ToString()));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			new XDocument(new XElement("plist", new XAttribute("version", "1.0"), dict)).Save(path);
			return true;
		}
	}
}
