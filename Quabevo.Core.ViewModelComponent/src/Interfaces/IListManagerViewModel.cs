using Caliburn.Micro;
using System.ComponentModel;
using System;
using System.Windows;

namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    using System.Windows.Input;

    /// <summary>
    /// Contract for a list screen whose items are shown through an ICollectionView.
    /// </summary>
    public interface IListManagerViewModel
        : IScreenViewModel
    {
        string LeftFilterKey { get; set; }

        string SearchString { get; set; }
        ICollectionView InfoCollectionView { get; }

        /// <summary>
        /// The predicate replaces the view's filter; items for which it returns false are hidden.
        /// </summary>
        void InfoCollectionViewFilter(Func<Object, bool> func);

        /// <summary>
        /// Removes the filter, so every item is shown.
        /// </summary>
        void InfoCollectionViewFilter();

        void AddInfo(object info);

        void RemoveInfo(object info);

        void SetSearchValue(string searchKey, string searchValue);

        void ClearSearchListValue();

        void ClearSearchOptions();

        /// <summary>
        /// The key arguments default to null so filtering can also run without a key press.
        /// </summary>
        void FilterInfos(KeyEventArgs e = null);

        void InitCustomPropInfos(string propNameDeleted = null);

        void ReLoadData();

        void RefreshData();

        /// <summary>
        /// The left filter menu picked the item whose mark is e.NewValue.
        /// </summary>
        void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null);

        bool CanLeave();
    }
}
