using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 商品列表管理者
    /// </summary>
    public interface IProductSelectionViewListManagerViewModel : IListManagerViewModel,ISelectListManagerViewModel
    {
        /// <summary>
        /// 新增初始化
        /// </summary>
        /// <param name="info"></param>
        void InitNewView(ProdInfo info);

        /// <summary>
        /// 详情保存完毕后的操作
        /// </summary>
        Action<ProdInfo> DetailViewSavedCompleted { get; set; }
        /// <summary>
        /// PageChanged
        /// </summary>
        /// <value>The page changed.</value>
        Action<IList<ProdInfo>> PageChanged { get; set; }

        /// <summary>
        /// 是否显示操作
        /// </summary>
        bool IsShowOperation { get; set; }

        /// <summary>
        ///  全选时的操作
        /// </summary>
        Action<IList<ProdInfo>, bool> AllSelectedAction { get; set; }

        /// <summary>
        /// 选中时的操作
        /// </summary>
        Action<ProdInfo, ObservableCollection<ProdInfo>> SelectedAction { get; set; }

        /// <summary>
        /// 初始化信息 视图
        /// </summary>
        /// <param name="queryInfosFunc">信息</param>
        /// <param name="infosSortDescs">排序</param>
        void InitInfoCollectionView(Func<ObservableCollection<ProdInfo>> queryInfosFunc, Func<object, bool> filterFunc, Action<object> updatedAction = null, params Tuple<string, ListSortDirection>[] infosSortDescs);

        /// <summary>
        /// 设置默认被选择的Item
        /// </summary>
        /// <param name="selectedProdNos">The selected prod nos.</param>
        void SetDefaultSelectStates(IList<string> selectedProdNos); 
        /// <summary>
        /// 初始化被默认选中的项
        /// </summary>
        /// <param name="list">The selected prod nos.</param>
        void InitDefaultSelectStates(IList<string> list);

        /// <summary>
        /// 用于查询过滤的条件 SupplierNo
        /// </summary>
        string FilterCombinationOuter { get; set; }

    }
}
