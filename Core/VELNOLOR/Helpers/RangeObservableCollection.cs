/*
 * Adds many items to an observable collection at once: AddRange raises the flag that makes
 * OnCollectionChanged drop each per-item event, then sends one Reset so bound lists rebuild once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace VELNOLOR.Helpers
{
    /// <summary>
    /// ObservableCollection that adds many items with one Reset notification instead of one per item.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        private bool _suppressNotification;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_suppressNotification)
            {
                base.OnCollectionChanged(e);
            }
        }

        public void AddRange(IEnumerable<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            _suppressNotification = true;
            try
            {
                foreach (T item in list)
                {
                    Add(item);
                }
            }
            finally
            {
                // Cleared in finally, so an enumerator exception still leaves later single changes
                // notified.
                _suppressNotification = false;
            }

            // Sent after the flag clears, or the override would drop it; an empty list still sends
            // one.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
