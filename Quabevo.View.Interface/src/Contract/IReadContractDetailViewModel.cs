using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Contract
{
    /// <summary>
    /// 合同管理_合同编辑
    /// </summary>
    public interface IReadContractDetailViewModel : IContractDetailViewModel, IReadDetailViewModel
    {
        /// <summary>
        /// 订单处理
        /// </summary>
        void Order();

        /// <summary>
        /// 订单处理（某个行项目）
        /// </summary>
        /// <param name="prodNo"></param>
        void OrderSelectedItem(string prodNo = null);
    }
}
