using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.Contract.ViewModels
{
    /// <summary>
    /// 查看合同。
    /// </summary>
    public interface IReadContractDetailViewModel : IReadDetailViewModel
    {
        /// <summary>选中合同中的物品。</summary>
        void OrderSelectedItem(string prodNo = null);
    }
}
