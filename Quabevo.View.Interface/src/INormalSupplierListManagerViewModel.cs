using System.Collections.Generic;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 供应商列表管理者
    /// </summary>
    public interface INormalSupplierListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// 重试 网络加载 数据
        /// </summary>
        void RetryLoadData();
        /// <summary>
        /// 按照供应商编号加载供应商
        /// </summary>
        /// <param name="supplierNos">The supplier nos.</param>
        void InitializeData(List<string> supplierNos);

        /// <summary>
        /// 控制列表带【重试】
        /// </summary>
        void InitData();

        /// <summary>
        /// 分页加载
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="isResetView">if set to <c>true</c> [is reset view].</param>
        void LoadData(int page, bool isResetView = false);

        /// <summary>
        /// 刷新列表
        /// </summary>
        void NotifyAll();

        /// <summary>
        /// 导出
        /// </summary>
        void Export();

        /// <summary>
        /// 要导出的供应商
        /// </summary>
        IList<Quabevo.Data.Entity.SupplierInfo> ExportSuppliers { get; set; }

        /// <summary>
        /// 导出类别（"abc"：ABC分类）
        /// </summary>
        string TypeName { get; set; }
    }
}
