using System.Collections.ObjectModel;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.ProductInfo;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface.InquiryAndQuotation;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.InquiryAndQuotation;

namespace Quabevo.View.InquiryAndQuotation.ViewModels
{
    /// <summary>
    /// 询盘详情
    /// The inquiry published to the platform; the read screen derives from it and fills the
    /// invitation, contact and supplier fields from the platform's copy of the inquiry.
    /// </summary>
    internal class InquiryDetailViewModel : BillDetailViewModelWithProd<InquiryInfo, ProdInfoOfInquiry>, IInquiryDetailViewModel
    {
        protected IInquiryInfoService _inquiryInfoService;
        private bool _isReadOnly;

        public InquiryDetailViewModel(IInquiryInfoService inquiryInfoService)
        {
            _inquiryInfoService = inquiryInfoService;
            _newDiaplayName = "发布询盘";
            _readDiaplayName = "查看询盘详情";
        }

        /// <summary>
        /// A read screen is shown in the inquiry list's container, an editor in the publish container.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                if (DetailViewModelMode == DetailViewModelMode.ReadOnly)
                {
                    return ClassFactory.GetInstance<IContainerInquiryManagerViewModel>();
                }
                return ClassFactory.GetInstance<IContainerInquiryDetailManagerViewModel>();
            }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { return new ProdInfoOfInquiry(); }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                _isReadOnly = value;
                NotifyOfPropertyChange(() => IsReadOnly);
            }
        }

        /// <summary>
        /// 0: no suppliers invited; 1: invited and public; 2: invited only.
        /// </summary>
        public int InviteFlag { get; set; }

        /// <summary>
        /// The platform's contact-information flag of the inquiry.
        /// </summary>
        public int ConnectionFlag { get; set; }

        /// <summary>
        /// The invited suppliers with their e-mail addresses.
        /// </summary>
        public ObservableCollection<SupplierMail> SupplierMails { get; } = new ObservableCollection<SupplierMail>();

        /// <summary>
        /// The full category text of a platform category code; empty for an unknown code.
        /// </summary>
        protected string ConvertQuabevoCoreCategoryTypeCnText(long catCode)
        {
            var categoryCnService = ClassFactory.GetInstance<ICoreCategoryCnService>();
            if (!categoryCnService.CoreCategoryCnLevelCodeTextBuilderPair.ContainsKey(catCode))
            {
                return string.Empty;
            }
            return categoryCnService.CoreCategoryCnLevelCodeTextBuilderPair[catCode].First;
        }

        /// <summary>
        /// An inquiry keeps none of the common parameters (delivery, invoice or payment terms).
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
        }

        protected override void SumAggregateAmount()
        {
            _currentInfo.CalcAggregateAmount();
        }
    }
}
