using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.Module.Interface.QuoteBill.ViewModels
{
    /// <summary>
    /// 查看报价单。
    /// </summary>
    public interface IReadQuoteBillDetailViewModel : IQuoteBillDetailViewModel, IReadDetailViewModel
    {
        bool CanSupplierSave { get; }

        /// <summary>保存报价的供应商。</summary>
        void SaveSupplierInfo();

        /// <summary>下推订购单。</summary>
        void Order();
    }
}
