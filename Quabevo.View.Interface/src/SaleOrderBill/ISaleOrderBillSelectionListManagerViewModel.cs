/*
 * Selection list contract for sale order bills that combines list management with item selection.
 * Callers assign the page-change and selection delegates, then supply the data source and
 * preselected bill numbers by string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.SaleOrderBill
{
    public interface ISaleOrderBillSelectionListManagerViewModel : IListManagerViewModel, ISelectListManagerViewModel
    {
        Action<IList<SaleOrderBillInfo>> PageChanged { set; get; }

        Action<IList<SaleOrderBillInfo>, bool> AllSelectedAction { set; get; }

        Action<SaleOrderBillInfo, ObservableCollection<SaleOrderBillInfo>> SelectedAction { set; get; }

        /// <summary>
        /// Takes a factory producing the collection to display plus any number of property-name and
        /// direction sort pairs; passing none gives an empty array.
        /// </summary>
        void InitInfoCollectionView(Func<ObservableCollection<SaleOrderBillInfo>> queryInfosAction,
            params Tuple<string, ListSortDirection>[] infosSortDescs);

        void SetDefaultSelectStates(IList<string> selectedBillNos);

        void InitDefaultSelectStates(IList<string> selectedBillNos);

        /// <summary>
        /// Calling with no argument passes null as the delivery state.
        /// </summary>
        void SetFilter(int? deliveryState = null);
    }
}
