// Stand-in for Syncfusion.Data.Extensions.FunctionalExtensions (Syncfusion.Data.WPF): the two
// collection helpers VELNOLOR calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Syncfusion.Data.Extensions
{
    /// <summary>
    /// Both helpers enumerate the source at once; ForEach calls the action in order.
    /// </summary>
    public static class FunctionalExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
            => new ObservableCollection<T>(source);

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
