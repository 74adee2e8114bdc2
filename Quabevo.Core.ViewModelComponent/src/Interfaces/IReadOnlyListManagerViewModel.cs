/*
 * Declares a typed list-manager contract whose data comes from a query function returning
 * IList<T>, where T must be a reference type. The three InitInfoCollectionView overloads differ in
 * how sorting and filtering are passed, and each accepts an optional callback taking the selected
 * object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Quabevo.Core.ViewModelComponent.Interfaces
{
    public interface IReadOnlyListManagerViewModel<T>
        : IListManagerViewModel where T:class
    {
        List<long> SelectedProdNos { get; set; }
        /// <summary>
        /// Takes a single sort property, sorted descending unless another direction is passed.
        /// </summary>
        void InitInfoCollectionView(Func<IList<T>> queryInfosFunc ,
                                    string infosSortDesc,
                                    ListSortDirection sortDirection = ListSortDirection.Descending,
                                    Action<object> selectedAction = null);

        void InitInfoCollectionView(Func<IList<T>> queryInfosFunc,
                                    Action<object> selectedAction = null, params Tuple<string,ListSortDirection>[] infosSortDescs);

        /// <summary>
        /// The sort tuples are a params array placed last, so the filter and callback must be given
        /// before any sort descriptions.
        /// </summary>
        void InitInfoCollectionView(Func<IList<T>> queryInfosFunc,
                                    Func<object, bool> filterFunc,
                                    Action<object> selectedAction = null,
                                    params Tuple<string, ListSortDirection>[] infosSortDescs);

        void RefreshData();
    }
}
