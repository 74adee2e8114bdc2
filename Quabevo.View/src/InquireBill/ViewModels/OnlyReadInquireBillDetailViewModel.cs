/*
 * Supplies the inquire bill detail view model that the selection list opens through
 * IOnlyReadInquireBillDetailViewModel to show a bill read-only. It adds no behaviour and passes
 * its four services straight to ReadInquireBillDetailViewModel, whose code governs what is shown.
 */
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.View.Common;
using Quabevo.View.Common.ViewModels;
using Quabevo.View.Interface.InquireBill;
using Caliburn.Micro;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.InquireBill.ViewModels
{
    class OnlyReadInquireBillDetailViewModel : ReadInquireBillDetailViewModel, IOnlyReadInquireBillDetailViewModel
    {
        public OnlyReadInquireBillDetailViewModel(
            IInquireService inquireService,
            IDeliveryAddressService deliveryAddressService,
            IPurchaseRequisitionService purchaseRequisitionService,
            ICommonParamService commonParamService)
            : base(inquireService, deliveryAddressService, purchaseRequisitionService, commonParamService)
        {
        }
    }
}
