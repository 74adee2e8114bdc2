using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 客户选择列表管理者
    /// </summary>
    public interface ICustomerSelectionListManagerViewModel : ICustomerListManagerViewModel, ISelectListManagerViewModel
    {
        /// <summary>
        /// PageChanged
        /// </summary>
        /// <value>The page changed.</value>
        Action<IList<CustomerInfo>> PageChanged { get; set; }
        /// <summary>
        /// 传入SelectedAction
        /// </summary>
        /// <value>The selected action.</value>
        Action<CustomerInfo, ObservableCollection<CustomerInfo>> SelectedAction { get; set; }
        /// <summary>
        /// 初始化信息 视图
        /// </summary>
        /// <param name="queryInfosAction">The query infos action.</param>
        /// <param name="infosSortDescs">The infos sort descs.</param>
        void InitInfoCollectionView(Func<ObservableCollection<CustomerInfo>> queryInfosAction, params Tuple<string, ListSortDirection>[] infosSortDescs);
        /// <summary>
        /// 设置默认被选择的Item
        /// </summary>
        /// <param name="selectedNos">The selected nos.</param>
        void SetDefaultSelectStates(IList<string> selectedNos);
        /// <summary>
        /// 初始化被默认选中的项
        /// </summary>
        /// <param name="selectedNos">The selected nos.</param>
        void InitDefaultSelectStates(IList<string> selectedNos);
    }
}
