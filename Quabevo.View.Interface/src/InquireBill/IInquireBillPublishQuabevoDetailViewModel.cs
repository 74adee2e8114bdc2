using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.InquireBill
{
    /// <summary>
    /// 询价单发布
    /// </summary>
    public interface IInquireBillPublishQuabevoDetailViewModel : IDetailViewModel
    {
        /// <summary>
        /// 供应商产品类别同步
        /// </summary>
        /// <returns></returns>
        bool ProdCatSyn();
    }
}
