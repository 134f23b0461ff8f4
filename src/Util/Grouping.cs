/*
 * Collection of items tagged with a Key, which can serve as a grouped list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ALTELIN.Util
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        /// <summary>
        /// Key can only be set by the constructor.
        /// </summary>
        public K Key { get; private set; }

        //we already inherit Items from our base
        public IEnumerable<T> List { get { return base.Items; } }

        /// <summary>
        /// Fills the list through the protected Items list. This skips the base InsertItem, so no
        /// CollectionChanged events are raised during construction.
        /// </summary>
        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
