using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquireBill
{
    /// <summary>
    /// 查看询价提交
    /// </summary>
    public interface IReadInquireBillDetailViewModel : IInquireBillDetailViewModel, IReadDetailViewModel
    {
        /// <summary>
        /// 报价
        /// </summary>
        void Quote();

        /// <summary>
        /// 购方询价比价
        /// </summary>
        void CompareQuotaion();

        /// <summary>
        /// Notify询价版本已改变
        /// </summary>
        void NotifyCurrentChanged();

        /// <summary>
        /// 发布
        /// </summary>
        void Publish();
    }
}
