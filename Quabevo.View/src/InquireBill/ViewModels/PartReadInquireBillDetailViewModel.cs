/*
 * Offers the inquire bill detail view model under IPartReadInquireBillDetailViewModel with its
 * mode set to read-only. It passes the same four services to InquireBillDetailViewModel, then sets
 * DetailViewModelMode after the base constructor has run, replacing whatever mode the base set.
 */
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Common.ViewModels;
using Quabevo.View.Interface.InquireBill;
using System.Windows;
using Point = System.Windows.Point;

namespace Quabevo.View.InquireBill.ViewModels
{
    public class PartReadInquireBillDetailViewModel : InquireBillDetailViewModel, IPartReadInquireBillDetailViewModel
    {
        public PartReadInquireBillDetailViewModel(
            IInquireService inquireService,
            IDeliveryAddressService deliveryAddressService,
            IPurchaseRequisitionService purchaseRequisitionService,
            ICommonParamService commonParamService)
            : base(inquireService, deliveryAddressService, purchaseRequisitionService, commonParamService)
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }
    }
}
