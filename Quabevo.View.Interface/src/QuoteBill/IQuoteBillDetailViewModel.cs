using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.QuoteBill
{
    /// <summary>
    /// 报价编辑接口
    /// </summary>
    public interface IQuoteBillDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// 供应商是否可以编辑（可编辑保存）
        /// </summary>
        bool CanSupplierSave { get; }

        /// <summary>
        /// 从询价处导入产品，循环报价
        /// </summary>
        /// <param name="iInquireNums">询价单编码</param>
        /// <param name="iQuoteTimes">报价时间</param>
        void BatchCopyFromInquire(int iInquireNums, int iQuoteTimes);
    }
}
