using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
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
            CurBillService = inquiryInfoService;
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

        /// <summary>
        /// A new inquiry with one empty row, or with the lines of the sale order handed in; the
        /// delivery place defaults to the main address the server gives.
        /// </summary>
        public override void LoadNewInfo()
        {
            CurrentInfo = InquiryInfo.New();
            var saleOrder = _anotherInfo as SaleOrderBillInfo;
            if (saleOrder != null && saleOrder.UIProdInfos != null)
            {
                foreach (var line in saleOrder.UIProdInfos)
                {
                    _currentInfo.AddProdInfo(line.ToProdInfo());
                    _currentInfo.UIProdInfos.Last().Quantity = line.Quantity;
                }
            }
            if (_currentInfo.UIProdInfos.Count == 0)
            {
                _currentInfo.UIProdInfos.Add(new ProdInfoOfInquiry());
            }
            base.LoadNewInfo();
            this.QuabevoRequest(QuabevoInquiryRequestInfo.WillNew, x => x.SaftyInvoke<QuabevoInquiryWillNewResponse>(quabevoResponse =>
            {
                var address = quabevoResponse.MainAddresses;
                if (address == null)
                {
                    return;
                }
                _currentInfo.DeliveryProvinceCode = address.ReceiverProvinceCode;
                _currentInfo.DeliveryProvinceText = address.ReceiverProvinceText;
                _currentInfo.DeliveryCityCode = address.ReceiverCityCode;
                _currentInfo.DeliveryCityText = address.ReceiverCityText;
                _currentInfo.DeliveryAddress = address.ReceiverAddress;
            }));
        }

        /// <summary>
        /// Publishes the inquiry to the platform: the platform checks it first, then it is saved
        /// there; the inquiry list reloads.
        /// </summary>
        public override void Save()
        {
            base.Save();
            _currentInfo.RemoveNoInputtedProdInfos();
            var info = QuabevoInquireBillInfo.Convert(_currentInfo);
            if (info.LoginName.IsNullOrEmpty())
            {
                info.LoginName = LoginStoring.LoginName;
            }
            info.ClientId = SOAHelper.ClientId;
            // 0 publishes to everyone; 1 and 2 invite suppliers, publicly or not.
            info.InviteFlag = InviteFlag == 0 ? "0" : "1";
            if (InviteFlag != 0)
            {
                info.PublicInquiryFlag = InviteFlag == 1 ? "1" : "0";
            }
            info.ContactInfoFlag = ConnectionFlag.ToString();
            info.SuppliersEmailList = string.Join(",", SupplierMails.Select(x => x.SupplierMailAddress));
            info.SuppliersNameList = string.Join(",", SupplierMails.Select(x => x.SupplierName));

            if (QuabevoEntityErrorChecker.HasError(QuabevoInquiryRequestInfo.Validate(info), SelfView))
            {
                return;
            }
            var result = QuabevoInquiryRequestInfo.SaveNew(info);
            if (QuabevoEntityErrorChecker.HasError(result, SelfView))
            {
                return;
            }
            _currentInfo.InquiryId = result.InquiryId;
            _currentInfo.IsPublished = true;
            _savedSuccess = true;
            ClassFactory.GetInstance<IInquiryListManagerViewModel>().SaftyInvoke<InquiryListManagerViewModel>(x => x.RefreshData(null));
            TryClose();
        }
    }
}
