using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.InquireBill.ViewModels
{
    /// <summary>
    /// 查看询价单。
    /// </summary>
    public interface IReadInquireBillDetailViewModel : IInquireBillDetailViewModel, IReadDetailViewModel
    {
        /// <summary>报价。</summary>
        void Quote();

        /// <summary>比价。</summary>
        void CompareQuotaion();
    }
}
