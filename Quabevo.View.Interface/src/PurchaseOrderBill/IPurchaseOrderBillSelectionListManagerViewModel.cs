/*
 * Declares a selectable list manager contract over purchase order bills. Callers hook three
 * settable callbacks, for page changes, select-all or unselect-all, and single-item selection.
 * They supply the bill collection through a factory delegate with optional sort descriptions.
 * Default selections are passed as bill number strings rather than bill objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface.PurchaseOrderBill
{
    public interface IPurchaseOrderBillSelectionListManagerViewModel : IListManagerViewModel, ISelectListManagerViewModel
    {
        /// <summary>
        /// 换页时执行的动作，参数用于记录当前页下已选中的单据
        /// </summary>
        Action<IList<PurchaseOrderBillInfo>> PageChanged { get; set; }

        /// <summary>
        /// 全选时执行的动作
        /// bool参数表示 true：CheckAll  false：UnCheckAll
        /// </summary>
        Action<IList<PurchaseOrderBillInfo>, bool> AllSelectedAction { get; set; }

        /// <summary>
        /// 选择/取消选择项时执行的动作
        /// ObservableCollection 表示已选中的项
        /// </summary>
        Action<PurchaseOrderBillInfo, ObservableCollection<PurchaseOrderBillInfo>> SelectedAction { get; set; }

        /// <summary>
        /// queryInfosAction returns the ObservableCollection to show. infosSortDescs is a params
        /// array of property-name and ListSortDirection pairs, so callers may pass none.
        /// </summary>
        void InitInfoCollectionView(Func<ObservableCollection<PurchaseOrderBillInfo>> queryInfosAction,
            params Tuple<string, ListSortDirection>[] infosSortDescs);

        /// <summary>
        /// Both default-selection methods take bill numbers as strings rather than
        /// PurchaseOrderBillInfo references.
        /// </summary>
        void SetDefaultSelectStates(IList<string> selectedBillNos);
        void InitDefaultSelectStates(IList<string> selectedBillNos);
    }
}
