using System.Collections.Generic;
using System.ComponentModel;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A binding list (for the lists that the options show in grids).
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }
    

        public void Sort(Comparison<T> comparison)
        {
            var items = new List<T>(this);
            items.Sort(comparison);
            ClearItems();
            AddRange(items);
        }
}
}
