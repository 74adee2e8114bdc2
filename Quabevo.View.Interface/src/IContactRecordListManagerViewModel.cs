using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;

namespace Quabevo.View.Interface
{
    /// <summary>
    /// 供应商往来账列表管理者
    /// </summary>
    public interface IContactRecordListManagerViewModel : IListManagerViewModel
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="billInfo"></param>
        void Init(CustomerInfo billInfo);
    }
}
