/*
 * A BindableCollection subclass that adds ReAddRange, which swaps all contents on the UI thread
 * and raises a single Reset notification instead of one per item.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Caliburn.Micro;

namespace System.Collections.ObjectModel
{
    public class ObservableCollectionEx<T> : BindableCollection<T>
    {
        #region 构造函数

        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> collection) : base(collection)
        {
        }
        #endregion

        public void ReAddRange(IEnumerable<T> collection)
        {
            Execute.OnUIThread(
           () =>
           {
               var tempIsNotifying = IsNotifying;
               // Notifications are off during Clear and AddRange so bound views do not react to
               // each step; the earlier setting is restored rather than forced on.
               IsNotifying = false;
               this.Clear();
               AddRange(collection);
               IsNotifying = tempIsNotifying;
               //页面收到OnCollectionChanged通知后,datagrid重新取数.
               OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
               // An empty property name signals that all properties, including Count, may have
               // changed.
               OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(string.Empty));
           });
        }
    }
}
