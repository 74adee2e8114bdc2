/*
 * Runs the create, modify and read screens for an inquiry bill. It loads a bill as a blank bill,
 * as a copy of another inquiry, or as a conversion from a purchase requisition. It checks the
 * quote-deadline window, then saves the bill together with its suppliers, common parameters and
 * delivery address, and can publish it. All steps share the current bill, the copy source
 * `_anotherInfo`, and `defaultTitle`, which lets the automatic title replace the bill title only
 * while the user has not edited it. Selection child views for requisitions, suppliers, contacts
 * and categories close themselves in their callbacks before they change the bill. `SaveAndPublish`
 * depends on the `_isSaved` flag, which `Save` sets only after its last write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.InquireBill;
using Quabevo.View.Interface.Infrastructure.ControlViewModels;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using Quabevo.View.Specific;
using Microsoft.Win32;
using QuabevoInfo = Quabevo.Data.Entity.QuabevoInfo;
using SOACaller = Quabevo.Core.Common.SOACaller;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View.InquireBill.ViewModels
{
   
    /// <summary>
    /// Holds one inquiry bill in CurrentInfo. Its loading, editing locks and title behaviour depend
    /// on DetailViewModelMode (New, Modify or ReadOnly), which must be set before OnInitialize
    /// runs.
    /// </summary>
    public class InquireBillDetailViewModel : BillDetailViewModelWithProd<InquireBillInfo, ProdInfoOfInquire>, IInquireBillDetailViewModel
    {
        /// <summary>
        /// Used to preset the bill's delivery location from the main address and to add a new
        /// address after a save.
        /// </summary>
        private readonly IDeliveryAddressService _deliveryAddressService;
        private readonly IInquireService _inquireService;

        /// <summary>
        /// Used only to check whether the bill's superior requisition has been deleted since it was
        /// linked.
        /// </summary>
        private readonly IPurchaseRequisitionService _purchaseRequisitionService;
        /// <summary>
        /// Assigning CurBillService routes the base class's bill operations through the inquiry
        /// service. The three display names are the window titles for the new, modify and read
        /// modes.
        /// </summary>
        public InquireBillDetailViewModel(IInquireService inquireService, IDeliveryAddressService deliveryAddressService, IPurchaseRequisitionService purchaseRequisitionService, ICommonParamService commonParamService)
        {
            CommonParamService = commonParamService;
            _inquireService = inquireService;
            CurBillService = _inquireService;
            _deliveryAddressService = deliveryAddressService;
            _purchaseRequisitionService = purchaseRequisitionService;
            _newDiaplayName = "新建询价单";
            _modifyDiaplayName = "修改询价单";
            _readDiaplayName = "查看询价单详情";
        }

        /// <summary>
        /// Filled once in OnInitialize. The setter raises no change notification, so the view only
        /// sees the list it reads after initialization.
        /// </summary>
        public IList<SysAdminParam> ProvinceList { get; private set; }

        /// <summary>
        /// Earliest date the quote-deadline picker allows: one day after the inquiry date, as set
        /// by OnInitialize and StandardizeTime.
        /// </summary>
        public DateTime QuoteDeadlineStartDate { get; set; }

        /// <summary>
        /// Latest date the quote-deadline picker allows: 180 days after QuoteDeadlineStartDate.
        /// </summary>
        public DateTime QuoteDeadlineEndDate { get; set; }

        #region 保存后是否能够 报价 发布询价

        /// <summary>
        /// In this class it always returns true. It is virtual, and Publish raises a change
        /// notification for it after the publish flow ends.
        /// </summary>
        public virtual bool CanModify => true;

        #endregion

        #region 标记选择采购申请单时，是否能够复制进来

        /// <summary>
        /// Cleared by LoadNewInfo when the bill comes from another bill, and by LoadModifyInfo.
        /// </summary>
        private bool _canCopyFrom = true;

        public bool CanCopyFrom
        {
            get { return _canCopyFrom; }
            set
            {
                _canCopyFrom = value;
                NotifyOfPropertyChange(() => CanCopyFrom);
            }
        }

        #endregion

        #region 标记是否能修改偏移的属性

        /// <summary>
        /// Cleared, together with _canEditSupplier, only when LoadModifyInfo runs in ReadOnly mode.
        /// </summary>
        private bool _canEditProd = true;

        public bool CanEditProd
        {
            get { return _canEditProd; }
            set
            {
                _canEditProd = value;
                NotifyOfPropertyChange(() => CanEditProd);
            }
        }

        private bool _canEditSupplier = true;

        public bool CanEditSupplier
        {
            get { return _canEditSupplier; }
            set
            {
                _canEditSupplier = value;
                NotifyOfPropertyChange(() => CanEditSupplier);
            }
        }

        #endregion

        /// <summary>
        /// Reset at the start of Save and set only after every save step has run. SaveAndPublish
        /// reads it to tell whether to go on to publishing.
        /// </summary>
        private bool _isSaved;

        /// <summary>
        /// The last title that was loaded or generated automatically. GenerateAutoTitle replaces
        /// the bill title only while the title still equals this value.
        /// </summary>
        private string defaultTitle;

        /// <summary>
        /// Each new bill gets its own province-change handler. A null bill clears defaultTitle, so
        /// any non-empty title later counts as edited.
        /// </summary>
        public override InquireBillInfo CurrentInfo
        {
            get { return base.CurrentInfo; }
            set
            {
                base.CurrentInfo = value;
                if (_currentInfo == null)
                {
                    defaultTitle = string.Empty;
                    return;
                }

                // Changing the province always resets the city code to "-1". For this reason every
                // block below that sets a location assigns the province before the city; in the
                // other order the city would be wiped.
                _currentInfo.SubscribeNotify((s, e) =>
                {
                    switch (e.PropertyName)
                    {
                        case "DeliveryProvinceCode":
                            _currentInfo.DeliveryCityCode = "-1";
                            break;
                    }
                }, this);
                // Records the loaded title as untouched, so GenerateAutoTitle may still replace
                // it.
                defaultTitle = _currentInfo.BillTitle;
            }
        }

        /// <summary>
        /// The base class asks for a fresh product row through this property; here it is an inquiry
        /// product.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo
        {
            get { return ProdInfoOfInquire.New(); }
        }

        /// <summary>
        /// Resolved from ClassFactory on every access, not cached.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerInquireBillManagerViewModel>(); }
        }

        /// <summary>
        /// Runs the date checks first, then the attachment copy, then the writes. Any early return
        /// leaves _isSaved false and nothing written.
        /// </summary>
        public override void Save()
        {
            _isSaved = false;

            PurchaseRequisitionBillInfo purchaseRequisitionBillInfo;

            // Warns only when both dates are present and the quote deadline falls after the
            // expected delivery date. Answering No cancels the save; Yes goes on.
            if (CurrentInfo.ExpectDeliveryDate != null)
            {
                if (CurrentInfo.QuoteDeadlineDate != null
                    && CurrentInfo.ExpectDeliveryDate != null
                    && CurrentInfo.QuoteDeadlineDate > CurrentInfo.ExpectDeliveryDate
                    && MessageDialogView.ShowWarning(SelfView, "该单据上的期望交货日期早于报价截止日期，是否继续提交？", MessageDialogButton.YesNo) == MessageDialogResult.No)
                {
                    return;
                }
            }

            // The deadline must fall strictly after the inquiry date and at most 180 days after
            // it. With the inquiry on day 0, a deadline on day 0 is rejected, day 180 is accepted
            // and day 181 is rejected.
            if (CurrentInfo.QuoteDeadlineDate <= CurrentInfo.InquireDate)
            {
                MessageDialogView.ShowWarning(SelfView, "报价截止日期需是询价日期（不含）之后180天内的日期！");
                return;
            }

            // InquireDate is read with .Value, so it must be set by this point.
            if (CurrentInfo.QuoteDeadlineDate > CurrentInfo.InquireDate.Value.AddDays(180))
            {
                MessageDialogView.ShowWarning(SelfView, "报价截止日期需是询价日期（不含）之后180天内的日期！");
                return;
            }

            // A link to a requisition that has since been deleted is dropped, so the saved bill
            // does not point to it.
            if (_currentInfo.SuperiorInfo != null)
            {
                purchaseRequisitionBillInfo = _purchaseRequisitionService.GetMirror(_currentInfo.SuperiorInfo.Id);
                if (purchaseRequisitionBillInfo.IsDeleted)
                {
                    _currentInfo.SuperiorInfo = null;
                }
            }

            // Attachments are copied to the document path before any bill data is written. If the
            // copy fails, the save stops with nothing stored.
            if (!SaveAttachment(SOACaller.UrlHelper.DocumentPath))
                return;

            base.Save();

            // The service writes ProdInfos and SupplierInfos; the screen edits UIProdInfos and
            // UISupplierInfos.
            _currentInfo.ResetObservableCollection();
            _inquireService.Save(_currentInfo);
            // The bill's save leaves the suppliers alone; they are written as the 发送记录 dialog does.
            _inquireService.ModifySupplierInfoOfInquire(_currentInfo);

            // Each product unit, and the four terms after it, are passed to SaveCommonParam under
            // their own parameter type.
            foreach (var currentProd in _currentInfo.UIProdInfos)
            {
                SaveCommonParam(currentProd.Unit, CommonParamType.UnitParam);
            }

            SaveCommonParam(_currentInfo.DeliveryMode, CommonParamType.DeliveryMode);
            SaveCommonParam(_currentInfo.PaymentMode, CommonParamType.PaymentMode);
            SaveCommonParam(_currentInfo.PaymentConvention, CommonParamType.PaymentConvention);
            SaveCommonParam(_currentInfo.InvoiceType, CommonParamType.InvoiceType);

            // Adds the delivery location to the address book when it is new, then refreshes the
            // collections before navigating.
            SaveDeliveryAddresss();
            RefreshCollection();

            // 保存成功
            _isSaved = true;
            // The message key depends on the mode: "Message_NewSuccessfully" for a new bill,
            // otherwise "Message_ModifySuccessfully". The key is resolved by LanguageReader.
            NavigateReadView<IReadInquireBillDetailViewModel>(
                LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New
                                            ? "Message_NewSuccessfully"
                                            : "Message_ModifySuccessfully"));
        }

        #region 采购申请单转为报价单

        /// <summary>
        /// For each requisition the service returns, this switches to New mode, builds an inquiry
        /// from the requisition's mirror, fills defaults, numbers the bill, checks its dates and
        /// saves it. It never navigates. A failed check or attachment copy returns from the whole
        /// method, so later requisitions are not processed.
        /// </summary>
        public void BatchCopyFromPurchaseReq()
        {
            var purchaseInfoService = ClassFactory.GetInstance<IPurchaseRequisitionService>();
            var pageList = ClassFactory.GetInstance<IPurchaseRequisitionService>().GetPurchaseRequisitionBillInfos(false,0,1000);
            foreach (var info in pageList)
            {
                var requisitionInfo = purchaseInfoService.GetMirror(info, true);

                #region — 设置新建状态 —

                DetailViewModelMode = DetailViewModelMode.New;

                #endregion

                // The null title argument means the copy gets no title from the current bill.
                CurrentInfo = InquireBillInfo.Copy(requisitionInfo, null);

                var ourInfo = ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
                if (ourInfo != null)
                {
                    // Starts from the stored company location; the main delivery address applied
                    // after base.LoadNewInfo replaces these codes.
                    CurrentInfo.DeliveryProvinceCode = ourInfo.OurProvinceCode;
                    CurrentInfo.DeliveryProvinceText = ourInfo.OurProvinceText;
                    CurrentInfo.DeliveryCityCode = ourInfo.OurCityCode;
                    CurrentInfo.DeliveryCityText = ourInfo.OurCityText;
                }

                #region — 复制进来就传些默认值 —

                // The deadline is 5 to 9 days from now, because Random.Next excludes its upper
                // bound. The time part is dropped by formatting to a short date and parsing it
                // back: at 15:20 with Next returning 7, the result is midnight seven days ahead.
                CurrentInfo.QuoteDeadlineDate = DateTime.Parse(DateTime.Now.AddDays(new Random().Next(5, 10)).ToShortDateString());
                // Fixed defaults for delivery mode, payment mode and payment terms; every
                // converted bill starts as not invoiced.
                CurrentInfo.DeliveryMode = "供应商送货";
                CurrentInfo.PaymentMode = "银行转账";
                CurrentInfo.PaymentConvention = "货到付款";
                CurrentInfo.IsInvoiced = false;

                #endregion

                GenerateAutoTitle();

                // The number is "XJ-", then today's date as yyyyMMdd, then a hyphen and the serial
                // from GenerateSerialNo, built from the service's current maximum count.
                var maxBillNo = _inquireService.GetMaxCount();
                _currentInfo.BillNo = string.Format("XJ-{0}-{1}",
                                                 DateTime.Now.ToString("yyyyMMdd"),
                                                 GenerateSerialNo(maxBillNo, 4, DateTime.Now));

                base.LoadNewInfo();
                // Only the province and city codes are taken from the main address, so the text
                // fields keep the values copied from the stored company location.
                var mainAddress = _deliveryAddressService.GetDeliveryAddresses().FirstOrDefault(x => x.IsMain);
                if (mainAddress != null)
                {
                    CurrentInfo.DeliveryProvinceCode = mainAddress.ReceiverProvinceCode;
                    CurrentInfo.DeliveryCityCode = mainAddress.ReceiverCityCode;
                }

                _isSaved = false;

                // Same 180-day window as in Save, here applied to the randomly chosen deadline.
                if (CurrentInfo.QuoteDeadlineDate <= CurrentInfo.InquireDate)
                {
                    MessageDialogView.ShowWarning(SelfView, "报价截止日期需是询价日期（不含）之后180天内的日期！");
                    return;
                }

                if (CurrentInfo.QuoteDeadlineDate > CurrentInfo.InquireDate.Value.AddDays(180))
                {
                    MessageDialogView.ShowWarning(SelfView, "报价截止日期需是询价日期（不含）之后180天内的日期！");
                    return;
                }

                #region — 确定没有产生报价才可以修改询价单 —

                if (DetailViewModelMode != DetailViewModelMode.New)
                {
                    var inquireBill = _inquireService.GetMirror(_currentInfo, true);
                    if (inquireBill.SubordinateInfos != null && inquireBill.SubordinateInfos.Count > 0)
                    {
                        MessageDialogView.ShowWarning(SelfView, "该询价单已经发生了报价业务，不能进行修改！");
                        return;
                    }
                }

                #endregion

                // Same deleted-requisition check as in Save.
                if (_currentInfo.SuperiorInfo != null)
                {
                    var purchaseRequisitionBillInfo = _purchaseRequisitionService.GetMirror(_currentInfo.SuperiorInfo.Id);

                    if (purchaseRequisitionBillInfo.IsDeleted)
                    {
                        _currentInfo.SuperiorInfo = null;
                    }
                }

                if (!SaveAttachment(SOACaller.UrlHelper.DocumentPath))
                    return;

                base.Save();

                _inquireService.Save(_currentInfo);

                foreach (var currentProd in _currentInfo.UIProdInfos)
                {
                    SaveCommonParam(currentProd.Unit, CommonParamType.UnitParam);
                }

                SaveCommonParam(_currentInfo.DeliveryMode, CommonParamType.DeliveryMode);
                SaveCommonParam(_currentInfo.PaymentMode, CommonParamType.PaymentMode);
                SaveCommonParam(_currentInfo.PaymentConvention, CommonParamType.PaymentConvention);
                SaveCommonParam(_currentInfo.InvoiceType, CommonParamType.InvoiceType);

                SaveDeliveryAddresss();
                RefreshCollection();

                // 保存成功
                _isSaved = true;
            }
           
        }

        #endregion

        #region Override VM method

        /// <summary>
        /// Loads the province and city list, then loads the bill for New or Modify mode. ReadOnly
        /// mode loads nothing here. base.OnInitialize runs after the bill is in place.
        /// </summary>
        protected override void OnInitialize()
        {
            var _sysAdminParamService = ClassFactory.GetInstance<ISysAdminParamService>();
            ProvinceList = _sysAdminParamService.LoadProvincesCities(true);

            switch (DetailViewModelMode)
            {
                case DetailViewModelMode.New:
                    LoadNewInfo();

                    // The picker bounds have plain setters, so they are set and then announced by
                    // hand. In the example of day 0 for the inquiry date, the window runs from day
                    // 1 to day 181.
                    QuoteDeadlineStartDate = CurrentInfo.InquireDate.Value.AddDays(1);
                    QuoteDeadlineEndDate = QuoteDeadlineStartDate.AddDays(180);

                    NotifyOfPropertyChange(() => QuoteDeadlineStartDate);
                    NotifyOfPropertyChange(() => QuoteDeadlineEndDate);

                    break;
                case DetailViewModelMode.Modify:
                    LoadModifyInfo();

                    QuoteDeadlineStartDate = CurrentInfo.InquireDate.Value.AddDays(1);
                    QuoteDeadlineEndDate = QuoteDeadlineStartDate.AddDays(180);

                    NotifyOfPropertyChange(() => QuoteDeadlineStartDate);
                    NotifyOfPropertyChange(() => QuoteDeadlineEndDate);
                    break;
            }
            base.OnInitialize();
        }

        #endregion Override VM method

        /// <summary>
        /// Takes the first newly selected date as the new start. AddedItems must therefore hold at
        /// least one DateTime, or the index or the cast throws.
        /// </summary>
        public void StandardizeTime(SelectionChangedEventArgs e)
        {
            var newStartTime = (DateTime)e.AddedItems[0];
            QuoteDeadlineStartDate = newStartTime.AddDays(1);
            QuoteDeadlineEndDate = QuoteDeadlineStartDate.AddDays(180);

            // Only a deadline that is no longer after the new date is moved, and it goes to the
            // first allowed day. With the deadline on day 3 and a new date of day 3, the deadline
            // becomes day 4. A deadline beyond the new end date is left alone.
            if (newStartTime >= CurrentInfo.QuoteDeadlineDate)
            {
                CurrentInfo.QuoteDeadlineDate = QuoteDeadlineStartDate;
            }
            NotifyOfPropertyChange(() => QuoteDeadlineStartDate);
            NotifyOfPropertyChange(() => QuoteDeadlineEndDate);
        }
        #region Override VM.DetailViewModel method

        #region — New Info —

        /// <summary>
        /// Three sources are handled. With no source, the bill is blank with one empty product row.
        /// An inquiry source is copied. Any other source is treated as a purchase requisition.
        /// After that every path numbers the bill, runs the base load and applies the main delivery
        /// address.
        /// </summary>
        public override void LoadNewInfo()
        {
            if (_anotherInfo == null)
            {
                CurrentInfo = InquireBillInfo.New();
                CurrentInfo.AddProdInfo(ProdInfoOfInquire.New());
            }
            else
            {
                CanCopyFrom = false;

                if (_anotherInfo is InquireBillInfo)
                {
                    // The false argument is passed to the inquiry copy as given.
                    CurrentInfo = InquireBillInfo.Copy(_anotherInfo as InquireBillInfo, false);
                }
                else
                {
                    // 由采购申请单转过来
                    CurrentInfo = InquireBillInfo.Copy(_anotherInfo as PurchaseRequisitionBillInfo, _currentInfo == null ? null : _currentInfo.BillTitle);

                    var ourInfo = ClassFactory.GetInstance<IOurInfoService>().GetOurInfo();
                    if (ourInfo != null)
                    {
                        CurrentInfo.DeliveryProvinceCode = ourInfo.OurProvinceCode;
                        CurrentInfo.DeliveryProvinceText = ourInfo.OurProvinceText;
                        CurrentInfo.DeliveryCityCode = ourInfo.OurCityCode;
                        CurrentInfo.DeliveryCityText = ourInfo.OurCityText;
                    }

                    // The title is regenerated from the copied products, because a requisition's
                    // products come in without an inquiry title.
                    GenerateAutoTitle();
                }
            }

            // Numbering is the same "XJ-" plus date plus serial scheme used by
            // BatchCopyFromPurchaseReq.
            var maxBillNo = _inquireService.GetMaxCount();
            _currentInfo.BillNo = string.Format("XJ-{0}-{1}",
                                                DateTime.Now.ToString("yyyyMMdd"),
                                                GenerateSerialNo(maxBillNo, 4, DateTime.Now));
            base.LoadNewInfo();

            var mainAddress = _deliveryAddressService.GetDeliveryAddresses().FirstOrDefault(x => x.IsMain);
            if (mainAddress != null)
            {
                // Province first, then city, because the province handler resets the city.
                CurrentInfo.DeliveryProvinceCode = mainAddress.ReceiverProvinceCode;
                CurrentInfo.DeliveryCityCode = mainAddress.ReceiverCityCode;
            }

        }

        #endregion

        #region — Modify Info —

        /// <summary>
        /// The base load runs first, and then the bill is replaced by the service's full mirror.
        /// Assigning it through CurrentInfo subscribes the province handler to the new object.
        /// </summary>
        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();

            CurrentInfo = _inquireService.GetMirror(_currentInfo, true);

            CanCopyFrom = false;

            NotifyOfPropertyChange(() => IsReadOnly);

            // This method also serves ReadOnly mode, where product rows and suppliers are locked.
            if (DetailViewModelMode == DetailViewModelMode.ReadOnly)
            {
                CanEditProd = false;
                CanEditSupplier = false;
            }
        }

        #endregion

        #region — Notify Infomation —

        /// <summary>
        /// Each dropdown is replaced by a one-item list holding the bill's current value, so the
        /// saved value can be shown. An empty value leaves that list as it was.
        /// </summary>
        protected override void InitDropdownListData()
        {
            // 支付方式
            if (!string.IsNullOrEmpty(CurrentInfo.PaymentMode))
            {
                PaymentModeParams = new List<CommonParam>
                                    {
                                        new CommonParam {ParamName = CurrentInfo.PaymentMode}
                                    };
            }

            // 付款条件
            if (!string.IsNullOrEmpty(CurrentInfo.PaymentConvention))
            {
                PaymentConventionParams = new List<CommonParam>
                                          {
                                              new CommonParam {ParamName = CurrentInfo.PaymentConvention}
                                          };
            }

            // 交货方式
            if (!string.IsNullOrEmpty(CurrentInfo.DeliveryMode))
            {
                DeliveryModeParams = new List<CommonParam>
                                     {
                                         new CommonParam {ParamName = CurrentInfo.DeliveryMode}
                                     };
            }

            // 开票类型
            if (!string.IsNullOrEmpty(CurrentInfo.InvoiceType))
            {
                InvoiceTypeParams = new List<CommonParam>
                                    {
                                        new CommonParam {ParamName = CurrentInfo.InvoiceType}
                                    };
            }
        }

        #endregion

        #region — GetRelateEntityFromDb —

        /// <summary>
        /// 获取最新的公用参数
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            // A null parameter is ignored.
            if (param == null)
            {
                return;
            }

            // The parameter is appended to its list and selected on the bill. A type without a
            // case here, such as the unit parameter, changes nothing.
            switch (paramType)
            {
                case CommonParamType.DeliveryMode:
                    DeliveryModeParams.Add(param);
                    _currentInfo.DeliveryMode = param.ParamName;
                    break;
                case CommonParamType.InvoiceType:
                    InvoiceTypeParams.Add(param);
                    _currentInfo.InvoiceType = param.ParamName;
                    break;
                case CommonParamType.PaymentConvention:
                    PaymentConventionParams.Add(param);
                    _currentInfo.PaymentConvention = param.ParamName;
                    break;
                case CommonParamType.PaymentMode:
                    PaymentModeParams.Add(param);
                    _currentInfo.PaymentMode = param.ParamName;
                    break;
            }
        }

        #endregion

        #region — Save Info —

        /// <summary>
        /// Copies the bill's delivery province and city into the same four OurInfo fields that the
        /// requisition conversions read back from GetOurInfo.
        /// </summary>
        public override void SetOurInfoBeforeSave(OurInfo ourInfo)
        {
            base.SetOurInfoBeforeSave(ourInfo);

            ourInfo.OurProvinceCode = CurrentInfo.DeliveryProvinceCode;
            ourInfo.OurProvinceText = CurrentInfo.DeliveryProvinceText;
            ourInfo.OurCityCode = CurrentInfo.DeliveryCityCode;
            ourInfo.OurCityText = CurrentInfo.DeliveryCityText;
        }

        /// <summary>
        /// Adds the bill's delivery location to the address book only when no stored address has
        /// the same province and city codes, and the book holds fewer than 20 entries. With 20
        /// stored, nothing is added.
        /// </summary>
        private void SaveDeliveryAddresss()
        {
            var countAddress = _deliveryAddressService.GetDeliveryAddresses().Count(tr => tr.ReceiverProvinceCode == CurrentInfo.DeliveryProvinceCode && tr.ReceiverCityCode == CurrentInfo.DeliveryCityCode);
            if (countAddress > 0)
            {
                return;
            }

            var countAllAddress = _deliveryAddressService.GetDeliveryAddresses().Count();
            if (countAllAddress >= 20)
            {
                return;
            }

            var newAddress = DeliveryAddress.New();
            newAddress.ReceiverProvinceCode = CurrentInfo.DeliveryProvinceCode;
            newAddress.ReceiverProvinceText = CurrentInfo.DeliveryProvinceText;
            newAddress.ReceiverCityCode = CurrentInfo.DeliveryCityCode;
            newAddress.ReceiverCityText = CurrentInfo.DeliveryCityText;

            _deliveryAddressService.Save(newAddress);
        }

        /// <summary>
        /// After a new bill is saved, the list is switched to the "AllInquireManager" filter. In
        /// any other mode the list stays as it is.
        /// </summary>
        protected override void SelectedManagerWhenNewSaved()
        {
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                ContainerViewModel.ListManagerViewModel.FilterSelectedItemChanged(new RoutedPropertyChangedEventArgs<object>(null, "AllInquireManager"));
            }
        }

        #endregion

        #region — LoadAddressInfo —

        protected override void LoadAddressInfo(DeliveryAddress selectedAddress)
        {
            // Ignores a null address and also the case where no bill is loaded.
            if (selectedAddress == null || CurrentInfo == null)
            {
                return;
            }

            // Province before city, because the province handler resets the city code.
            CurrentInfo.DeliveryProvinceCode = selectedAddress.ReceiverProvinceCode;
            CurrentInfo.DeliveryProvinceText = selectedAddress.ReceiverProvinceText;
            CurrentInfo.DeliveryCityCode = selectedAddress.ReceiverCityCode;
            // A city text of "无" is stored as empty. Otherwise the field takes the receiver
            // city text.
            CurrentInfo.DeliveryCityText = selectedAddress.ReceiverCityText == "无"
                                               ? string.Empty
                                               : selectedAddress.ReceiverCityText;
        }

        #endregion

        #region — Copy From Superior Bills —

        /// <summary>
        /// Lists requisitions sorted by bill number, newest first. The chosen one is stored in
        /// _anotherInfo, and its read view model is started through Inquire. This view then closes,
        /// so the conversion continues outside this instance.
        /// </summary>
        public override void CopyFromSuperiorBill()
        {
            var selectionViewModel = ClassFactory.GetInstance<IPurchaseRequisitionBillSelectionListManagerViewModel>();

            selectionViewModel.InitInfoCollectionView(() =>
                                                      ListDataFactory.GetInstance().OtherModelLoadPurchaseRInfos().ToObservableCollection(),
                                                      "BillNo", ListSortDirection.Descending, theInfo =>
                                                                                                  {
                                                                                                      CloseChildView();

                                                                                                      // A null selection means the dialog was dismissed,
                                                                                                      // and the bill stays unchanged.
                                                                                                      if (theInfo == null)
                                                                                                      {
                                                                                                          return;
                                                                                                      }

                                                                                                      _anotherInfo = theInfo as PurchaseRequisitionBillInfo;

                                                                                                      var pRViewModel =
                                                                                                          ClassFactory
                                                                                                              .GetInstance
                                                                                                              <
                                                                                                                  IReadPurchaseRequisitionBillDetailViewModel
                                                                                                              >();

                                                                                                      pRViewModel.InitRead(_anotherInfo);
                                                                                                      pRViewModel.Inquire();
                                                                                                      TryClose();
                                                                                                  });

            ActivateItem(selectionViewModel);
            _childView.WindowState = ChildViewState.SelectionList;
        }

        #endregion

        #region — Subscribe UIProdInfo property changed notification —

        /// <summary>
        /// The first edit to a product row, or the first add or remove of a row, sets HasChanged.
        /// The early return keeps it from being set again. Only rows present at load time get the
        /// property subscription; rows added later are covered by the collection subscription
        /// alone.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (_currentInfo.UIProdInfos != null)
            {
                _currentInfo.UIProdInfos.Foreach(item => item.SubscribeNotify((sender, e) =>
                                                                              {
                                                                                  if (HasChanged)
                                                                                  {
                                                                                      return;
                                                                                  }

                                                                                  HasChanged = true;
                                                                              }, this));
                _currentInfo.UIProdInfos.SubscribeCollectionNotify((sender, e) =>
                                                                   {
                                                                       if (HasChanged)
                                                                       {
                                                                           return;
                                                                       }

                                                                       HasChanged = true;
                                                                   }, this);
            }
            base.OnViewLoaded(view);
        }

        #endregion

        /// <summary>
        /// Scrolls the view's bill viewer down by addoffset (30 by default). The path
        /// BillViewer.ScrollViewer is resolved at run time through dynamic, and any exception from
        /// that lookup or from the scroll is ignored.
        /// </summary>
        public override void HandleScrollViewer(object viewer, int addoffset = 30)
        {
            try
            {
                dynamic scrollviewer = viewer;

                var oldvalue = scrollviewer.BillViewer.ScrollViewer.VerticalOffset;

                scrollviewer.BillViewer.ScrollViewer.ScrollToVerticalOffset(oldvalue + addoffset);
                
            }
            catch (Exception)
            {
            }
        }
        #region — Supplier Setting —

        /// <summary>
        /// Appends an empty supplier row, passing -1 as the position argument.
        /// </summary>
        public void AddSupplier()
        {
            _currentInfo.AddSupplierInfo(SupplierInfo.New(), -1);
        }

        /// <summary>
        /// Offers only suppliers whose status is Normal, sorted by supplier number in descending
        /// order. The chosen supplier replaces the given row.
        /// </summary>
        public void OpenSupplierChildView(SupplierInfoOfInquire supplier)
        {
            var selectionViewModel = ClassFactory.GetInstance<ISupplierInfoSelectionListManagerViewModel>();

            selectionViewModel.InitInfoCollectionView(
                () =>
                ListDataFactory.GetInstance().OtherModelLoadSupplierInfos().FindAll(x => x.Status == Status.Normal),
                "SupplierNo", ListSortDirection.Descending,
                theInfo =>
                {
                    CloseChildView();

                    if (theInfo == null)
                    {
                        return;
                    }

                    var selectedSupplierInfo = (SupplierInfo)theInfo;

                    _currentInfo.ReplaceSupplierInfo(supplier, selectedSupplierInfo);
                });

            ActivateItem(selectionViewModel);
            _childView.WindowState = ChildViewState.SelectionList;
        }

        #region — 供应商多选 —

        /// <summary>
        /// 打开供应商列表多选
        /// </summary>
        public void OpenMultiSelectionSupplierChildView()
        {
            var selectionViewModel = ClassFactory.GetInstance<ISupplierInfoMultiSelectionListManagerViewModel>();

            selectionViewModel.InitInfoCollectionView(
                () =>
                ListDataFactory.GetInstance().OtherModelLoadSupplierInfos().FindAll(x => x.Status == Status.Normal),
                "SupplierNo", ListSortDirection.Descending,
                theInfo =>
                {
                    CloseChildView();

                    if (theInfo == null)
                    {
                        return;
                    }

                    // A result that is not a list of suppliers, or an empty list, changes nothing.
                    var selectedSupplierInfoList = theInfo as IList<SupplierInfo>;

                    if (selectedSupplierInfoList == null || !selectedSupplierInfoList.Any())
                    {
                        return;
                    }

                    if (_currentInfo.UISupplierInfos != null && _currentInfo.UISupplierInfos.Count == 1)
                    {
                        _currentInfo.RemoveSupplierInfo(_currentInfo.UISupplierInfos[0]);
                    }

                    foreach (var selectedSupplierInfo in selectedSupplierInfoList)
                    {
                        _currentInfo.AddSupplierInfo(selectedSupplierInfo, -1);
                    }
                });

            ActivateItem(selectionViewModel);
            _childView.WindowState = ChildViewState.SelectionList;
        }

        #endregion

        /// <summary>
        /// The selected rows are copied into a list first, so removing them does not change the
        /// collection being enumerated. When every row is removed, an empty row is added so the
        /// table is never empty.
        /// </summary>
        public virtual void RemoveSupplier()
        {
            var selectedSupplierInfo = _currentInfo.UISupplierInfos.Where(x => x.IsSelected).ToList();

            selectedSupplierInfo.ForEach(x => _currentInfo.RemoveSupplierInfo(x));

            if (_currentInfo.UISupplierInfos.Count == 0)
            {
                _currentInfo.AddSupplierInfo(SupplierInfo.New(), -1);
            }
        }

        /// <summary>
        /// A row without a supplier number gets a warning and no dialog. Otherwise the dialog looks
        /// up the supplier by number and lists its main contacts by name. The chosen contact is
        /// copied into the row.
        /// </summary>
        public void OpenSupplierContactChildView(SupplierInfoOfInquire sioi)
        {
            if (sioi == null || string.IsNullOrEmpty(sioi.SupplierNo))
            {
                MessageDialogView.ShowWarning(SelfView, "请先选择供应商！", MessageDialogButton.OK);
                return;
            }
            var supplierInfoService = ClassFactory.GetInstance<ISupplierInfoService>();
            var vm = ClassFactory.GetInstance<Quabevo.View.Interface.Supplier.IContacterSelectionListManagerViewModel>();
            vm.InitInfoCollectionView(() =>
                {
                    var supp = supplierInfoService.GetSupplierBySupplierNo(sioi.SupplierNo);
                    return supplierInfoService.getMainContacterInfos(supp.Id, false).OrderBy(x => x.ContacterName).ToObservableCollection();
                }, null, ListSortDirection.Descending,
                x =>
                {
                    CloseChildView();
                    if (x == null)
                        return;
                    sioi.Copy((ContacterInfo)x);
                });

            ActivateItem(vm);
            _childView.WindowState = ChildViewState.SelectionList;
        }

        #endregion

        #region — Category Setting —

        /// <summary>
        /// Opens the category picker preset from the row's product name and category code. A null
        /// text means the picker was cancelled; otherwise the category code, level and display text
        /// are written to the row.
        /// </summary>
        public void OpenCategoryChildView(ProdInfoOfInquire prodInfo)
        {
            ICoreCategorySelectionControlViewModel selectionControl = ClassFactory.GetInstance<ICoreCategorySelectionControlViewModel>();

            selectionControl.InitCoreCategorySelectionsView(prodInfo.ProdName, prodInfo.CatCode, null,
                                                            (text, catCode, catLevel) =>
                                                            {
                                                                CloseChildView();

                                                                if (text == null)
                                                                {
                                                                    return;
                                                                }

                                                                prodInfo.CatCode = catCode;
                                                                prodInfo.CatLevel = catLevel;
                                                                prodInfo.CoreCategoryTypeCnText = text;
                                                            });

            ActivateItem(selectionControl);
            _childView.WindowState = ChildViewState.SelectionList;
        }

        #endregion

        /// <summary>
        /// Null becomes false, and true or false are left unchanged. Only an unset invoicing flag
        /// is touched.
        /// </summary>
        public void Checked()
        {
            // 此处是为查看界面的时候 开票的属性信息可以进行更改的值，此时默认为否
            if (_currentInfo.IsInvoiced.HasValue && !_currentInfo.IsInvoiced.Value)
            {
                return;
            }

            if (!_currentInfo.IsInvoiced.HasValue)
            {
                _currentInfo.IsInvoiced = false;
            }
        }

        #region — 打开供应商详细信息 —

        /// <summary>
        /// The supplier is looked up by number in the loaded supplier list. When none matches, no
        /// dialog opens.
        /// </summary>
        public void ReadSupplier(SupplierInfoOfInquire currentInfo)
        {
            var supplierInfo = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos().FirstOrDefault(p => p.SupplierNo == currentInfo.SupplierNo);
            if (supplierInfo == null)
            {
                return;
            }
            //供应商对话框
            Shell.Interface.ViewModels.ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadOnly, supplierInfo);
        }

        #endregion

        /// <summary>
        /// 重写基类 添加附件
        /// </summary>
        public override void AddAttachment()
        {
            // 这里通过获取文件的流找出其打开格式 解决文件重命名找不到文件的问题
            var fileDialog = new OpenFileDialog
            {
                Multiselect = false,
                Filter =
                    "Support Files|*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.doc;*.docx;*.xls;*.xlsx;*.txt;*.zip;*.rar;*.pdf|Image Files(*.gif;*.jpg;*.jpeg;*.png;*.bmp)|*.gif;*.jpg;*.jpeg;*.png;*.bmp|Office Files(*.doc;*.docx;*.xls;*.xlsx)|*.doc;*.docx;*.xls;*.xlsx|Txt Files(*.txt)|*.txt|Zip Files(*.zip;*.rar)|*.zip;*.rar|Pdf Files(*.pdf)|*.pdf"
            };

            // ShowDialog returns a nullable bool, and a cancel gives false. Because of that, the
            // old attachments are cleared only after a file has been picked.
            if (!fileDialog.ShowDialog().Value)
                return;
            
            // 清空所有以前附件
            AttachmentInfos.Clear();
            
            foreach (var filename in fileDialog.FileNames)
            {
                // Stops adding once two attachments are listed.
                if (AttachmentInfos.Count > 1)
                    return;

                var readfile = new FileInfo(filename);

                // The limit is 5 × 1024 × 1024 = 5,242,880 bytes; a file of exactly that size
                // passes.
                if (readfile.Length > 5*(1024*1024))
                {
                    MessageDialogView.ShowWarning(SelfView, "单个附件的大小≤5M。");
                    return;
                }

                // The extension must appear somewhere in the filter text, compared without regard
                // to case, so ".PDF" is accepted.
                if (
                    fileDialog.Filter.IndexOf(readfile.Extension, 0, fileDialog.Filter.Length,
                                              StringComparison.OrdinalIgnoreCase) <= -1)
                {
                    MessageDialogView.ShowWarning(SelfView, "无法支持此种文件格式！");
                    return;
                }
                
                if (!readfile.Exists)
                {
                    MessageDialogView.ShowWarning(SelfView, "文件不存在！");
                    return;
                }

                var attachment = new AttachmentInfoOfBill
                                 {
                                     AddedTime = DateTime.Now,
                                     InfoName = readfile.Name,
                                     InfoPath = readfile.FullName,
                                     InfoType = readfile.Extension
                                 };

                // The file is copied to the temporary document path before it is listed. A file
                // that raises an IOException during the copy is reported and left out.
                try
                {
                    SaveFileToTemp(attachment, SOACaller.UrlHelper.TempDocumentPath);
                    AttachmentInfos.Add(attachment);
                }
                catch (IOException)
                {
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");
                }
            }
        }

        #endregion

        #region — ModelAbilityExProvider —

        /// <summary>
        /// Inquiry bills are resolved through the inquiry service. Any other object, including
        /// null, is returned as given.
        /// </summary>
        public object GetRelativeEntity(object obj)
        {
            var modelObj = obj as InquireBillInfo;
            if (modelObj != null)
            {
                return _inquireService.GetRelativeEntity(modelObj);
            }

            return obj;
        }

        #endregion

        #region — Count AggregateAmount —

        /// <summary>
        /// Each row amount is rounded to two places with midpoint away from zero before summing:
        /// 1.005 and 2.125 become 1.01 and 2.13, for a total of 3.14.
        /// </summary>
        protected override void SumAggregateAmount()
        {
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => decimal.Round(x.Amount, 2, MidpointRounding.AwayFromZero));
        }

        #endregion

        #region — Func GetDocumentFilter —

        /// <summary>
        /// Supplies no related-document filter function.
        /// </summary>
        protected override Func<object, bool> GetFuncRelateFilter()
        {
            return null;
        }

        #endregion
        #region 附加selectProd 和currentProd

        /// <summary>
        /// After a product is chosen for a row, the automatic title is refreshed from the first
        /// row.
        /// </summary>
        protected override void AfterSelectedProd(ProdInfo selectedProdInfo, ProdInfoOfInquire currentProdInfo)
        {
            base.AfterSelectedProd(selectedProdInfo, currentProdInfo);

            GenerateAutoTitle();
        }

        /// <summary>
        /// A null argument removes every selected row, using a snapshot so the collection can
        /// change during the loop; otherwise only the given row is removed. An emptied table gets
        /// one blank row, and then the total and the title are recomputed.
        /// </summary>
        public void RemoveProdInfos(ProdInfoOfInquire currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                var selectedProdInfoList = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                foreach (var prodInfo in selectedProdInfoList.ToList())
                {
                    _currentInfo.RemoveProdInfo(prodInfo);
                }
            }
            else
            {
                _currentInfo.RemoveProdInfo(currentProdInfo);
            }
            if (_currentInfo.UIProdInfos.Count == 0)
            {
                _currentInfo.UIProdInfos.Add(ProdInfoOfInquire.New());
            }
            SumAggregateAmount();

            GenerateAutoTitle();
        }
        #endregion
        /// <summary>
        /// Applies only outside Modify mode, and only while the title still equals defaultTitle.
        /// The title is "采购" plus the first row's product name, plus "等" when there are more rows:
        /// a first row "钢管" out of three gives "采购钢管等". An empty first product name gives an empty
        /// title. At least one row must exist, because First throws on an empty table.
        /// </summary>
        private void GenerateAutoTitle()
        {
            if (DetailViewModelMode != DetailViewModelMode.Modify && CurrentInfo.BillTitle == defaultTitle)
            {
                CurrentInfo.BillTitle =
                    (string.IsNullOrEmpty(CurrentInfo.UIProdInfos.First().ProdName) ? string.Empty : "采购")
                    + CurrentInfo.UIProdInfos.First().ProdName
                    + (CurrentInfo.UIProdInfos.Count > 1 ? "等" : string.Empty);

                // Recording the generated title lets later calls keep replacing it until the user
                // types another one.
                defaultTitle = CurrentInfo.BillTitle;
            }
        }

        #region — 发布 —

        /// <summary>
        /// Set while the legality request is in flight, so a second Publish call during that time
        /// returns at once.
        /// </summary>
        private bool _isPublish;

        /// <summary>
        /// Requires a login, offering the login dialog when needed; a declined dialog ends the
        /// call. The bill is then sent for a legality check, and any reported error stops the flow.
        /// After that the category data is brought up to date, and the publish dialog opens only if
        /// product categories synchronize.
        /// </summary>
        public void Publish()
        {
            //判断登录是否成功，如不成功则打开登录界面
            if (!LoginStoring.IsLoginSuccess)
            {
                if (!ViewManager.ShowDialog<ILoginViewModel>().ToBool())
                {
                    return;
                }
            }

            if (_isPublish)
            {
                return;
            }
            _isPublish = true;

            // The converted bill is filled with the stored login name when it has none, and with
            // this client's ID.
            var postData = QuabevoInfo.QuabevoInquireBillInfo.Convert(_currentInfo);
            if (postData.LoginName.IsNullOrEmpty())
            {
                postData.LoginName = LoginStoring.LoginName;
            }
            postData.ClientId = SOAHelper.ClientId;

            var quabevoEntity = QuabevoInfo.QuabevoCheckInquireLegallyRequestInfo.New(LoginStoring.LoginName, postData).Request<QuabevoEntity>();

            _isPublish = false;

            // When the error check reports a problem, publishing stops here.
            if (QuabevoEntityErrorChecker.HasError(quabevoEntity, SelfView))
            {
                return;
            }
            var inquireBillPublishQuabevoDetailViewModel = ClassFactory.GetInstance<IInquireBillPublishQuabevoDetailViewModel>();
                
            inquireBillPublishQuabevoDetailViewModel.Init(_currentInfo,
                (x) => { });

            var coreCategoryCnDownLoader = CoreCategoryCnDownLoader.GetCoreCategoryCnDownLoader();
            // When a category update is pending, its completion callback clears the shell's
            // loading flag on the UI thread.
            if (coreCategoryCnDownLoader.CategoryNeedUpdate)
            {
                coreCategoryCnDownLoader.AfterCategoryHasUpdate = (list, isok) =>
                {
                    Quabevo.Core.WPF.Common.Threads.UIThread.Invoke(() =>
                    {
                        ClassFactory.GetInstance<Shell.Interface.ViewModels.IShellViewModel>().IsLoading = false;
                    });
                };
            }
            ClassFactory.GetInstance<Shell.Interface.ViewModels.IShellViewModel>().Loading("正在更新类目数据，请稍等...",
                () =>
                {
                    // Spins until the downloader no longer reports a pending update, and then
                    // returns the category synchronization result.
                    while (coreCategoryCnDownLoader.CategoryNeedUpdate)
                    {
                    }

                    return inquireBillPublishQuabevoDetailViewModel.ProdCatSyn();
                },
                () =>
                {
                    // A failed category update only produces a warning; the dialog can still open
                    // when ProdCatSyn returns true.
                    if (!coreCategoryCnDownLoader.CategoryUpdateOk)
                    {
                        MessageDialogView.ShowWarning(SelfView, "类目更新失败，将在下次启动时重新为您更新");
                    }

                    if (inquireBillPublishQuabevoDetailViewModel.ProdCatSyn())
                    {
                        ViewManager.ShowDialog(inquireBillPublishQuabevoDetailViewModel);
                    }

                    NotifyOfPropertyChange(() => CanModify);
                }, null);
        }
        #endregion 发布询价单

        #region — 保存并发布 —

        /// <summary>
        /// Publishing happens only if Save reached its end. In that case this view closes, and a
        /// read-only view of the same bill is opened and asked to publish.
        /// </summary>
        public void SaveAndPublish()
        {
            Save();
            if (_isSaved)
            {
                TryClose();
                var readViewModel = ClassFactory.GetInstance<IReadInquireBillDetailViewModel>();
                ViewManager.ShowDetail(readViewModel, DetailViewModelMode.ReadOnly, _currentInfo);
                readViewModel.Publish();
            }
        }

        #endregion
    }
}
