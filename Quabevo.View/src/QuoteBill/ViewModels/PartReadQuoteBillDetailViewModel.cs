using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Service;
using Quabevo.View.Interface.QuoteBill;

namespace Quabevo.View.QuoteBill.ViewModels
{
    /// <summary>
    /// QuoteBill编辑窗口
    /// </summary>
    public class PartReadQuoteBillDetailViewModel : QuoteBillDetailViewModel, IPartReadQuoteBillDetailViewModel
    {
        /// <summary>  
        /// 构造函数
        /// </summary>  
        public PartReadQuoteBillDetailViewModel(IInquireService inquireService, IQuoteService quoteService, IProdInfoService prodInfoService, ICommonParamService commonParamService)
            : base(inquireService, quoteService, prodInfoService,commonParamService)
        {
            //将详情页设置为只读状态
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

       
    }
}
