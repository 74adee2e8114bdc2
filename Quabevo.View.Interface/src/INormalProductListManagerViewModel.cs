using System.Collections.Generic;
using System.Windows;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 普通商品列表管理者
    /// </summary>
    public interface INormalProductListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// 控制列表带【重试】
        /// </summary>
        void InitData();

        /// <summary>
        /// 重试 网络加载 数据
        /// </summary>
        void RetryLoadData();
        /// <summary>
        /// 重试 网络加载 数据
        /// </summary>
        void RetryLoadDataWithTree();

        /// <summary>
        /// 筛选树菜单被点击时的处理
        /// </summary>
        /// <param name="e"></param>
        void FilterSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e = null);

        /// <summary>
        /// 更新商品仓库信息
        /// </summary>
        /// <param name="warehouseInfo">仓库信息</param>
        void UpdateProdWarehouseInfo(IList<WarehouseInfo> warehouseInfo);

        /// <summary>
        /// 启用新建品类按钮
        /// </summary>
        void EnableNewProdCategoryButton();

        /// <summary>
        /// 初始化树节点
        /// </summary>
        void InitTreeView();
        /// <summary>
        ///  选中品类 参照
        /// </summary>
        /// <param name="codeInfo"></param>
        void MarkPreviewCategoryInfo(ProdCategoryInfo codeInfo);

        /// <summary>
        /// 联系电话快找供应商
        /// </summary>
        void QuickFindSupplier();

        /// <summary>
        /// 界面是否已初始化（已打开过）
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// 刷新列表
        /// </summary>
        void NotifyAll();

        /// <summary>
        /// 导出
        /// </summary>
        void Export();

        /// <summary>
        /// 由外部指定的导出商品（如 ABC 分类计算），导出后清空
        /// </summary>
        IList<ProdInfo> ExportProds { get; set; }

        /// <summary>
        /// 导出类型名（如 "abc"）
        /// </summary>
        string TypeName { get; set; }
    }
}
