using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 发布询价单。
    /// </summary>
    public interface IInquireBillPublishQuabevoDetailViewModel : IDetailViewModel
    {
        /// <summary>供应商物品类目同步。</summary>
        bool ProdCatSyn();
    }
}
