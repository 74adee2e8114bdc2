/*
 * Base view-model for editing one bill of type T, on top of DetailViewModel. It fills the dropdown
 * parameter lists and the address, project and contacter lists, and opens child selection views
 * whose callbacks write the user's choice into _currentInfo. It keeps attachments in a separate
 * AttachmentInfos collection: each file is copied to a temp folder when added and into the bill's
 * attachment folder by SaveAttachment. Line amounts are computed here, and Save fixes the demo
 * flag, emails, supplier and company data before handing over to base.Save. LoadNewInfo or
 * LoadModifyInfo must run first, because later calls rely on the lists and fields they fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using Caliburn.Micro;
using Quabevo.View.Interface;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.ViewModelComponent.Special;
using System.Windows.Input;
using Quabevo.View.Interface.Infrastructure.ProjectManage;
using Quabevo.Core.WPF.Common;
using System.Collections.Specialized;
using Quabevo.View.Interface.Infrastructure;
using Quabevo.View.Interface.Supplier;
using Quabevo.Core.ViewModelComponent;
using System.Windows.Controls;
using System.Windows;
using System.Reflection;
using Quabevo.Data.Entity.Returned;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Module.Bill.Base
{
    public abstract partial class BillDetailViewModel<T>
        : DetailViewModel<T>
        where T : BillInfo
    {
        /// <summary>
        /// 无效的item空
        /// </summary>
        private const int _nullOrderNo = 1000;

        /// <summary>
        /// 供应商服务
        /// </summary>
        public ISupplierInfoService SupplierInfoService;
        public ISysAdminParamService SysAdminParamService;
        /// <summary>
        /// LoadCommonParamList and SaveCommonParam call this service directly, so it has to be set
        /// before either of them runs.
        /// </summary>
        public ICommonParamService CommonParamService;
        /// <summary>
        /// 送货方式
        /// </summary>
        private IList<CommonParam> _deliveryModeParams;
        /// <summary>
        /// 部门
        /// </summary>
        private IList<CommonParam> _dempartmentParams;
        /// <summary>
        /// 发票类型
        /// </summary>
        private IList<CommonParam> _invoiceTypeParams;
        /// <summary>
        /// 付款条件
        /// </summary>
        private IList<CommonParam> _paymentConventionParams;
        /// <summary>
        /// 付款方式
        /// </summary>
        private IList<CommonParam> _paymentModeParams;
        /// <summary>
        /// 退货方式
        /// </summary>
        private IList<CommonParam> _returnedModeParams;
        /// <summary>
        /// 退货原因
        /// </summary>
        private IList<CommonParam> _returnedReasonParams;
        /// <summary>
        /// 领用原因
        /// </summary>
        private IList<CommonParam> _outReasonParams;
        /// <summary>
        /// 付款类型
        /// </summary>
        private IList<CommonParam> _paymentTypeParams;
        /// <summary>
        /// 项目
        /// </summary>
        private IList<CommonParam> _projectParams;
        /// <summary>
        /// 单位
        /// </summary>
        private IList<CommonParam> _unitParams;

        #region 金额求和
        /// <summary>
        /// Backs SumPath. AggregateSum writes it through the property, so each write raises a
        /// change notification for the view.
        /// </summary>
        private string _sumPath;

        #region 单据关联
        /// <summary>
        /// Set by LevelBillChildViewLoaded and null until that runs. OnActivate checks it for null,
        /// but OpenRelevantBill uses it directly, so the loaded handler must have fired before a
        /// relevant bill is opened.
        /// </summary>
        private ChildWindow _levelBillChildWindow;
        #endregion

        /// <summary>
        /// 当前单据
        /// </summary>
        public override T CurrentInfo
        {
            get
            {
                return base.CurrentInfo;
            }
            set
            {
                // After the base setter runs, _currentInfo refers to the new bill, and the lines
                // below read from it.
                base.CurrentInfo = value;
                NotifyOfPropertyChange(() => InfoNo);
                // When the bill has no attachment list (an online inquiry keeps its own, of another
                // type), the previous AttachmentInfos collection is kept, not cleared.
                if (_currentInfo.AttachmentInfos != null)
                {
                    // The view edits a new ObservableCollection, not the bill's own list. Adding
                    // or removing attachments therefore leaves _currentInfo.AttachmentInfos
                    // untouched until SaveAttachment copies the collection back.
                    AttachmentInfos = new ObservableCollection<AttachmentInfoOfBill>(_currentInfo.AttachmentInfos);
                }
                NotifyOfPropertyChange(() => AttachmentInfos);
                // IsDisplayOpenRelevantBill is virtual, so an override may depend on the bill. It
                // is re-read whenever the bill is replaced.
                NotifyOfPropertyChange(() => IsDisplayOpenRelevantBill);
            }
        }

        public override string InfoNo
        {
            // Returns an empty string while no bill is loaded, so bindings never receive null.
            get { return _currentInfo == null ? string.Empty : _currentInfo.BillNo; }
        }

        /// <summary>
        /// 当前单据金额求和字段
        /// </summary>
        public string SumPath
        {
            get
            {
                return _sumPath;
            }
            set
            {
                _sumPath = value;
                NotifyOfPropertyChange(() => SumPath);
            }
        }
        #endregion

        #region 常规参数相关
        /// <summary>
        /// 送货方式
        /// </summary>
        public IList<CommonParam> DeliveryModeParams
        {
            get { return _deliveryModeParams; }
            // Each list setter replaces the whole list and raises a notification.
            // LoadCommonParamList always builds a new list, so a bound dropdown sees a new
            // instance rather than an in-place change.
            set { _deliveryModeParams = value; NotifyOfPropertyChange(() => DeliveryModeParams); }
        }

        /// <summary>
        /// 部门
        /// </summary>
        public IList<CommonParam> DempartmentParams
        {
            get { return _dempartmentParams; }
            set { _dempartmentParams = value; NotifyOfPropertyChange(() => DempartmentParams); }
        }

        /// <summary>
        /// 发票类型
        /// </summary>
        public IList<CommonParam> InvoiceTypeParams
        {
            get { return _invoiceTypeParams; }
            set { _invoiceTypeParams = value; NotifyOfPropertyChange(() => InvoiceTypeParams); }
        }
        /// <summary>
        /// 付款条件
        /// </summary>
        public IList<CommonParam> PaymentConventionParams
        {
            get { return _paymentConventionParams; }
            set { _paymentConventionParams = value; NotifyOfPropertyChange(() => PaymentConventionParams); }
        }
        /// <summary>
        /// 付款方式
        /// </summary>
        public IList<CommonParam> PaymentModeParams
        {
            get { return _paymentModeParams; }
            set { _paymentModeParams = value; NotifyOfPropertyChange(() => PaymentModeParams); }
        }
        /// <summary>
        /// 退货方式
        /// </summary>
        public IList<CommonParam> ReturnedModeParams
        {
            get { return _returnedModeParams; }
            set { _returnedModeParams = value; NotifyOfPropertyChange(() => ReturnedModeParams); }
        }

        /// <summary>
        /// 退货原因
        /// </summary>
        public IList<CommonParam> ReturnedReasonParams
        {
            get { return _returnedReasonParams; }
            set { _returnedReasonParams = value; NotifyOfPropertyChange(() => ReturnedReasonParams); }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public IList<CommonParam> UnitParams
        {
            get { return _unitParams; }
            set { _unitParams = value; NotifyOfPropertyChange(() => UnitParams); }
        }

        /// <summary>
        /// 领用原因
        /// </summary>
        public IList<CommonParam> OutReasonParams
        {
            get { return _outReasonParams; }
            set { _outReasonParams = value; NotifyOfPropertyChange(() => OutReasonParams); }
        }
        /// <summary>
        /// 付款类型
        /// </summary>
        public IList<CommonParam> PaymentTypeParams
        {
            get { return _paymentTypeParams; }
            set { _paymentTypeParams = value; NotifyOfPropertyChange(() => PaymentTypeParams); }
        }
        /// <summary>
        /// 项目
        /// </summary>
        public IList<CommonParam> ProjectParams
        {
            get { return _projectParams; }
            set { _projectParams = value; NotifyOfPropertyChange(() => ProjectParams); }
        }

        #endregion

        #region 内部操作类方法

        /// <summary>
        /// 返回列表
        /// </summary>
        public override void BackListManager()
        {
            // Goes back to the screen that opened this one, unless IsNotBackPrev forbids it. With
            // no previous screen, or when it is forbidden, this editor closes and the container
            // shows its list manager.
            var prevModel = ContainerViewModel.GetPrevioseModel();
            if (prevModel != null&&!IsNotBackPrev)
            {
                ViewManager.ShellViewModel.ShowScreenInMe(prevModel);
            }
            else
            {
                TryClose();
                ContainerViewModel.ShowScreenInMe(ContainerViewModel.ListManagerViewModel);
            }
        }

        /// <summary>
        /// 取消编辑
        /// </summary>
        public override void Cancel()
        {
            // Without a container the editor just closes. With one, CanLeave(true) may veto and
            // leave the editor open.
            if (ContainerViewModel != null)
            {
                if (!CanLeave(true))
                    return;

                // LoadModifyInfo sets isNeededReturn to false, so cancelling an edit of an
                // existing bill only closes this screen. Cancelling a new bill may also return to
                // the previous screen.
                if (ContainerViewModel.isNeededReturn&&!IsNotBackPrev)
                {
                    var prevModel = ContainerViewModel.GetPrevioseModel();
                    if (prevModel != null)
                    {
                        ViewManager.ShellViewModel.ShowScreenInMe(prevModel);
                    }
                }
                // The flag is reset after every cancel, so the next editor starts with the default
                // of returning to the previous screen.
                ContainerViewModel.isNeededReturn = true;
            }
            TryClose();
        }

        public void LinkTelNo()
        {
            // Raises change notifications under the names of the six phone members of CurrentInfo,
            // so views bound to those names refresh after the numbers were changed without their
            // own notification.
            NotifyOfPropertyChange(() => CurrentInfo.OurTelCountryNo);
            NotifyOfPropertyChange(() => CurrentInfo.OurMobie);
            NotifyOfPropertyChange(() => CurrentInfo.OurTelNo);
            NotifyOfPropertyChange(() => CurrentInfo.SupplierTelCountryNo);
            NotifyOfPropertyChange(() => CurrentInfo.SupplierMobie);
            NotifyOfPropertyChange(() => CurrentInfo.SupplierTelNo);
        }

        /// <summary>
        /// 保存供应商主联系人
        /// </summary>
        protected void SaveMainContacter()
        {
            // Runs only for a new bill, so editing an existing bill never creates contacters.
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                var supplierservice = ClassFactory.GetInstance<ISupplierInfoService>();
                // Without a picked supplier there is no Id to attach a contacter to, so nothing is
                // saved.
                if (_currentInfo.SupplierInfo == null) return;
                var maincontacters = supplierservice.getMainContacterInfos(_currentInfo.SupplierInfo.Id, false);
                // A main contacter is created from the bill's supplier contact fields only when
                // the supplier has none yet and the bill carries a real name, not empty and not
                // "无". For example, a first bill for a new supplier with contact name "Li" inserts
                // "Li" as that supplier's main contacter.
                if (!maincontacters.Any()
                    && !string.IsNullOrEmpty(_currentInfo.SupplierContacterName)
                    && _currentInfo.SupplierContacterName != "无")
                {
                    var supplierContactInfo = new ContacterInfo
                    {
                        ContacterName = _currentInfo.SupplierContacterName,
                        Email = _currentInfo.SupplierEmail,
                        FaxNo = _currentInfo.SupplierFaxNo,
                        FaxCountryNo = _currentInfo.SupplierFaxCountryNo,
                        Mobie = _currentInfo.SupplierMobie,
                        TelNo = _currentInfo.SupplierTelNo,
                        TelCountryNo = _currentInfo.SupplierTelCountryNo,
                        IsMain = true,
                        FK_SUPPLIER_NO = _currentInfo.SupplierInfo.SupplierNo
                    };
                    supplierservice.InsertcontacterInfo(supplierContactInfo);
                }
            }
        }

        /// <summary>
        /// 演示用
        /// </summary>
        private void CheckDemoData()
        {
            // Marks the bill as demo when its supplier or any of its line records is demo. The
            // flag is only ever set to true here and never cleared, and a bill that is already
            // demo is left as is.
            if (CurrentInfo.IsDemo.GetValueOrDefault(false)) return;
            if (CurrentInfo is ContractInfo)
            {
                var bill = CurrentInfo as ContractInfo;
                if (bill.SupplierInfo != null && bill.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    CurrentInfo.IsDemo = true;
                }
                else if (bill.UIProdInfos != null)
                {

                    // Any returns false for an empty list, so a contract with no line items is
                    // marked only through its supplier.
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is PurchaseRequisitionBillInfo)
            {
                var bill = CurrentInfo as PurchaseRequisitionBillInfo;
                if (bill.UIProdInfos != null)
                {
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is InquireBillInfo)
            {
                var bill = CurrentInfo as InquireBillInfo;
                if (bill.UIProdInfos != null)
                {
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is QuoteBillInfo)
            {
                var bill = CurrentInfo as QuoteBillInfo;
                // Quote bills check only the supplier, not their line items.
                if (bill.SupplierInfo != null && bill.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    CurrentInfo.IsDemo = true;
                }
            }
            else if (CurrentInfo is PurchaseOrderBillInfo)
            {
                var bill = CurrentInfo as PurchaseOrderBillInfo;
                if (bill.SupplierInfo != null && bill.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    CurrentInfo.IsDemo = true;
                }
                else if (bill.UIProdInfos != null)
                {
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is ReceiverBillInfo)
            {
                var bill = CurrentInfo as ReceiverBillInfo;
                if (bill.SupplierInfo != null && bill.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    CurrentInfo.IsDemo = true;
                }
                else if (bill.UIProdInfos != null)
                {
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is ReturnedBillInfo)
            {
                var bill = CurrentInfo as ReturnedBillInfo;
                if (bill.SupplierInfo != null && bill.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    CurrentInfo.IsDemo = true;
                }
                else if (bill.UIProdInfos != null)
                {
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is EnterWarehouseBillInfo)
            {
                var bill = CurrentInfo as EnterWarehouseBillInfo;
                if (bill.SupplierInfo != null && bill.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    CurrentInfo.IsDemo = true;
                }
                else if (bill.UIProdInfos != null)
                {
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is OutWarehouseBillInfo)
            {
                // Outgoing warehouse bills have no supplier check, so only a demo line item marks
                // them.
                var bill = CurrentInfo as OutWarehouseBillInfo;
                if (bill.UIProdInfos != null)
                {
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is PaymentrecordInfo)
            {
                var bill = CurrentInfo as PaymentrecordInfo;
                if (bill.SupplierInfo != null && bill.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    CurrentInfo.IsDemo = true;
                }
                else if (bill.Records != null)
                {
                    // Payment records look at their Records list instead of product lines.
                    if (bill.Records.Any(record => record.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is InvoiceBillInfo)
            {
                var bill = CurrentInfo as InvoiceBillInfo;
                if (bill.SupplierInfo != null && bill.SupplierInfo.IsDemo.GetValueOrDefault(false))
                {
                    CurrentInfo.IsDemo = true;
                }
                else if (bill.BillInfoOfInvoices != null)
                {
                    // Invoice bills look at the bills attached to the invoice.
                    if (bill.BillInfoOfInvoices.Any(invoice => invoice.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
            else if (CurrentInfo is CheckWarehouseBillInfo)
            {
                var bill = CurrentInfo as CheckWarehouseBillInfo;
                if (bill.UIProdInfos != null)
                {
                    if (bill.UIProdInfos.Any(prodInfo => prodInfo.IsDemo.GetValueOrDefault(false)))
                    {
                        CurrentInfo.IsDemo = true;
                    }
                }
            }
        }

        /// <summary>
        /// 发送打印Log
        /// </summary>
        protected void SendCustomOutPutLog(string premark, int moduleType)
        {
            // Appends a suffix naming the print or export action for codes 0 to 4. For example,
            // premark "Order" with code 4 is logged with the Excel-export suffix.
            switch (moduleType)
            {
                case 0:
                    premark += "-自定义打印";
                    break;
                case 1:
                    premark += "-模板达到上限";
                    break;
                case 2:
                    premark += "-打印/预览";
                    break;
                case 3:
                    premark += "-新增模板";
                    break;
                case 4:
                    premark += "-导出Excel";
                    break;
                // Any other code returns before BehaviorLogAttribute.Write, so nothing is logged.
                default:
                    return;
            }
            BehaviorLogAttribute.Write(premark);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public override void Save()
        {
            #region 避型
            // A copied bill clears the view cache container before saving.
            if (CurrentInfo.IsCopy)
            {
                ViewManager.ClearCacheContainer();
            }
            #endregion

            #region 演示用
            // A bill that is not yet demo inherits the flag from _anotherInfo when that related
            // object is a demo BillInfo. CheckDemoData then adds the checks on supplier and line
            // items.
            if (CurrentInfo.IsDemo.GetValueOrDefault(false) == false)
            {
                if (_anotherInfo != null && _anotherInfo is BillInfo)
                {
                    var billInfo = _anotherInfo as BillInfo;
                    if (billInfo.IsDemo.GetValueOrDefault(false))
                    {
                        _currentInfo.IsDemo = true;
                    }
                }
            }
            CheckDemoData();
            #endregion

            #region 修整邮箱
            //去掉用户输入时所带后部空格
            if (_currentInfo.Email != null)
                _currentInfo.Email = _currentInfo.Email.Trim();
            // Leading and trailing spaces are removed, so stored addresses compare equal to what
            // the user meant to type.
            if (_currentInfo.SupplierEmail != null)
                _currentInfo.SupplierEmail = _currentInfo.SupplierEmail.Trim();
            if (_currentInfo.OurEmail != null)
                _currentInfo.OurEmail = _currentInfo.OurEmail.Trim(); 
            #endregion

            // A supplier name typed without picking from the list, which leaves no supplier
            // number, is resolved by exact name match against the loaded supplier list.
            if (_currentInfo.SupplierName.IsNotNullOrEmpty() && (_currentInfo.SupplierInfo == null || _currentInfo.SupplierInfo.SupplierNo.IsNullOrEmpty()))
            {
                var sups = ListDataFactory.GetInstance().UILoadSupplierInfos();
                var sup = sups.FirstOrDefault(x => x.SupplierName == _currentInfo.SupplierName);
                if (sup == null)
                {
                    // An unknown name stops the whole save with a warning; base.Save is not
                    // reached.
                    MessageDialogView.ShowWarning(SelfView, "供应商不存在，请先新增供应商！", MessageDialogButton.OK);
                    return;
                }
                _currentInfo.SupplierInfo = sup;
                var supplierInfoService = ClassFactory.GetInstance<ISupplierInfoService>();

                // The same five supplier fields are copied as in the picker callback of
                // InitSupplierChildView, so a typed name and a picked supplier leave the bill in
                // the same state.
                _currentInfo.SupplierName = sup.SupplierName;
                _currentInfo.BankAccount = sup.BankAccount;
                _currentInfo.OpeningBank = sup.OpeningBank;
                _currentInfo.FK_SUPPLIER_NO = sup.SupplierNo;
                _currentInfo.SupplierCustomNo = sup.SupplierCustomNo;
            }

            // Runs after the supplier is resolved and before base.Save, so the company record is
            // stored even if the base save fails afterwards.
            SaveOurInfo();

            if (_currentInfo.SupplierInfo != null&& _currentInfo.SupplierInfo.SupplierNo.IsNotNullOrEmpty() )
            {
                // For these bill types the cached supplier's LastBillTime is set to now.
                // InitAutoCompleteSupList sorts by that time, so this supplier moves to the top of
                // later suggestions.
                if (_currentInfo is EnterWarehouseBillInfo || _currentInfo is OutWarehouseBillInfo || _currentInfo is PurchaseOrderBillInfo|| _currentInfo is ContractInfo|| _currentInfo is QuoteBillInfo)
                {
                    var lastAllSupInfo = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos();
                    var lastSupInfo = lastAllSupInfo.FirstOrDefault(x=>x.SupplierNo== _currentInfo.SupplierInfo.SupplierNo);
                    if (lastSupInfo != null)
                        lastSupInfo.LastBillTime = DateTime.Now;
                }
            }
            if (_currentInfo is EnterWarehouseBillInfo || _currentInfo is OutWarehouseBillInfo || _currentInfo is PurchaseOrderBillInfo)
            {
                // Copies the selected contacter into the bill's supplier contact fields. When
                // nothing is selected, LoadContacterProperties clears those fields to empty
                // strings.
                LoadContacterProperties(ContactersSelected);
            }
            // The base save runs last, after every change above has been applied to _currentInfo.
            base.Save();
        }

        /// <summary>
        /// 保存公司信息
        /// </summary>
        private void SaveOurInfo()
        {
            var ourInfoService = ClassFactory.GetInstance<IOurInfoService>();
            var maxCount = ourInfoService.GetMaxCount();
            // Company data is taken from the bill only while the service reports no stored company
            // (count 0), the bill has a company name, and this is not a purchase requisition
            // editor.
            if (maxCount > 0 || _currentInfo.OurName == null || this is View.Interface.PurchaseRequisitionBill.IPurchaseRequisitionBillDetailViewModel)
            {
                return;
            }
            OurInfo ourInfo = OurInfo.New();
            // The hook runs before the fields below are assigned. Values it sets on these same
            // fields are therefore overwritten with the bill's values.
            SetOurInfoBeforeSave(ourInfo);
            ourInfo.OurName = _currentInfo.OurName;
            ourInfo.OurContacterName = _currentInfo.OurContacterName;
            ourInfo.OurIsMr = _currentInfo.OurIsMr;
            ourInfo.OurTelCountryNo = _currentInfo.OurTelCountryNo;
            ourInfo.OurTelNo = _currentInfo.OurTelNo;
            ourInfo.OurMobie = _currentInfo.OurMobie;
            ourInfo.OurFaxCountryNo = _currentInfo.OurFaxCountryNo;
            ourInfo.OurFaxNo = _currentInfo.OurFaxNo;
            ourInfo.OurEmail = _currentInfo.OurEmail;
            ourInfoService.InsertOurInfo(ourInfo);
        }

        /// <summary>
        /// 根据类型加载参数
        /// </summary>
        /// <param name="commonParamType"></param>
        public virtual void LoadCommonParamList(string commonParamType)
        {
            LoadCommonParamList(commonParamType, null);
        }

                /// <summary>
        /// 根据类型加载参数
        /// </summary>
        /// <param name="commonParamType"></param>
        /// <param name="text"></param>
        public virtual void LoadCommonParamList(string commonParamType, string text)
        {
            // Reloads one parameter list by its type name and replaces the bound property. Unknown
            // names leave every list unchanged.
            switch (commonParamType)
            {
                case "DeliveryModeParam":
                    // The contract editor asks the service with a second argument of false, while
                    // other editors use the one-argument overload.
                    var deliveryModeParams = this is View.Interface.Contract.IContractDetailViewModel ? CommonParamService.GetParams(commonParamType, false).ToList() : CommonParamService.GetParams(commonParamType).ToList();
                    // When the bill holds a value that is not among the stored parameters, an
                    // unsaved entry with that name is appended. The current value then still shows
                    // in the dropdown; for example, text "Courier" missing from the list adds one
                    // entry named "Courier".
                    if (!string.IsNullOrEmpty(text) && deliveryModeParams.All(x => x.ParamName != text))
                    {
                        deliveryModeParams.Add(new CommonParam() { ParamName = text });
                    }
                    DeliveryModeParams = deliveryModeParams;
                    break;
                case "InvoiceTypeParam":
                    var invoiceTypeParams = this is View.Interface.InquireBill.IInquireBillDetailViewModel ? CommonParamService.GetParams(commonParamType, false).ToList() : CommonParamService.GetParams(commonParamType).ToList();
                    if (!string.IsNullOrEmpty(text) && invoiceTypeParams.All(x => x.ParamName != text))
                    {
                        invoiceTypeParams.Add(new CommonParam() { ParamName = text });
                    }
                    InvoiceTypeParams = invoiceTypeParams;
                    break;
                case "PaymentModeParam":
                    var paymentModeParams = this is View.Interface.Contract.IContractDetailViewModel ? CommonParamService.GetParams(commonParamType, false).ToList() : CommonParamService.GetParams(commonParamType).ToList();
                    if (!string.IsNullOrEmpty(text) && paymentModeParams.All(x => x.ParamName != text))
                    {
                        paymentModeParams.Add(new CommonParam() { ParamName = text });
                    }
                    PaymentModeParams = paymentModeParams;
                    break;
                case "PaymentConventionParam":
                    var paymentConventionParams = this is View.Interface.Contract.IContractDetailViewModel ? CommonParamService.GetParams(commonParamType, false).ToList() : CommonParamService.GetParams(commonParamType).ToList();
                    if (!string.IsNullOrEmpty(text) && paymentConventionParams.All(x => x.ParamName != text))
                    {
                        paymentConventionParams.Add(new CommonParam() { ParamName = text });
                    }
                    PaymentConventionParams = paymentConventionParams;
                    break;
                case "DempartmentParam":
                    // Here the one-argument call is used only by the outgoing warehouse editor,
                    // and every other editor passes false.
                    DempartmentParams = this is View.Interface.WarehouseBill.IOutWarehouseBillDetailViewModel ? CommonParamService.GetParams(commonParamType).ToList() : CommonParamService.GetParams(commonParamType, false).ToList();
                    break;
                case "ReturnedModeParam":
                    // Returned mode, returned reason and unit lists never append the bill's text,
                    // so a value missing from the stored list has no entry.
                    ReturnedModeParams = CommonParamService.GetParams(commonParamType).ToList();
                    break;
                case "ReturnedReasonParam":
                    ReturnedReasonParams = CommonParamService.GetParams(commonParamType).ToList();
                    break;
                case "OutReasonParam":
                    var outReasonParams = CommonParamService.GetParams(commonParamType).ToList();
                    if (!string.IsNullOrEmpty(text) && outReasonParams.All(x => x.ParamName != text))
                    {
                        outReasonParams.Add(new CommonParam() { ParamName = text });
                    }
                    OutReasonParams = outReasonParams;
                    break;
                case "PaymentTypeParam":
                    var paymentTypeParams = CommonParamService.GetParams(commonParamType, false).ToList();
                    if (!string.IsNullOrEmpty(text) && paymentTypeParams.All(x => x.ParamName != text))
                    {
                        paymentTypeParams.Add(new CommonParam() { ParamName = text });
                    }
                    PaymentTypeParams = paymentTypeParams;
                    break;
                case "UnitParam":
                    UnitParams = CommonParamService.GetParams(commonParamType).ToList();
                    break;
                // Names not listed above are ignored.
                default:
                    break;
            }
        }

        /// <summary>
        /// 供应商查询条件扩展
        /// </summary>
        /// <returns></returns>
        public virtual Func<object, bool> FuncSupFilter()
        {
            // Returning null passes no extra filter to the supplier selection list built in
            // InitSupplierChildView.
            return null;
        }

        /// <summary>
        /// 新建保存加载后选中列表的前值
        /// </summary>
        protected virtual void SelectedManagerWhenNewSaved()
        {
            // The cache is not cleared while the list manager is refreshed and the saved bill is
            // selected in it.
            ViewManager.IsClearCache = false;
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                var args = new RoutedPropertyChangedEventArgs<object>(null, "AllManager");
                // The list manager is called through reflection by method name. If it has no
                // FilterSelectedItemChanged method, nothing is refreshed or selected.
                var methodInfo = ContainerViewModel.ListManagerViewModel.GetType().GetMethod("FilterSelectedItemChanged");
                if (methodInfo == null) return;
                // The event arguments carry "AllManager" as the new value, so the list is reset to
                // its all-items filter before the saved bill is looked up.
                methodInfo.Invoke(ContainerViewModel.ListManagerViewModel, new[] { args });
                if (ContainerViewModel.ListManagerViewModel.InfoCollectionView == null)
                {
                    return;
                }
                // Moves the list's current item to the bill just saved, so returning to the list
                // shows it selected.
                ContainerViewModel.ListManagerViewModel.InfoCollectionView.MoveCurrentTo(_currentInfo);
            }
            ViewManager.IsClearCache = true;
        }

        /// <summary>
        /// 保存成功跳转生成只读界面
        /// </summary>
        /// <typeparam name="TReadDetailViewModel"></typeparam>
        /// <param name="msg"></param>
        protected virtual void NavigateReadView<TReadDetailViewModel>(string msg) where TReadDetailViewModel : IReadDetailViewModel
        {
            // The list selection is updated while this editor is still open; then the editor
            // closes and the read-only view takes its place.
            SelectedManagerWhenNewSaved();
            TryClose();
            var readView = ClassFactory.GetInstance<TReadDetailViewModel>();
            readView.InitRead(_currentInfo);
            // Carries the no-return setting over, so going back from the read-only view behaves as
            // it would have from this editor.
            readView.IsNotBackPrev = this.IsNotBackPrev;
            ContainerViewModel.ShowScreenInMe(readView);
            readView.ShowSuccess(msg);
        }

        public int GenerateOrderNo(IList<CommonParam> queryAll)
        {
            // Returns 10 for an empty list or when every OrderNo is null (Max of nullable ints
            // skips nulls and yields null). Otherwise it returns the largest OrderNo, not an
            // increment of it; for example 10, 30, 20 gives 30.
            int orderNo = 10;
            if (queryAll.Any())
            {
                var maxOrderID = queryAll.Max(x => x.OrderNo);
                orderNo = maxOrderID ?? 10;
                // Values above 999 are capped to _nullOrderNo, which is 1000; for example a
                // maximum of 1200 returns 1000.
                if (orderNo > 999) orderNo = _nullOrderNo;
            }
            return orderNo;
        }

        /// <summary>
        /// 保存编码
        /// </summary>
        /// <param name="commonParamName"></param>
        /// <param name="commonParamType"></param>
        public virtual void SaveCommonParam(string commonParamName, CommonParamType commonParamType)
        {
            // Empty names are ignored, so nothing is stored.
            if (commonParamName.IsNullOrEmpty())
                return;
            // ParamOrder takes the enum's numeric value and ParamType its name.
            var commonParam = new CommonParam() { ParamName = commonParamName, ParamOrder = (int)commonParamType, ParamType = commonParamType.ToString() };
            // A name that already exists for this type is not saved again, so repeated calls with
            // the same name store one record.
            bool isExists = CommonParamService.CheckCommonParam(commonParam.ParamTypeEnum, commonParam.ParamName);
            if (isExists)
                return;
            // The new entry goes 10 after the current highest OrderNo. For example 10, 20, 30
            // gives 40; an empty list or all-null orders give 0 + 10 = 10.
            commonParam.OrderNo = (CommonParamService.GetParams(commonParamType, false).Max(x => x.OrderNo) ?? 0) + 10;
            CommonParamService.Save(commonParam);
        }

        /// <summary>
        /// 加载新增的常规参数
        /// </summary>
        /// <param name="paramType"></param>
        /// <param name="param"></param>
        protected abstract void LoadNewestCommonParam(CommonParamType paramType, CommonParam param);

        public virtual void LoadCommonParamView(CommonParamType commonParamType)
        {
            // Prepares a new-parameter editor of the matching parameter class. Its save callback
            // passes the new parameter to LoadNewestCommonParam and then closes the child view.
            var commonParamDetailViewModel = ClassFactory.GetInstance<ICommonParamDetailViewModel>();

            switch (commonParamType)
            {
                case CommonParamType.DeliveryMode:
                    commonParamDetailViewModel.LoadNew<DeliveryModeParam>(param =>
                    {
                        // The saved object is cast with as, so a result of another type reaches
                        // LoadNewestCommonParam as null.
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.Department:
                    commonParamDetailViewModel.LoadNew<DempartmentParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.InvoiceType:
                    commonParamDetailViewModel.LoadNew<InvoiceTypeParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.PaymentConvention:
                    commonParamDetailViewModel.LoadNew<PaymentConventionParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.PaymentMode:
                    commonParamDetailViewModel.LoadNew<PaymentModeParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.ReturnedMode:
                    commonParamDetailViewModel.LoadNew<ReturnedModeParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.ReturnedReason:
                    commonParamDetailViewModel.LoadNew<ReturnedReasonParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.UnitParam:
                    commonParamDetailViewModel.LoadNew<UnitParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.OutReason:
                    commonParamDetailViewModel.LoadNew<OutReasonParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
                case CommonParamType.PaymentType:
                    commonParamDetailViewModel.LoadNew<PaymentTypeParam>(param =>
                    {
                        LoadNewestCommonParam(commonParamType, param as CommonParam);
                        CloseChildView();
                    });
                    break;
            }


            // The editor is activated even for an enum value without a case, in which case LoadNew
            // was never called on it.
            ActivateItem(commonParamDetailViewModel);
        }

        public void OpenCommonParamChildView(CommonParamType commonParamType)
        {
            // LoadCommonParamView only activates the editor; setting the child window state is
            // what makes it visible.
            LoadCommonParamView(commonParamType);
            _childView.WindowState = ChildViewState.Showed;
        }

        /// <summary>
        /// 保存公司信息前的操作
        /// </summary>
        /// <param name="ourInfo"></param>
        public virtual void SetOurInfoBeforeSave(OurInfo ourInfo)
        {

        }
        #endregion

        #region 供应商子弹出窗口
        /// <summary>
        /// 初始化供应商弹出框
        /// </summary>
        /// <returns></returns>
        public virtual ISupplierInfoSelectionListManagerViewModel InitSupplierChildView()
        {
            // Builds a supplier picker. Its loader prepares grouping on each supplier, its filter
            // comes from FuncSupFilter, and suppliers are sorted by SupplierNo descending.
            ISupplierInfoSelectionListManagerViewModel supChildView = ClassFactory.GetInstance<ISupplierInfoSelectionListManagerViewModel>();
            supChildView.InitInfoCollectionView(() =>
            {
                var supInfo = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos();
                foreach (var sup in supInfo)
                {
                    sup.InitGroupInfo();
                }
                return supInfo;
            }, FuncSupFilter(), x =>
            {
                // Both the child window and the shell's selection area are closed first, so a
                // cancelled pick (null) still closes them.
                CloseChildView();
                ClassFactory.GetInstance<IShellViewModel>().CloseSelectionContentControl();
                if (x == null) return;
                SupplierInfo supInfo = (SupplierInfo)x;
                // Supplier defaults are loaded only for a new bill with no product chosen yet, so
                // they never overwrite an existing bill or data taken from a picked product.
                if (DetailViewModelMode == DetailViewModelMode.New && !ProductSelected)
                {
                    LoadSupplierDefault(supInfo);
                }
                // Copies the same supplier fields as Save does for a typed name, then lets a
                // subclass fill data from the last bill of this supplier.
                _currentInfo.SupplierInfo = supInfo;
                _currentInfo.SupplierName = supInfo.SupplierName;
                _currentInfo.BankAccount = supInfo.BankAccount;
                _currentInfo.OpeningBank = supInfo.OpeningBank;
                _currentInfo.FK_SUPPLIER_NO = supInfo.SupplierNo;
                _currentInfo.SupplierCustomNo = supInfo.SupplierCustomNo;
                LoadLastestInfo(supInfo.SupplierName);

                var supplierservice = ClassFactory.GetInstance<ISupplierInfoService>();
                // The contacter list is rebuilt from scratch for the new supplier, so contacters
                // of the previously picked supplier disappear.
                ContactersDataSource = new ObservableCollection<ContacterInfo>(supplierservice.getMainContacterInfos(_currentInfo.SupplierInfo.Id, true));
                // Prefers the main contacter, then the first one not named "无". If neither exists,
                // the selection becomes null and the next call clears the bill's contact fields.
                var contacterInfo = _contactersDataSource.FirstOrDefault(c => c.IsMain) ?? _contactersDataSource.FirstOrDefault(c => c.ContacterName != "无");
                ContactersSelected = contacterInfo;
                LoadContacterProperties(ContactersSelected);
            }, new[] { new Tuple<string, ListSortDirection>("SupplierNo", ListSortDirection.Descending) }
            );
            return supChildView;
        }

        /// <summary>
        ///  打开供应商窗口
        /// </summary>
        public virtual void OpenSupplierChildView()
        {
            // The picker is rebuilt on every open, so supplier data edited since the last open is
            // reloaded.
            ActivateItem(InitSupplierChildView());
            _childView.WindowState = ChildViewState.Showed;
        }

        /// <summary>
        /// 选择供应商后填充采购参考等信息
        /// </summary>
        /// <param name="supplierInfo"></param>
        protected virtual void LoadSupplierDefault(SupplierInfo supplierInfo)
        {

        }

        /// <summary>
        /// 收货地址加载
        /// </summary>
        /// <param name="selectedAddress"></param>
        protected virtual void LoadAddressInfo(DeliveryAddress selectedAddress)
        {

        }

        /// <summary>
        /// 加载上一次采购/销售 文件单时基本信息
        /// </summary>
        /// <param name="supplierName"></param>
        protected virtual void LoadLastestInfo(string supplierName)
        {

        }
        #endregion


        #region 联系人

        /// <summary>
        /// 否则新增地址窗口中显示联系方式
        /// </summary>
        private void SetContactInfo()
        {
            // Seeds a first delivery address from the stored company address, which the address
            // picker can then show. Nothing happens without company info or a province code.
            var ourInfoService = ClassFactory.GetInstance<IOurInfoService>();
            var ourInfo = ourInfoService.GetOurInfo();
            if (ourInfo == null || string.IsNullOrEmpty(ourInfo.OurProvinceCode))
                return;
            var deliveryAddressService = ClassFactory.GetInstance<IDeliveryAddressService>();
            var deliveryAddressInfos = deliveryAddressService.GetDeliveryAddresses().ToList();
            // Only runs when no address exists yet, so calling it on every picker open never adds
            // a second one.
            if (deliveryAddressInfos.Any())
                return;
            var deliveryAddress = DeliveryAddress.New();
            deliveryAddress.ReceiverProvinceCode = ourInfo.OurProvinceCode;
            deliveryAddress.ReceiverProvinceText = ourInfo.OurProvinceText;
            deliveryAddress.ReceiverCityCode = ourInfo.OurCityCode;
            deliveryAddress.ReceiverCityText = ourInfo.OurCityText;
            deliveryAddress.ReceiverAddress = ourInfo.OurAddress;
            deliveryAddress.IsMain = !deliveryAddressInfos.Any();
            deliveryAddressService.Save(deliveryAddress);
        }
        #endregion

        #region 项目对象拆分
        /// <summary>
        /// 打开项目弹出窗口
        /// </summary>
        public void OpenProject()
        {
            IProjectSelectionListManagerViewModel projectSelectionList = ClassFactory.GetInstance<IProjectSelectionListManagerViewModel>();
            // Projects are sorted by name; picking one writes only its name into the bill, and a
            // null pick leaves the name unchanged.
            projectSelectionList.InitInfoCollectionView(
                () => ClassFactory.GetInstance<IProjectService>().GetProjects(false).OrderBy(p => p.ProjectName).ToList(),
                null,
                x =>
                {
                    CloseChildView();
                    var projectselected = x as Project;
                    if (projectselected == null) return;
                    CurrentInfo.ProjectName = projectselected.ProjectName;
                });
            ActivateItem(projectSelectionList);
            _childView.WindowState = ChildViewState.Showed;
        }

        /// <summary>
        /// 删除项目
        /// </summary>
        public void DeleteProject()
        {
            // The bill keeps only the project name, so clearing the name is all it takes to drop
            // the project.
            CurrentInfo.ProjectName = null;
        }

        /// <summary>
        /// 项目加载
        /// </summary>
        public void InitProjectInfo()
        {

            // Refills the project list in place, keeping the collection instance the view is bound
            // to, then selects the project whose name matches the bill's.
            var projectInfos = ClassFactory.GetInstance<IProjectService>().GetProjects().ToList();
            if (_projectInfoDataSource == null) _projectInfoDataSource = new ObservableCollection<Project>();
            _projectInfoDataSource.Clear();
            foreach (Project info in projectInfos)
            {
                _projectInfoDataSource.Add(info);
            }
            NotifyOfPropertyChange(() => ProjectInfoDataSource);
            Project selectedProject = null;
            if (CurrentInfo != null)
                selectedProject = projectInfos.FirstOrDefault(x => x.ProjectName == CurrentInfo.ProjectName);
            ProjectInfosSelected = selectedProject;
            NotifyOfPropertyChange(() => ProjectInfosSelected);
        }

        /// <summary>
        /// 项目信息
        /// </summary>
        private IList<Project> _projectInfoDataSource;

        public IList<Project> ProjectInfoDataSource
        {
            get
            {
                return _projectInfoDataSource;
            }
            set
            {
                // This setter raises no notification; the Init methods notify themselves after
                // refilling the list.
                _projectInfoDataSource = value;
            }
        }

        /// <summary>
        /// 选中的项目信息
        /// </summary>
        private Project _projecInfosSelected;
        public Project ProjectInfosSelected
        {
            get
            {
                return _projecInfosSelected;
            }
            set
            {
                _projecInfosSelected = value;
                NotifyOfPropertyChange(() => ProjectInfosSelected);
                // Only a non-null selection writes back, so clearing the selection never erases
                // the bill's project name.
                if (value != null) CurrentInfo.ProjectName = value.ProjectName;
            }
        }
        #endregion

        #region 快速新增项目
        /// <summary>
        /// 快速新建项目
        /// </summary>
        public void NewProject()
        {
            IProjectDetailViewModel newProject = ClassFactory.GetInstance<IProjectDetailViewModel>();
            // The add callback uses _projectInfoDataSource, which InitProjectInfo creates, so that
            // has to run first.
            newProject.Init(null, x =>
            {
                CloseChildView();
                if (x == null) return;
                Project newlyAdd = x as Project;
                _projectInfoDataSource.Add(newlyAdd);
                // Selecting the new project through the property also writes its name into the
                // bill.
                ProjectInfosSelected = newlyAdd;
                MessagePopUpPanel.Show("已成功新增。");
            });
            ActivateItem(newProject);
            _childView.WindowState = ChildViewState.Showed;
        }

        /// <summary>
        /// 打开项目管理列表
        /// </summary>
        public void OpenProjectManageList()
        {
            ViewManager.ShowDialog<IProjectListManagerViewModel>();
        }
        #endregion

        #region 地址对象拆分
        public void InitAddressInfo()
        {
            // Addresses are ordered newest update first and loaded into the same collection
            // instance, as in InitProjectInfo.
            var addressInfos = ClassFactory.GetInstance<IDeliveryAddressService>().GetDeliveryAddresses().OrderByDescending(address => address.UpdatedTime).ToList();
            if (_addressInfoDataSource == null) _addressInfoDataSource = new ObservableCollection<DeliveryAddress>();
            _addressInfoDataSource.Clear();
            foreach (DeliveryAddress info in addressInfos)
            {
                _addressInfoDataSource.Add(info);
            }
            NotifyOfPropertyChange(() => AddressInfoDataSource);
            DeliveryAddress selectedAddress = null;
            if (CurrentInfo != null)
            {
                // FilerAddress decides which address the bill currently uses. The first address it
                // accepts becomes the selection.
                selectedAddress = addressInfos.FirstOrDefault(FilerAddress);
            }
            AddressInfosSelected = selectedAddress;
            NotifyOfPropertyChange(() => AddressInfosSelected);
        }

        public virtual bool FilerAddress(DeliveryAddress deliveryAddress)
        {
            // The default accepts none, so nothing is selected unless a subclass overrides it.
            return false;
        }

        /// <summary>
        /// 地址信息
        /// </summary>
        private IList<DeliveryAddress> _addressInfoDataSource;

        public IList<DeliveryAddress> AddressInfoDataSource
        {
            get
            {
                return _addressInfoDataSource;
            }
            set
            {
                _addressInfoDataSource = value;
            }
        }
        /// <summary>
        /// 地址信息
        /// </summary>
        private DeliveryAddress _addressInfosSelected;
        public DeliveryAddress AddressInfosSelected
        {
            get
            {
                return _addressInfosSelected;
            }
            set
            {
                _addressInfosSelected = value;
                NotifyOfPropertyChange(() => AddressInfosSelected);
                // Only a non-null selection calls LoadAddressInfo, so clearing the selection
                // leaves the bill's address fields as they are.
                if (value != null) LoadAddressInfo(value);
            }
        }

        private ObservableCollection<ContacterInfo> _contactersDataSource;
        public ObservableCollection<ContacterInfo> ContactersDataSource
        {
            get { return _contactersDataSource; }
            set
            {
                // Replacing the collection raises a notification; inserting into it elsewhere is
                // followed by an explicit notification.
                _contactersDataSource = value;
                NotifyOfPropertyChange(() => ContactersDataSource);
            }
        }
        /// <summary>
        /// 开票联系人
        /// </summary>
        private ContacterInfo _contactersSelected;
        public ContacterInfo ContactersSelected
        {
            get
            {
                return _contactersSelected;
            }
            set
            {
                _contactersSelected = value;
                NotifyOfPropertyChange(() => ContactersSelected);
            }
        }
        /// <summary>
        /// 快速新建地址对象
        /// </summary>
        public void NewAddress()
        {
            // The current address count is read up front both to cap new addresses and to decide
            // whether the new one is main.
            IDeliveryAddressDetailViewModel newAddress = ClassFactory.GetInstance<IDeliveryAddressDetailViewModel>();
            var deliveryAddressService = ClassFactory.GetInstance<IDeliveryAddressService>();
            var addressList = deliveryAddressService.GetDeliveryAddresses().OrderByDescending(address => address.UpdatedTime).ToList();
            var newInfo = DeliveryAddress.New();
            // The very first address becomes the main one.
            newInfo.IsMain = addressList == null || addressList.Count == 0;
            // With 20 or more stored addresses only a message is shown, and no editor opens.
            if (addressList != null && addressList.Count >= 20)
            {
                MessageDialogView.ShowDialog(SelfView, "地址上限为20条，可以删除无效地址释放空间。");
            }
            else
            {
                newAddress.Init(newInfo, x =>
                {
                    CloseChildView();
                    var newlyAdd = x as DeliveryAddress;
                    if (newlyAdd == null) return;
                    // The new address is saved, other listeners are told through the event
                    // aggregator, and it is appended and selected. Selecting it also calls
                    // LoadAddressInfo.
                    deliveryAddressService.Save(newlyAdd);
                    ClassFactory.GetInstance<IEventAggregator>().Publish(new DeliveryAddressChangedEventMessage());
                    AddressInfoDataSource.Add(newlyAdd);
                    AddressInfosSelected = newlyAdd;
                });
                ActivateItem(newAddress);
                _childView.WindowState = ChildViewState.Showed;
            }
        }
        /// <summary>
        /// 打开收货地址管理列表
        /// </summary>
        public void OpenAddressManageList()
        {
            ViewManager.ShowDialog<IDeliveryAddressListManagerViewModel>();
        }
        /// <summary>
        /// 打开收货地址弹出框
        /// </summary>
        public virtual void OpenDeliveryAddressChildView()
        {
            IDeliveryAddressSelectionListManagerViewModel addressSelectionList = ClassFactory.GetInstance<IDeliveryAddressSelectionListManagerViewModel>();
            // Runs before the picker loads, so an empty address table gets the company address
            // before the list is read.
            SetContactInfo();
            addressSelectionList.InitInfoCollectionView(
                 () => ClassFactory.GetInstance<IDeliveryAddressService>().GetDeliveryAddresses().OrderByDescending(address => address.UpdatedTime).ToList(),
                 x =>
                 {
                     CloseChildView();
                     if (x == null) return;
                     DeliveryAddress selectedAddress = (DeliveryAddress)x;
                     LoadAddressInfo(selectedAddress);
                 }, new[] { new Tuple<string, ListSortDirection>("UpdatedTime", ListSortDirection.Descending) }
             );
            ActivateItem(addressSelectionList);
            _childView.WindowState = ChildViewState.Showed;
        }
        #endregion

        #region 联系人

        /// <summary>
        /// 打开联系人窗口
        /// </summary>
        public virtual void OpenContactChildView()
        {
            // Contacters belong to a supplier, so without a supplier number the picker does not
            // open.
            if (_currentInfo.FK_SUPPLIER_NO.IsNullOrEmpty())
            {
                MessageDialogView.ShowWarning(SelfView, "请先选择供应商！", MessageDialogButton.OK);
                return;
            }
            IContacterSelectionListManagerViewModel contactsSelection = ClassFactory.GetInstance<IContacterSelectionListManagerViewModel>();
            contactsSelection.InitInfoCollectionView(
                () =>
                {
                    var supplierSerivce = ClassFactory.GetInstance<ISupplierInfoService>();
                    // The supplier is looked up again by number; an unknown number makes the
                    // loader return null instead of a list.
                    var supplier = supplierSerivce.GetSupplierBySupplierNo(_currentInfo.FK_SUPPLIER_NO);
                    if (supplier != null)
                    {
                        var contacterInfos =
                        supplierSerivce.getMainContacterInfos(supplier.Id, false).OrderBy(x => x.ContacterName).ToList();
                        return contacterInfos;
                    }
                    else
                        return null;
                }, null, ListSortDirection.Descending,
                x =>
                {
                    CloseChildView();
                    if (x == null) return;
                    var selected = (ContacterInfo)x;
                    // A pick only fills the bill's contact fields; ContactersSelected and
                    // ContactersDataSource are not changed here.
                    LoadContacterProperties(selected);
                }
            );
            ActivateItem(contactsSelection);
            _childView.WindowState = ChildViewState.Showed;
        }

        /// <summary>
        /// 快速新增联系人窗口
        /// </summary>
        public void OpenAddContactChildView()
        {
            // Same supplier requirement as OpenContactChildView.
            if (_currentInfo.FK_SUPPLIER_NO.IsNullOrEmpty())
            {
                MessageDialogView.ShowWarning(SelfView, "请先选择供应商！", MessageDialogButton.OK);
                return;
            }
            IContacterDetaiWinlViewModel newContacter = ClassFactory.GetInstance<IContacterDetaiWinlViewModel>();
            newContacter.Init(CurrentInfo.SupplierInfo, (info =>
            {
                if (null != info)
                {
                    ContacterInfo supplierinfo = info as ContacterInfo;
                    if (supplierinfo != null)
                    {
                        // The new contacter goes to the top of the list, becomes the selection and
                        // is copied into the bill.
                        ContactersDataSource.Insert(0, supplierinfo);
                        NotifyOfPropertyChange(() => ContactersDataSource);
                        ContactersSelected = supplierinfo;
                        LoadContacterProperties(supplierinfo);
                    }
                }
                // The child view is closed whatever the dialog returned, including null or a
                // non-contacter result.
                CloseChildView();
            }));
            ViewManager.ShowDialog(newContacter);
        }

        /// <summary>
        /// 根据选择的联系人信息填充相关联系方式
        /// </summary>
        /// <param name="contacterInfo"></param>
        protected virtual void LoadContacterProperties(ContacterInfo contacterInfo)
        {
            // A null contacter clears all seven supplier contact fields to empty strings rather
            // than null.
            if (contacterInfo == null)
            {
                _currentInfo.SupplierContacterName = string.Empty;
                _currentInfo.SupplierTelCountryNo = string.Empty;
                _currentInfo.SupplierTelNo = string.Empty;
                _currentInfo.SupplierMobie = string.Empty;
                _currentInfo.SupplierFaxCountryNo = string.Empty;
                _currentInfo.SupplierFaxNo = string.Empty;
                _currentInfo.SupplierEmail = string.Empty;
            }
            else
            {
                _currentInfo.SupplierContacterName = contacterInfo.ContacterName;
                _currentInfo.SupplierTelCountryNo = contacterInfo.TelCountryNo;
                _currentInfo.SupplierTelNo = contacterInfo.TelNo;
                _currentInfo.SupplierMobie = contacterInfo.Mobie;
                _currentInfo.SupplierFaxCountryNo = contacterInfo.FaxCountryNo;
                _currentInfo.SupplierFaxNo = contacterInfo.FaxNo;
                _currentInfo.SupplierEmail = contacterInfo.Email;
            }
        }

        /// <summary>
        /// 初始化联系人信息
        /// </summary>
        public virtual void InitContactInfos()
        {
            // Builds a contacter from the bill's own contact fields, so it can be matched against
            // the supplier's stored contacters.
            var billContactInfo = GetBillContactInfo();
            if (SupplierInfoService == null)
            {
                SupplierInfoService = ClassFactory.GetInstance<ISupplierInfoService>();
            }
            // 不能使用懒加载，页面多次获取联系人会导致已经添加的数据重复
            _contactersDataSource = new ObservableCollection<ContacterInfo>(SupplierInfoService.GetContacterInfos(_currentInfo.FK_SUPPLIER_NO, true));
            // A stored contacter counts as the bill's contacter only when both name and mobile
            // match exactly.
            var billContacter = _contactersDataSource.FirstOrDefault(x => x.ContacterName == billContactInfo.ContacterName && x.Mobie == billContactInfo.Mobie);
            // A contact typed on the bill but never stored is inserted at the top and selected, so
            // it is not lost from the dropdown. With no match and no name, the selection is null.
            if (billContacter == null && !string.IsNullOrEmpty(billContactInfo.ContacterName))
            {
                _contactersDataSource.Insert(0, billContactInfo);
                ContactersSelected = billContactInfo;
            }
            else
            {
                ContactersSelected = billContacter;
            }
            NotifyOfPropertyChange(() => ContactersDataSource);
        }

        protected BillDetailViewModel()
        {

        }

        protected ContacterInfo GetBillContactInfo()
        {
            // Copies only the seven supplier contact fields; IsMain and the supplier key are left
            // at their defaults.
            return new ContacterInfo()
                    {
                        ContacterName = _currentInfo.SupplierContacterName,
                        TelCountryNo = _currentInfo.SupplierTelCountryNo,
                        TelNo = _currentInfo.SupplierTelNo,
                        Mobie = _currentInfo.SupplierMobie,
                        FaxCountryNo = _currentInfo.SupplierFaxCountryNo,
                        FaxNo = _currentInfo.SupplierFaxNo,
                        Email = _currentInfo.SupplierEmail

                    };
        }
        #endregion



        public override void LoadNewInfo()
        {
            // The base load creates the bill first. The lists below then read from it; addresses
            // and contacters depend on its supplier and address fields.
            base.LoadNewInfo();
            InitDropdownListData();
            InitAddressInfo();
            InitContactInfos();
            InitProjectInfo();
            InitOurInfo();
        }

        public override void LoadModifyInfo()
        {
            // Editing an existing bill turns off returning to the previous screen on Cancel.
            ContainerViewModel.isNeededReturn = false;
            base.LoadModifyInfo();
            InitAddressInfo();
            InitProjectInfo();
            InitContactInfos();
            //无公司信息则可编辑
            IsOurNameEdit = string.IsNullOrEmpty(CurrentInfo.OurName);
        }

        /// <summary>
        /// 从上游单据复制
        /// </summary>
        public virtual void CopyFromSuperiorBill()
        {

        }

        /// <summary>
        /// 计算金额
        /// </summary>
        /// <param name="prodInfo"></param>
        public virtual void SumAmount(ProdInfoOfBill prodInfo)
        {
            // Skips recomputing when nothing has changed. The overload with isManual always
            // recomputes.
            if (!HasChanged) return;
            // Amount = quantity × unit price − deduction, with missing values as 0. For example 3
            // × 2.5 − 1 = 6.5, and a missing price gives 0 − deduction.
            prodInfo.Amount = ((prodInfo.Quantity ?? 0) * (prodInfo.UnitPrice ?? 0))
                                        - (prodInfo.DeductAmount ?? 0);
            SumAggregateAmount();
        }

        /// <summary>
        /// 计算金额(手动算)
        /// </summary>
        /// <param name="prodInfo"></param>
        /// <param name="isManual"></param>
        public virtual void SumAmount(ProdInfoOfBill prodInfo, bool isManual)
        {
            // Same formula as the other overload but without the HasChanged check; the isManual
            // value itself is not read.
            prodInfo.Amount = ((prodInfo.Quantity ?? 0) * (prodInfo.UnitPrice ?? 0))
                                        - (prodInfo.DeductAmount ?? 0);
            SumAggregateAmount();
        }

        /// <summary>
        /// 求合计
        /// </summary>
        protected abstract void SumAggregateAmount();

        /// <summary>
        /// 产品列表数据
        /// </summary>
        protected abstract ProdInfoOfBill NewProdInfo { get; }

        public ObservableCollection<AttachmentInfoOfBill> AttachmentInfos { get; set; }

        /// <summary>
        /// 保存附件关联关系
        /// </summary>
        /// <param name="path"></param>
        public bool SaveAttachment(string path)
        {
            // The folder is synchronised only when attachments exist. With none, the folder is
            // left alone and the bill's attachment list is just emptied below.
            if (AttachmentInfos.Count > 0)
            {
                var savePath = UrlHelper.GetAttachmentPath();
                // Each bill has its own folder named by bill number under the attachment root, for
                // example root\B001.
                savePath = string.Format("{0}\\{1}", savePath, CurrentInfo.BillNo);
                DirectoryInfo di = new DirectoryInfo(savePath);
                if (!di.Exists)
                {
                    Directory.CreateDirectory(savePath);
                }
                var fileInfos = di.GetFiles();
                AttachmentInfoOfBill attachment;
                // Files in the folder that no longer match any attachment path are deleted. Files
                // from an earlier save match because their InfoPath already points into this
                // folder.
                foreach (var t in fileInfos)
                {
                    var fileInfo = t;
                    attachment = AttachmentInfos.FirstOrDefault(x => x.InfoPath == fileInfo.FullName);
                    if (attachment == null)
                    {
                        File.Delete(fileInfo.FullName);
                    }
                }
                //遍历AttachmentInfos，复制到附件目录
                foreach (var t in AttachmentInfos)
                {
                    var info = t;

                    #region  文件复制
                    var s = info.InfoPath;
                    // Keeps only the file name after the last backslash and rebuilds the path in
                    // the bill's folder. For example temp\g1\B001\g2.pdf becomes root\B001\g2.pdf.
                    info.InfoPath = string.Format("{0}\\{1}", savePath, s.Remove(0, s.LastIndexOf("\\", StringComparison.Ordinal) + 1));
                    try
                    {

                        // Attachments already in the folder have an unchanged path and are not
                        // copied onto themselves.
                        if (s != info.InfoPath)
                        {
                            File.Copy(s, info.InfoPath, true);
                        }
                    }
                    catch (IOException)
                    {
                        // A copy failure stops with false before the bill's attachment list is
                        // replaced, although InfoPath of the current and earlier items has already
                        // been rewritten.
                        MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!", MessageDialogButton.OK);
                        return false;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        MessageDialogView.ShowWarning(SelfView, "目标文件进行的操作未授权！", MessageDialogButton.OK);
                        return false;
                    }
                    #endregion
                }
            }
            // The bill's list is replaced with the view's collection only after all copies
            // succeeded.
            _currentInfo.AttachmentInfos.Clear();
            foreach (var info in AttachmentInfos)
            {
                _currentInfo.AttachmentInfos.Add(info);
            }
            return true;
        }

        /// <summary>
        /// 下载附件
        /// </summary>
        /// <param name="attachment"></param>
        public virtual void DownloadAttachment(AttachmentInfo attachment)
        {
            // The attachment's display name is offered as the default file name.
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog() { FileName = attachment.InfoName };
            if (!saveFileDialog.ShowDialog().Value)
                return;
            foreach (var t in saveFileDialog.FileNames)
            {
                var s = t;
                try
                {
                    // A missing source file shows a warning and ends the download.
                    if (!File.Exists(attachment.InfoPath))
                    {
                        MessageDialogView.ShowWarning(SelfView, "正在保存的附件源文件不存在，请检查后重试！", MessageDialogButton.OK);
                        return;
                    }
                    var fileInfo = new FileInfo(attachment.InfoPath);
                    // Choosing the source file itself as the target skips the copy.
                    if (s != attachment.InfoPath)
                        fileInfo.CopyTo(s, true);
                }
                catch
                {
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!", MessageDialogButton.OK);
                    break;
                }
            }
        }

        /// <summary>
        /// 添加附件
        /// </summary>
        ///
        public virtual void AddAttachment()
        {
            // Only one file can be chosen, so the loop below runs at most once.
            Microsoft.Win32.OpenFileDialog diag = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = false,
                Filter =
                    "Support Files|*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.doc;*.docx;*.xls;*.xlsx;*.txt;*.zip;*.rar;*.pdf|" +
                    "Image Files(*.gif;*.jpg;*.jpeg;*.png;*.bmp)|*.gif;*.jpg;*.jpeg;*.png;*.bmp|" +
                    "Office Files(*.doc;*.docx;*.xls;*.xlsx)|*.doc;*.docx;*.xls;*.xlsx|" +
                    "Txt Files(*.txt)|*.txt|" +
                    "Zip Files(*.zip;*.rar)|*.zip;*.rar|" +
                    "Pdf Files(*.pdf)|*.pdf"
            };//文件选择控件 
            if (!diag.ShowDialog().Value)
                return;
            foreach (var t in diag.FileNames)
            {

                var s = t;
                var fileInfo = new FileInfo(s);
                // 10485760 bytes is 10 × 1024 × 1024, so files larger than 10 MiB are refused.
                if (fileInfo.Length > 10485760)
                {
                    MessageDialogView.ShowWarning(SelfView, "单个附件的大小≤10M。", MessageDialogButton.OK);
                    return;
                }
                // The extension, for example ".PDF", is searched in the filter text, ignoring
                // case.
                if (diag.Filter.IndexOf(fileInfo.Extension, 0, diag.Filter.Length, StringComparison.OrdinalIgnoreCase) <= -1)
                {
                    MessageDialogView.ShowWarning(SelfView, "无法支持此种文件格式！", MessageDialogButton.OK);
                    return;
                }
                if (!fileInfo.Exists)
                {
                    MessageDialogView.ShowWarning(SelfView, "文件不存在！", MessageDialogButton.OK);
                    return;
                }
                #region 插入新附件
                AttachmentInfoOfBill info = new AttachmentInfoOfBill
                {
                    AddedTime = DateTime.Now,
                    InfoName = fileInfo.Name,
                    InfoPath = fileInfo.FullName,
                    InfoType = fileInfo.Extension
                };
                //将附件移动到临时路径
                try
                {
                    // The file is copied to the temp folder first and added only if that copy
                    // succeeded; on an IOException the attachment list is not changed.
                    SaveFileToTemp(info, UrlHelper.TempDocumentPath);
                    AttachmentInfos.Add(info);
                }
                catch (IOException)
                {
                    MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!", MessageDialogButton.OK);
                }
                #endregion

            }
        }

        public virtual void DoubleClickAttachment(MouseButtonEventArgs e, AttachmentInfo attachment)
        {
            // Opens on every call, unlike OpenAttachment, which waits for a double click.
            ShowAttachment(attachment);
            e.Handled = true;
        }

        /// <summary>
        /// 单击附件事件(打开附件)
        /// </summary>
        /// <param name="attachment"></param>
        private void ShowAttachment(AttachmentInfo attachment)
        {
            // Ticks and the file name are appended to TempDocumentPath with no separator. The
            // ticks make each opened copy a new file, so a second open does not try to write over
            // the read-only copy left by the first.
            string pathAndName = UrlHelper.TempDocumentPath + DateTime.Now.Ticks + attachment.InfoName;
            try
            {
                using (FileStream fs = new FileStream(attachment.InfoPath, FileMode.Open, FileAccess.Read))
                {
                    byte[] bWe = new byte[fs.Length];
                    fs.Read(bWe, 0, (int)fs.Length);
                    using (FileStream fsW = new FileStream(pathAndName, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        fsW.Write(bWe, 0, bWe.Length);
                    }
                }
                // The temp copy is made read-only before it is opened, so edits in the opening
                // program cannot be saved over it.
                File.SetAttributes(pathAndName, FileAttributes.ReadOnly);
                Process.Start(pathAndName);
            }
            catch (Exception)
            {
                // Any failure in copying or starting the file ends in one message, and nothing is
                // rethrown.
                MessageDialogView.ShowDialog(SelfView, "抱歉，打开文件时出现异常，建议重试或右键另存至本地查看。");
            }
        }

        /// <summary>
        /// 双击附件(打开附件)
        /// </summary>
        /// <param name="e"></param>
        /// <param name="attachment"></param>
        public virtual void OpenAttachment(MouseButtonEventArgs e, AttachmentInfo attachment)
        {
            // Only a double click opens the file and marks the event handled; single clicks pass
            // through.
            if (e.ClickCount == 2)
            {
                ShowAttachment(attachment);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 临时添加的附件保存到临时目录
        /// </summary>
        /// <param name="info"></param>
        /// <param name="tempDocumentPath"></param>
        protected void SaveFileToTemp(AttachmentInfoOfBill info, string tempDocumentPath)
        {
            // Each added file gets its own GUID folder with a bill-number subfolder, and a GUID
            // file name with the original extension, for example temp + g1\B001\g2.pdf. The
            // original name survives only in InfoName.
            string path = string.Format("{0}{1}\\{2}", tempDocumentPath, UrlHelper.GetGuid(), CurrentInfo.BillNo);

            string sourcePath = info.InfoPath;
            string filePath = string.Format("{0}\\{1}{2}", path, UrlHelper.GetGuid(), info.InfoType);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            FileHelper.CopyFile(sourcePath, filePath, true);

            // InfoPath now points to the temp copy, which SaveAttachment later moves into the
            // bill's folder.
            info.InfoPath = filePath; //添加文件的绝对路径
        }


        /// <summary>
        /// 删除临时附件
        /// </summary>
        /// <param name="attachment"></param>
        public virtual void RemoveAttachment(AttachmentInfoOfBill attachment)
        {
            // Only the view's collection changes. SaveAttachment later deletes the file from the
            // bill folder and drops it from the bill.
            AttachmentInfos.Remove(attachment);
        }

        /// <summary>
        /// 判断供应商是否有历史单据
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckRelation(SupplierInfo info)
        {
            // ProdSupplierNos must be assigned before this is called.
            return ProdSupplierNos.Contains(info.SupplierNo);
        }

        protected IList<string> ProdSupplierNos;

        /// <summary>
        /// 关闭子窗口
        /// </summary>
        public virtual void CloseChildView()
        {
            // Every child picker in this class opens by setting this same window's state to
            // Showed, so only one child view is shown at a time.
            _childView.WindowState = ChildViewState.None;
        }

        /// <summary>
        /// 计算金额
        /// </summary>
        /// <param name="columnPath"></param>
        public virtual void AggregateSum(string columnPath)
        {
            SumPath = columnPath;
            SumPath = "Amount";
        }
        public virtual bool IsDisplayOpenRelevantBill => true;

        #region 单据关联
        public void LevelBillChildViewLoaded(ChildWindow childWindow)
        {
            // The relevant-bill window is capped at 700 by 360 and kept for OpenRelevantBill.
            childWindow.MaxWidth = 700;
            childWindow.MaxHeight = 360;
            _levelBillChildWindow = childWindow;
        }
        public void OpenRelevantBill()
        {
            // Only changes the state of the window captured in LevelBillChildViewLoaded.
            _levelBillChildWindow.WindowState = ChildViewState.Showed;
        }
        #endregion
        protected override void OnActivate()
        {
            base.OnActivate();
            //当第一次加载界面调用这里，打开关联单据后会进入此处，此时这个页面没有"转入单据"按钮所以要先判断为空
            if (_levelBillChildWindow != null) _levelBillChildWindow.InvalidateVisual();
        }
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // The shell re-reads whether a child view model is selected once this editor is no
            // longer active.
            ClassFactory.GetInstance<IShellViewModel>().NotifyOfPropertyChange("IsSelectChildViewModelVisible");
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The supplier suggestions are built only when the view loads, so suppliers added
            // later appear after the next load.
            InitAutoCompleteSupList();
            // The handler is attached to the collection present at view load; setting CurrentInfo
            // later builds a new collection that this handler does not watch. The first change
            // sets HasChanged, and later changes return early.
            AttachmentInfos.SubscribeCollectionNotify(delegate(object sender, NotifyCollectionChangedEventArgs e)
                                                            {
                                                                if (HasChanged) return;
                                                                HasChanged = true;
                                                            }, this);
            ClassFactory.GetInstance<IShellViewModel>().NotifyOfPropertyChange("IsSelectChildViewModelVisible");
        }

        #region 格式化地址合计页面显示内容

        protected string GetSupplierContactInfo(BillInfo billInfo = null)
        {
            // Without an argument the loaded bill is used. Both numbers give "C-T或M" for country
            // code C, phone T and mobile M; with only one, only that part is shown; with neither,
            // an empty string.
            var bill = billInfo ?? (BillInfo)_currentInfo;
            if (!string.IsNullOrEmpty(bill.SupplierMobie) &&
                      !string.IsNullOrEmpty(bill.SupplierTelNo))
            {
                return string.Format("{0}-{1}或{2}", bill.SupplierTelCountryNo, bill.SupplierTelNo, bill.SupplierMobie);
            }
            else if (bill.SupplierMobie.IsNotNullOrEmpty())
            {
                return string.Format("{0}", bill.SupplierMobie);
            }
            else if (bill.SupplierTelNo.IsNotNullOrEmpty())
            {
                return string.Format("{0}-{1}", bill.SupplierTelCountryNo, bill.SupplierTelNo);
            }
            else
            {
                return string.Empty;
            }
        }

        protected string GetOurContactInfo(BillInfo billInfo = null)
        {
            // Same rules as GetSupplierContactInfo, applied to the company's own phone fields.
            var bill = billInfo ?? (BillInfo)_currentInfo;
            if (bill.OurMobie.IsNotNullOrEmpty() &&
                      bill.OurTelNo.IsNotNullOrEmpty())
            {
                return string.Format("{0}-{1}或{2}", bill.OurTelCountryNo, bill.OurTelNo, bill.OurMobie);
            }
            else if (bill.OurMobie.IsNotNullOrEmpty())
            {
                return string.Format("{0}", bill.OurMobie);
            }
            else if (bill.OurTelNo.IsNotNullOrEmpty())
            {
                return string.Format("{0}-{1}", bill.OurTelCountryNo, bill.OurTelNo);
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// 是否可以操作单据（正在盘点不能使用）
        /// </summary>
        /// <returns></returns>
        public bool CheckBillChkFinished(bool isShowWarning = true)
        {
            // Bills can be worked on only when every stock-check bill is finished. A warning is
            // shown only when work is blocked and isShowWarning is true.
            var service = ClassFactory.GetInstance<ICheckWarehouseBillInfoService>();
            bool isCan = service.IsAllBillsFinished();
            if (!isCan && isShowWarning)
            {
                Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(SelfView, "有正在进行中的盘点单，请先结束盘点再操作哦！", Quabevo.Special.Theme.Views.MessageDialogButton.OK);
            }
            return isCan;
        }

        public virtual void ReplaceSupInfo(object sender, SelectionCompletedEventArgs e)
        {

        }

        public virtual void InitAutoCompleteSupList()
        {
            // The suggestion list is rebuilt from scratch, sorted by latest bill time and then by
            // supplier number, both descending.
            AutoCompleteSupList = new List<SupplierInfo>();
            var supInfo = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos()
                .OrderByDescending(x => x.LastBillTime)
                .ThenByDescending(x => x.SupplierNo);
            foreach (var sup in supInfo)
            {
                sup.InitGroupInfo();
            }
            // Suppliers whose numbers a subclass returns are listed first and the rest follow,
            // each part keeping the sort order above. Null or empty keeps the plain order.
            var supplierNos = GetRefrenceSuppNos();
            if (supplierNos == null || !supplierNos.Any())
            {
                AutoCompleteSupList.AddRange(supInfo);
            }
            else
            {
                AutoCompleteSupList.AddRange(supInfo.Where(x => supplierNos.Contains(x.SupplierNo)));
                AutoCompleteSupList.AddRange(supInfo.Where(x => !supplierNos.Contains(x.SupplierNo)));
            }

            _prodAutoCompleteTitele = "当前系统里匹配结果";
            NotifyOfPropertyChange(() => AutoCompleteSupList);
            NotifyOfPropertyChange(() => SupAutoCompleteTitele);
        }

        public virtual List<string> GetRefrenceSuppNos()
        {
            return null;
        }

        public List<SupplierInfo> AutoCompleteSupList { get; set; }
        public string _prodAutoCompleteTitele = "当前系统里匹配结果";//自动补全名称
        /// <summary>
        /// 匹配内容
        /// </summary>
        public string SupAutoCompleteTitele
        {
            get { return _supAutoCompleteTitele; }
            set { _supAutoCompleteTitele = value; }
        }
        protected bool _isNotRelated = true;
        protected bool ProductSelected = false;
        private string _supAutoCompleteTitele = "当前系统里匹配结果";

        /// <summary>
        /// 新增供应商
        /// </summary>
        public void OpenSupCreateChildView()
        {
            var child = InitSupplierChildView();
            // Starts supplier creation with the typed name filled in. The picker callback from
            // InitSupplierChildView is what applies the result to the bill.
            child.New(new SupplierInfo() { SupplierName = CurrentInfo.SupplierName });
        }
        #region 编辑公司信息
        private bool? _isOurNameEdit = false;
        public virtual bool? IsOurNameEdit
        {
            get { return _isOurNameEdit; }
            set
            {
                _isOurNameEdit = value;
                NotifyOfPropertyChange(() => IsOurNameEdit);
            }
        }

        public void HandleOurNameEdit()
        {
            // Logical not on a nullable bool keeps null as null, so the toggle only flips true and
            // false.
            IsOurNameEdit = !IsOurNameEdit;
        }

        /// <summary>
        /// 打开公司信息修改框
        /// </summary>
        public void OpenOurInfoDetailViewModel()
        {
            var orInfoService = ClassFactory.GetInstance<IOurInfoService>();
            var ourInfo = orInfoService.GetOurInfo();
            // The company dialog opens only while neither the bill nor the stored company info has
            // a name.
            if (!string.IsNullOrEmpty(CurrentInfo.OurName) || (ourInfo != null && !string.IsNullOrEmpty(ourInfo.OurName)))
            {
                return;
            }
            var child = ClassFactory.GetInstance<IOurInfoDetailViewModel>();
            // Only a returned OurInfo with a name is copied into the bill's company fields; other
            // results leave the bill unchanged.
            child.Init(null, x =>
            {
                if (x is OurInfo)
                {
                    ourInfo = x as OurInfo;
                    if (ourInfo != null)
                    {
                        if (!String.IsNullOrEmpty(ourInfo.OurName))
                        {
                            CurrentInfo.OurEmail = ourInfo.OurEmail;
                            CurrentInfo.OurContacterName = ourInfo.OurContacterName;
                            CurrentInfo.OurFaxCountryNo = ourInfo.OurFaxCountryNo;
                            CurrentInfo.OurFaxNo = ourInfo.OurFaxNo;
                            CurrentInfo.OurMobie = ourInfo.OurMobie;
                            CurrentInfo.OurName = ourInfo.OurName;
                            CurrentInfo.OurTelCountryNo = ourInfo.OurTelCountryNo;
                            CurrentInfo.OurTelNo = ourInfo.OurTelNo;
                        }
                    }
                }
            });
            ViewManager.ShowDialog(child);
        }
        #endregion

        /// <summary>
        /// 打开常规管理列表
        /// </summary>
        /// <param name="typeName"></param>
        public void OpenCommonParamList(string typeName)
        {
            var commonParamsManage = ClassFactory.GetInstance<ICommonParamListManagerViewModel>();
            CommonParamType comParamType;
            // When the name does not parse, the type stays at the enum's zero value, and the
            // manager opens on that type.
            Enum.TryParse(typeName, out comParamType);
            commonParamsManage.SelectedCommonParamType = comParamType;
            ViewManager.ShowDialog(commonParamsManage);
        }

        #region 选择订单对应的产品

        [Authority(Module = ModuleAuthority.AddProduct)]
        public virtual void OpenProductSingleSelectionChildView(ProdInfoOfBill prodInfoOfOrder, string supplierOrCustomerNo)
        {
            // Prepares a single-product picker without its operation column, filtered by the
            // supplier for purchase order lines or by the customer for sale order lines.
            var viewModel = ClassFactory.GetInstance<IProductSingleSelectionListManagerViewModel>();
            viewModel.FilterCombinationOuter = "none";
            viewModel.IsShowOperation = false;

            if (prodInfoOfOrder is ProdInfoOfPurchaseOrder)
                viewModel.SupplierNo = supplierOrCustomerNo;
            else if (prodInfoOfOrder is ProdInfoOfSaleOrder)
                viewModel.CustomerNo = supplierOrCustomerNo;

            viewModel.PageChanged = (infos) =>
                {
                    
                };
            viewModel.SelectedAction = (prodinfo, c) =>
            {
                // Callbacks for items that are not selected are ignored.
                if (!prodinfo.IsSelected) return;

                this.QuabevoRequest(() =>
                {
                    // The units of the picked product and of the line are checked first. On a
                    // business failure the user chooses between continuing and stopping, and on
                    // Cancel the check response is returned without associating.
                    var checkResponse = QuabevoProductRequestInfo.CheckUnitForAssociated(prodinfo.Unit, prodInfoOfOrder.Unit);

                    if (checkResponse.ReturnCode == ResponseReturnCode.BizFail)
                    {
                        if (MessageDialogResult.Cancel ==
                            MessageDialogView.ShowWarning(SelfView, checkResponse.ErrMsg,
                                MessageDialogButton.YesNo))
                            return checkResponse;
                    }

                    // The association call passes whether this is a purchase line, both product
                    // numbers and the line's user code.
                    var associateResponse = QuabevoProductRequestInfo.AssociatedInterchangeProdToProd(
                        prodInfoOfOrder is ProdInfoOfPurchaseOrder, prodinfo.UsingProdNo, prodInfoOfOrder.UsingProdNo, prodInfoOfOrder.InterchangeUserCode);
                    return associateResponse;},
                    x => x.SaftyInvoke<QuabevoDataResultResponse>(ar =>
                    {
                        // A null result is treated as failure; otherwise the line takes the
                        // returned number as its ProdNo.
                        var newprodno = ar.Result;
                        if (newprodno == null)
                        {
                            MessagePopUpPanel.Show("操作失败！");
                            return;                            
                        }

                        prodInfoOfOrder.ProdNo = newprodno.ToString();
                        MessagePopUpPanel.Show("操作成功！");
                    }),
                    null, null, r => MessagePopUpPanel.Show("操作失败！"));
            };

            // The picker is shown in the container's selection area, not in this editor's child
            // window.
            ContainerViewModel.ActivateItem2(viewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        #endregion
    }
}
