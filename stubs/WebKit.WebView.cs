// Stand-in for macOS's legacy WebKit web view (host, a renderer): WebView, its frames and their DOM (DomDocument,
// DomElement, DomHtml*Element). A frame loads a page (over HTTP, or from a string) and parses it into a DOM tree
// (with HtmlAgilityPack), loading its <iframe>/<frame> pages as child frames; nothing is drawn and no script runs.
// Attributes and input values are stored and read back; clicking a submit button submits its form: the frame loads
// the form's action with the form's named fields (GET or url-encoded POST), as a browser does.
// The cookies of the pages go to and come from the shared NSHttpCookieStorage.
using AppKit;
using CoreGraphics;
using Foundation;
using HtmlAgilityPack;

namespace WebKit
{
	public class WebView : NSView
	{
		public WebView(CGRect frame, string frameName, string groupName) : base(frame) => MainFrame = new WebFrame(this);

		public WebFrame MainFrame { get; }
	}

	public class WebFrame : NSObject
	{
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = NSHttpCookieStorage.SharedStorage.Container });

		static WebFrame() => HtmlNode.ElementsFlags.Remove("form");

		internal WebFrame(WebView webView) => WebView = webView;

		public WebView WebView { get; }

		public DomDocument DomDocument { get; private set; }

		public WebFrame[] ChildFrames { get; private set; } = Array.Empty<WebFrame>();

		/// <summary>
		/// This stub loads synchronously on the calling thread, child frames included, and throws
		/// when the request fails. WebKit's loadRequest returns at once and reports the load, or
		/// its failure, to the frame load delegate.
		/// </summary>
		public void LoadRequest(NSUrlRequest request) => Load(new HttpRequestMessage(HttpMethod.Get, request.Url.AbsoluteString));

		public void LoadHtmlString(string htmlString, NSUrl baseUrl) => Show(htmlString, baseUrl?.AbsoluteString);

		internal void Load(HttpRequestMessage request)
		{
			using var response = http.Send(request);
			Show(response.Content.ReadAsStringAsync().Result, response.RequestMessage!.RequestUri!.AbsoluteUri);
		}

		void Show(string html, string url)
		{
			var page = new HtmlDocument();
			page.LoadHtml(html);
			DomDocument = new DomDocument(this, url);
			Add(DomDocument, page.DocumentNode);
			ChildFrames = DomDocument.Elements().Where(e => (e.LocalName == "iframe" || e.LocalName == "frame") && e.GetAttribute("src") != "")
				.Select(e => {
					var child = new WebFrame(WebView);
					child.LoadRequest(new NSUrlRequest(new NSUrl(DomDocument.Resolve(e.GetAttribute("src")))));
					return child;
				}).ToArray();
		}

		void Add(DomNode parent, HtmlNode node)
		{
			foreach (var child in node.ChildNodes.Where(n => n.NodeType == HtmlNodeType.Element)) {
				DomElement element = child.Name switch {
					"input" => new DomHtmlInputElement(),
					"form" => new DomHtmlFormElement(),
					_ => new DomHtmlElement(),
				};
				element.Init(DomDocument, child.Name);
				foreach (var attribute in child.Attributes)
					element.SetAttribute(attribute.Name, HtmlEntity.DeEntitize(attribute.Value));
				parent.Append(element);
				Add(element, child);
			}
		}
	}

	public class DomNode : NSObject
	{
		readonly List<DomNode> children = new();

		public DomNode ParentNode { get; private set; }

		public DomElement ParentElement => ParentNode as DomElement;

		public DomDocument OwnerDocument { get; private protected set; }

		public virtual string LocalName => null;

		public DomNodeList ChildNodes => new DomNodeList(children);

		internal void Append(DomNode child)
		{
			child.ParentNode = this;
			children.Add(child);
		}

		internal IEnumerable<DomElement> Elements() => children.OfType<DomElement>().SelectMany(c => c.Elements().Prepend(c));
	}

	public class DomNodeList : NSObject
	{
		readonly List<DomNode> nodes;

		internal DomNodeList(List<DomNode> nodes) => this.nodes = nodes;

		public int Count => nodes.Count;

		public DomNode this[int index] => nodes[index];
	}

	public class DomDocument : DomNode
	{
		readonly WebFrame frame;
		readonly string url;

		internal DomDocument(WebFrame frame, string url)
		{
			this.frame = frame;
			this.url = url;
			OwnerDocument = this;
		}

		public string Domain => url == null ? string.Empty : new Uri(url).Host;

		public DomHtmlElement Body => Elements().OfType<DomHtmlElement>().FirstOrDefault(e => e.LocalName == "body");

		internal string Resolve(string address) => url == null ? address : new Uri(new Uri(url), address).AbsoluteUri;

		internal void Submit(DomHtmlFormElement form)
		{
			// Only input elements are sent here: checkboxes and radios go even when unchecked, and
			// disabled fields go too. A browser also sends textarea and select values and leaves
			// out unchecked and disabled controls.
			var fields = form.Elements().OfType<DomHtmlInputElement>()
				.Where(i => i.Name != "" && i.Type is not ("submit" or "button" or "reset"))
				.Select(i => new KeyValuePair<string, string>(i.Name, i.Value)).ToList();
			var action = Resolve(form.GetAttribute("action") is var a && a != "" ? a : url);
			var request = string.Equals(form.GetAttribute("method"), "post", StringComparison.OrdinalIgnoreCase)
				? new HttpRequestMessage(HttpMethod.Post, action) { Content = new FormUrlEncodedContent(fields) }
				: new HttpRequestMessage(HttpMethod.Get, new UriBuilder(action) { Query = new FormUrlEncodedContent(fields).ReadAsStringAsync().Result }.Uri);
			frame.Load(request);
		}
	}

	public class DomElement : DomNode
	{
		readonly Dictionary<string, string> attributes = new(StringComparer.OrdinalIgnoreCase);
		string localName;

		internal void Init(DomDocument document, string name)
		{
			OwnerDocument = document;
			localName = name.ToLowerInvariant();
		}

		public override string LocalName => localName;

		public string TagName => localName.ToUpperInvariant();

		public string GetAttribute(string name) => attributes.TryGetValue(name, out var value) ? value : string.Empty;

		public void SetAttribute(string name, string value) => attributes[name] = value;
	}

	public class DomHtmlElement : DomElement
	{
		/// <summary>A submit button submits the form that holds it; other elements do nothing without scripts.</summary>
		public void Click()
		{
			var type = GetAttribute("type").ToLowerInvariant();
			// A browser also submits on an input of type image and resets the form on a reset
			// button; here both do nothing.
			if ((LocalName == "input" && type == "submit") || (LocalName == "button" && type is "" or "submit")) {
				DomNode node = ParentNode;
				while (node != null && node is not DomHtmlFormElement)
					node = node.ParentNode;
				(node as DomHtmlFormElement)?.Submit();
			}
		}
	}

	public class DomHtmlInputElement : DomHtmlElement
	{
		string value;

		public string Value
		{
			get => value ?? GetAttribute("value");
			set => this.value = value;
		}

		public string Name => GetAttribute("name");

		public string Type => GetAttribute("type") is var type && type != "" ? type.ToLowerInvariant() : "text";
	}

	public class DomHtmlFormElement : DomHtmlElement
	{
		public void Submit() => OwnerDocument.Submit(this);
	}
}
