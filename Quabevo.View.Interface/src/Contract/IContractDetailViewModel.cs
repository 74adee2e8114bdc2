using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Contract
{
    /// <summary>
    /// 合同管理_合同编辑
    /// </summary>
    public interface IContractDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// 批量新增合同
        /// </summary>
        void BatchAddContract();
    }
}
