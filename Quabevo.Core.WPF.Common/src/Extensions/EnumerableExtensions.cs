namespace Quabevo.Core.WPF.Common.Extensions
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Conversions to the collection types WPF binds to.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// A new ObservableCollection holding the items in order; empty for null.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return source == null ? new ObservableCollection<T>() : new ObservableCollection<T>(source);
        }
    }
}
