// Stand-in for macOS's Foundation framework (host): NSUrl, an address kept as given.
// Only the members that the project's files call.
namespace Foundation
{
	public class NSUrl : NSObject
	{
		public NSUrl(string urlString)
		{
			AbsoluteString = urlString;
		}

		public string AbsoluteString { get; }

		public override string ToString() => AbsoluteString;
	}
}
