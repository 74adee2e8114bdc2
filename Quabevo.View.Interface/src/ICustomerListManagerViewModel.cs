using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 客户列表管理者
    /// </summary>
    public interface ICustomerListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// 自身查找的条件
        /// </summary>
        /// <value>The bindtwoway.</value>
        BindTwoWay? BindTwoWay { get; set; }

        /// <summary>
        /// 重试 网络加载 数据
        /// </summary>
        void RetryLoadData();

        /// <summary>
        /// 控制列表带【重试】
        /// </summary>
        void InitData();
    }
}
