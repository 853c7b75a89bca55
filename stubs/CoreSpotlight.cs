// Stand-in for macOS's CoreSpotlight framework (host): the system's search index. Plain: the index keeps the items it is
// given in memory (by identifier, replacing an item of the same identifier), deletes them all or by domain, and calls each
// completion handler with no error. Only the members that the project's files call.
using Foundation;

namespace CoreSpotlight
{
	public class CSSearchableIndex : NSObject
	{
		readonly Dictionary<string, CSSearchableItem> items = new();

		public static CSSearchableIndex DefaultSearchableIndex { get; } = new CSSearchableIndex();

		public CSSearchableItem[] Items
		{
			get
			{
				lock (items)
					return items.Values.ToArray();
			}
		}

		public void Index(CSSearchableItem[] searchableItems, Action<NSError> completionHandler)
		{
			lock (items)
				foreach (var item in searchableItems)
					items[item.UniqueIdentifier] = item;
			completionHandler?.Invoke(null);
		}

		public void DeleteAll(Action<NSError> completionHandler)
		{
			lock (items)
				items.Clear();
			completionHandler?.Invoke(null);
		}

		public Task DeleteWithDomainAsync(string[] domainIdentifiers)
		{
			lock (items)
				foreach (var item in items.Values.Where(i => domainIdentifiers.Contains(i.DomainIdentifier)).ToArray())
					items.Remove(item.UniqueIdentifier);
			return Task.CompletedTask;
		}
	}

	public class CSSearchableItem : NSObject
	{
		public CSSearchableItem(string uniqueIdentifier, string domainIdentifier, CSSearchableItemAttributeSet attributeSet)
		{
			UniqueIdentifier = uniqueIdentifier;
			DomainIdentifier = domainIdentifier;
			AttributeSet = attributeSet;
		}

		public string UniqueIdentifier { get; }

		public string DomainIdentifier { get; }

		public CSSearchableItemAttributeSet AttributeSet { get; }

		public NSDate ExpirationDate { get; set; }
	}

	public class CSSearchableItemAttributeSet : NSObject
	{
		public string Title { get; set; }

		public string ContentDescription { get; set; }
	}
}
