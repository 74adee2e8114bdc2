using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Customer
{
    /// <summary>
    ///  客户地址详情视图模型接口
    /// </summary>
    public interface ICustomerAddressDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// 客户编号
        /// </summary>
        string CustomerNo { get; set; }
    }
}
