/*
 * Drives the read-only detail screen of a sale order: it picks the header badge, sets which
 * toolbar buttons are enabled or hidden, and carries out the screen's actions.
 * NotifyCurrentChanged is the hub: when the current order changes, it raises HeaderImage,
 * recomputes the enable flags from InterchangeStatus and raises the hide flags, so bound buttons
 * follow the order's interchange state. Actions get other view models from ClassFactory and show
 * them as child views or container content. When they finish, they reload the current order and
 * refresh list managers. Printing chains two server requests, first customer data and the template
 * list, then the template bytes, before a PrintBuilder runs a preview whose result leads on to
 * AddTemplate or CopyTemplate.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Core.Container;
using Quabevo.Module.CustomOutPut.Common;

using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.WarehouseBill;
using Caliburn.Micro;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Module.CustomOutPut.Views;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Threads;

using Quabevo.Special.Theme.Views;
using Quabevo.View.PrintData;

namespace Quabevo.View.SaleOrderBill.ViewModels
{
    /// <summary>
    /// 订单出货状态（SaleOrderBillInfo.State）
    /// </summary>
    internal static class BillState
    {
        /// <summary>
        /// Only the not-shipped value is named; HeaderImage treats any other State value as
        /// shipped.
        /// </summary>
        public const int NoOut = 0;
    }

    /// <summary>
    /// 订单互换状态（SaleOrderBillInfo.InterchangeStatus）：0 未互换，1 待接收，2 已接收，3 拒绝接收
    /// </summary>
    internal enum OrderState
    {
        /// <summary>
        /// Members are compared with the int InterchangeStatus through casts, so their numeric
        /// values must stay 0 to 3 as listed above.
        /// </summary>
        None = 0,
        Waiting = 1,
        Accepted = 2,
        Refused = 3
    }

    internal class ReadSaleOrderBillDetailViewModel : SaleOrderBillDetailViewModel, IReadSaleOrderBillDetailViewModel
    {


        private static Action<ISaleOrderBillListManagerViewModel> _saftyUpdateSaleOrderBillReferenceListAction;
        private static Action _resetSaleOrderBillReferenceListAction;
        /// <summary>
        /// Template picked by ExportExcel, kept as a field so the nested download callback reads
        /// the same template the list callback chose.
        /// </summary>
        private PrintTemplateInfo _printTemplate;

        public ReadSaleOrderBillDetailViewModel()
        {
            // Marks this instance as read-only for the base detail view model; editing goes
            // through a separate Modify-mode detail view.
            this.DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        #region 属性

        public virtual string HeaderImage
        {
            get
            {
                // Pack URI base into the theme assembly's bill image folder; each return appends
                // one file name to it.
                string headerImagePath = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/";
                // The approval badge takes priority over the shipment badge. Only Waiting,
                // Checking and Rejected have images. Any other approval status falls through, so
                // an approved order with State 0 shows SaleNo.png.
                if (IsApprove)
                {
                    switch (CurrentInfo.ApproveStatus)//审批状态
                    {
                        case ApproveStatus.Waiting:
                            return headerImagePath + "approve_waiting.png";
                        case ApproveStatus.Checking:
                            return headerImagePath + "approve_checking.png";
                        case ApproveStatus.Rejected:
                            return headerImagePath + "approve_rejected.png";

                        default:
                            break;
                    }
                }

                if (CurrentInfo.State != BillState.NoOut) //出货状态
                {
                    return headerImagePath + "SaleAll.png";
                }

                return headerImagePath + "SaleNo.png";
            }

        }

        #endregion

        #region 生成列表

        List<CustomPropInfo> PropInfos;
        List<CustomPropInfo> OrderPropInfos;

        #endregion

        #region CRUD

        /// <summary>
        /// Returns early once CurrentInfo is set, so a repeated call does not rebind the collection
        /// view or re-run base initialisation. Otherwise it shares the list manager's
        /// InfoCollectionView so record navigation walks the same list.
        /// </summary>
        public override void InitRead(object obj)
        {
            if (CurrentInfo != null)
                return;

            InfoCollectionView = ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>()
                .InfoCollectionView;
            base.InitRead(obj);
        }

        public override void NotifyCurrentChanged()
        {
            // Raised explicitly because HeaderImage is computed from CurrentInfo and has no setter
            // that could notify.
            this.NotifyOfPropertyChange(() => this.HeaderImage);
            NotifyButtonEnabled();
            NotifyButtonVisble();
        }

        [Authority(Module = ModuleAuthority.SaleOrderBillModify)]
        public override void Modify()
        {
            if (CurrentInfo == null)
                return;

            // Orders flagged as web data cannot be edited here; a dialog is shown and no detail
            // view opens.
            if (CurrentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }
            // Opens a separate Modify-mode detail view for the same info object rather than
            // switching this read-only instance.
            ViewManager.ShowDetail<ISaleOrderBillDetailViewModel>(DetailViewModelMode.Modify,
                                                                  CurrentInfo);
        }

        [Authority(Module = ModuleAuthority.SaleOrderBillNew)]
        public void New()
        {
            // The serial number setting prompt comes before the New detail opens, which gets null
            // because there is no source order.
            ViewHelper.ShowCustomSerialNumSettingOnce();
            //添加
            ViewManager.ShowDetail<ISaleOrderBillDetailViewModel>(DetailViewModelMode.New, null);
        }

        [Authority(Module = ModuleAuthority.SaleOrderBillNew)]
        public override void Copy()
        {
            // Orders with unassociated products are rejected before the web-data check, so that
            // warning wins when both apply.
            if (CurrentInfo.IsHasProdUnAssociated)
            {
                MessageDialogView.ShowWarning(SelfView, "OrderBillHasProdUnAssociatedMsg");
                return;
            }

            if (CurrentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }
            ViewHelper.ShowCustomSerialNumSettingOnce();
            // base.Copy runs before the New-mode detail opens with CurrentInfo, which serves as
            // the source of the copy.
            base.Copy();
            ViewManager.ShowDetail<ISaleOrderBillDetailViewModel>(DetailViewModelMode.New, CurrentInfo);
        }

        #endregion

        #region 快速出货

        [Authority(Module = ModuleAuthority.OutWarehouseNew)]
        public void QuickDelivery()
        {
            // The quota check comes first, so an exceeded limit returns before the order itself is
            // checked.
            if (IsOverLimit(QuabevoCheckLimitRequestInfo.ParamModule.CreateOutWarehouse))
            {
                return;
            }

            if (CurrentInfo == null)
            {
                return;
            }

            if (CurrentInfo.IsHasProdUnAssociated)
            {
                MessageDialogView.ShowWarning(SelfView, "OrderBillHasProdUnAssociatedMsg");
                return;
            }

            // The batch out-warehouse view is built only inside the callback passed to
            // IsCheckBillFinished, with the current order as its single entry.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                var vm = ClassFactory.GetInstance<IBatchOutWarehouseListManagerViewModel>();
                vm.DisplayName = ScreenViewModel.GetLanguageValue("OutWarehouse");
                vm.Initial(new List<SaleOrderBillInfo> { this.CurrentInfo });
                // The closed action always closes the child view. A non-null result is shown as a
                // popup and triggers a reload of this order plus both the sale order and
                // out-warehouse lists; a null result only closes.
                vm.SetClosedAction(x =>
                {
                    CloseChildView();
                    if (x != null)
                    {
                        MessagePopUpPanel.Show(x.ToString());

                        LoadRelativeEntity(CurrentInfo);

                        ContainerViewModel.ListManagerViewModel.SaftyInvoke<ISaleOrderBillListManagerViewModel>(
                            listManager => { listManager.RetryLoadData(); });
                        ClassFactory.GetInstance<IOutWarehouseBillListManagerViewModel>().RetryLoadData();
                    }
                });
                // Activated before OpenChildView shows it as this screen's child view.
                ActivateItem(vm);
                OpenChildView(vm);
            });
            return;
        }
        #endregion

        #region 新建付款单

        [Authority(Module = ModuleAuthority.SaleOrderBillNew)]
        public void NewPayment()
        {
            // The payment bill is seeded from the current order. The callback refreshes the order
            // and the payment list only when it gets back a SalePaymentBillInfo; any other object
            // or null is ignored.
            SalePaymentBillInfo info = new SalePaymentBillInfo(CurrentInfo);
            var vm = ClassFactory.GetInstance<ISalePaymentBillDetailViewModel>();
            vm.DetailViewModelMode = DetailViewModelMode.New;
            vm.Init(info, obj =>
            {
                var newInfo = obj as SalePaymentBillInfo;
                if (newInfo == null) return;


                LoadRelativeEntity(CurrentInfo);
                ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().NotifyPaymentListChanged();

            });
            // Shown in the container's selection area rather than as a child view of this detail
            // screen.
            ContainerViewModel.ActivateItem2(vm);
            ContainerViewModel.OpenSelectionContentControl();
        }
        #endregion

        #region 新建票证单

        [Authority(Module = ModuleAuthority.SaleOrderBillNew)]
        public void NewInvoice()
        {
            // Same flow as NewPayment, with an invoice bill seeded from the order and the list
            // manager's invoice notification instead.
            SaleInvoiceBillInfo info = new SaleInvoiceBillInfo(CurrentInfo);
            var vm = ClassFactory.GetInstance<ISaleInvoiceBillDetailViewModel>();
            vm.DetailViewModelMode = DetailViewModelMode.New;
            vm.Init(info, obj =>
            {
                var newInfo = obj as SaleInvoiceBillInfo;
                if (newInfo == null) return;


                LoadRelativeEntity(CurrentInfo);
                ClassFactory.GetInstance<ISaleOrderBillListManagerViewModel>().NotifyInvoiceListChanged();

            });
            ContainerViewModel.ActivateItem2(vm);
            ContainerViewModel.OpenSelectionContentControl();
        }
        #endregion

        #region 打印
        private ModuleType PrintModuleType
        {
            get { return ModuleType.PurchaseOrderBill; }
        }

        /// <summary>
        /// 打印
        /// </summary>
        public void PrintPreview()
        {
            // Filled inside the request lambda and read by the nested callbacks. customerInfo
            // stays null when the order has no customer number.
            IList<CustomPropInfo> customerProps = null;
            CustomerInfo customerInfo = null;
            // The first lambda makes up to three calls (customer props, customer detail, template
            // list), but only the template list reaches the result callback; the other two travel
            // through the captured locals.
            this.QuabevoRequest(() =>
            {
                var ar = QuabevoCustomerPropRequestInfo.GetList();
                customerProps = ar.Infos;
                if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                {
                    var customerResponse = QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                    customerInfo = customerResponse.Data.Info;
                }
                return QuabevoCustomPrintRequestInfo.GetList(ModuleType.PurchaseOrderBill);
            }
            , ar =>
            {
                ar.SaftyInvoke<QuabevoCustomPrintListResponse>(quabevoResponse =>
                {
                    IList<PrintTemplateInfo> printTemplateList = quabevoResponse.Infos;
                    //获取会员服务
                    PrintTemplateInfo printTemplate = null;
                    VipPrintAuthAttribute vipPrint = new VipPrintAuthAttribute();
                    var vipInfo = vipPrint.GetVipInfo();
                    // Without VIP info, or with it expired or not opened, the template flagged
                    // IsDefault is used; otherwise the one flagged IsCustomDefault. If the chosen
                    // flag matches none, the first template in the list is used, for example for
                    // an active VIP with no custom default.
                    if (vipInfo == null || vipInfo.VipState == VipState.EXPIRED || vipInfo.VipState == VipState.NOT_OPEN)
                    {
                        printTemplate = printTemplateList.FirstOrDefault(x => x.IsDefault);
                    }
                    else
                    {
                        printTemplate = printTemplateList.FirstOrDefault(x => x.IsCustomDefault);
                    }
                    if (printTemplate == null)
                    {
                        printTemplate = printTemplateList[0];
                    }

                    // Second request: downloads the bytes of the chosen template by its Id.
                    this.QuabevoRequest(() => QuabevoCustomPrintRequestInfo.Download(printTemplate.Id)
                                 , ar1 => ar1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                                                              {
                                                                  byte[] printFileByte = quabevoResponse1.Data;
                                                                  // ExportExcelAction lets the preview window start
                                                                  // this view model's Excel export.
                                                                  PrintBuilder pb = new PrintBuilder(printTemplate, printFileByte, SelfView, new SaleOrderBillPrintDataFill<SaleOrderBillInfo>(CurrentInfo, customerInfo, customerProps, MessagePopUpPanel))
                                                                                        {
                                                                                            ExportExcelAction = ExportExcel
                                                                                        };
                                                                  // PrintPreview returns a nullable bool. Null ends
                                                                  // the flow; true goes on to AddTemplate; false goes
                                                                  // on to CopyTemplate with the builder's current
                                                                  // template.
                                                                  var success = pb.PrintPreview();
                                                                  if (success.HasValue)
                                                                  {
                                                                      if (success.Value)
                                                                      {
                                                                          AddTemplate();
                                                                      }
                                                                      else
                                                                      {
                                                                          CopyTemplate(pb.PrintTemplate);
                                                                      }
                                                                  }
                                                              }));
                }
                );
            });
        }

        /// <summary>
        /// 添加模版后的预览
        /// </summary>
        [VipPrintAuth]
        public void AddTemplate()
        {
            // Same customer data loading as PrintPreview, but the request asks WillNew for a
            // template to create instead of the existing list.
            IList<CustomPropInfo> customerProps = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
            {
                var ar = QuabevoCustomerPropRequestInfo.GetList();
                customerProps = ar.Infos;
                if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                {
                    var customerResponse = QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                    customerInfo = customerResponse.Data.Info;
                }
                return QuabevoCustomPrintRequestInfo.WillNew(ModuleType.PurchaseOrderBill);
            }
            , ar =>
            {
                ar.SaftyInvoke<QuabevoCustomPrintDetailResponse>(quabevoResponse =>
                {
                    PrintTemplateInfo printTemplate = quabevoResponse.Info;
                    this.QuabevoRequest(() => QuabevoCustomPrintRequestInfo.Download(printTemplate.Id)
                                 , ar1 => ar1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                                                              {
                                                                  byte[] printFileByte = quabevoResponse1.Data;
                                                                  SaleOrderBillPrintDataFill<SaleOrderBillInfo> printDataFill = new SaleOrderBillPrintDataFill<SaleOrderBillInfo>(CurrentInfo, customerInfo, customerProps, MessagePopUpPanel);
                                                                  // Marked as new before the editor dialog opens, so
                                                                  // the dialog handles it as a template being created.
                                                                  printTemplate.IsNew = true;
                                                                  CustomOutPutDialogueView dialogueView = new CustomOutPutDialogueView(printTemplate, printDataFill, printFileByte) { Owner = SelfView };
                                                                  // The blur is applied just for the modal dialog and
                                                                  // is reset right after it closes, before the result
                                                                  // check, so a cancelled dialog also clears it.
                                                                  ViewManager.ApplyBlurEffect();
                                                                  var dialogResult = dialogueView.ShowDialog();
                                                                  ViewManager.ResetWindowEffect();
                                                                  // Only an explicit true result goes on; false or
                                                                  // null (closed) stops with no preview.
                                                                  if (dialogResult != true)
                                                                      return;

                                                                  // Builds from the dialog's own template field, which
                                                                  // carries the edits made in the dialog, not from the
                                                                  // local printTemplate.
                                                                  PrintBuilder pb = new PrintBuilder(dialogueView._printTemplate, printFileByte, SelfView, printDataFill);
                                                                  var success = pb.PrintPreview(GetLanguageValue("SaveSuccessfullyAndThisIsPrintPreviewPageMsg"));
                                                                  // The preview result re-enters AddTemplate or
                                                                  // CopyTemplate, so the user can keep adding or
                                                                  // copying templates until a preview returns null.
                                                                  if (success.HasValue)
                                                                  {
                                                                      if (success.Value)
                                                                      {
                                                                          AddTemplate();
                                                                      }
                                                                      else
                                                                      {
                                                                          CopyTemplate(pb.PrintTemplate);
                                                                      }
                                                                  }
                                                              }));
                }
                );
            });
        }

        /// <summary>
        /// 保存已有模块或另存预览
        /// </summary>
        /// <param name="printTemplate"></param>
        [VipPrintAuth]
        private void CopyTemplate(PrintTemplateInfo printTemplate)
        {
            // Returns when there is no template or it has Id 0, because the download below is
            // keyed by Id.
            if (printTemplate == null || printTemplate.Id == 0)
                return;

            IList<CustomPropInfo> customerProps = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
            {
                var ar = QuabevoCustomerPropRequestInfo.GetList();
                customerProps = ar.Infos;
                if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                {
                    var customerResponse = QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                    customerInfo = customerResponse.Data.Info;
                }
                // The template is already known here, so the first request downloads its bytes
                // directly instead of fetching a list.
                return QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
            }
            , ar =>
            {
                ar.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                {
                    byte[] printFileByte = quabevoResponse1.Data;
                    SaleOrderBillPrintDataFill<SaleOrderBillInfo> printDataFill = new SaleOrderBillPrintDataFill<SaleOrderBillInfo>(CurrentInfo, customerInfo, customerProps, MessagePopUpPanel);
                    // From here on the flow is the same as AddTemplate: edit in the dialog, then
                    // preview, and the result leads to another add or copy.
                    printTemplate.IsNew = true;
                    CustomOutPutDialogueView dialogueView = new CustomOutPutDialogueView(printTemplate, printDataFill, printFileByte) { Owner = SelfView };
                    ViewManager.ApplyBlurEffect();
                    var dialogResult = dialogueView.ShowDialog();
                    ViewManager.ResetWindowEffect();
                    if (dialogResult != true)
                        return;

                    PrintBuilder pb = new PrintBuilder(dialogueView._printTemplate, printFileByte, SelfView, printDataFill);
                    var success = pb.PrintPreview(GetLanguageValue("SaveSuccessfullyAndThisIsPrintPreviewPageMsg"));
                    if (success.HasValue)
                    {
                        if (success.Value)
                        {
                            AddTemplate();
                        }
                        else
                        {
                            CopyTemplate(pb.PrintTemplate);
                        }
                    }
                }
                );
            });
        }

        /// <summary>
        /// Exports the order through the first template in the list, with no VIP or default
        /// selection, without opening a preview.
        /// </summary>
        public void ExportExcel()
        {
            IList<CustomPropInfo> customerProps = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
                            {
                                var propResponse = QuabevoCustomerPropRequestInfo.GetList();
                                customerProps = propResponse.Infos;
                                if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                                {
                                    var customerResponse = QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                                    customerInfo = customerResponse.Data.Info;
                                }
                                return QuabevoCustomPrintRequestInfo.GetList(ModuleType.PurchaseOrderBill);
                            }
                , ar => ar.SaftyInvoke<QuabevoCustomPrintListResponse>(quabevoResponse =>
                {
                    IList<PrintTemplateInfo> printTemplateList = quabevoResponse.Infos;
                    _printTemplate = printTemplateList[0];

                    this.QuabevoRequest(() => QuabevoCustomPrintRequestInfo.Download(_printTemplate.Id)
                              , ar1 => ar1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                                                                      {
                                                                          byte[] printFileByte = quabevoResponse1.Data;
                                                                          PrintBuilder pb = new PrintBuilder(_printTemplate, printFileByte, SelfView, new SaleOrderBillPrintDataFill<SaleOrderBillInfo>(CurrentInfo, customerInfo, customerProps, MessagePopUpPanel));
                                                                          
                                                                          // The spreadsheet is loaded before export so the
                                                                          // filled template contents are available to
                                                                          // ExportExcel.
                                                                          pb.LoadspreadSheet();
                                                                          // Title comes from the language format string with
                                                                          // the order's custom number and today's date as
                                                                          // eight yyyyMMdd digits.
                                                                          string outlineSubTitle = String.Format(GetLanguageValue("SaleOrderCodeTitle"), CurrentInfo.BillCustomNo, DateTime.Now.ToString("yyyyMMdd"));
                                                                          pb.ExportExcel(outlineSubTitle);
                                                                         
                                                                      }));
                }
                ));
        }





        #endregion

        #region 操作帮助
        /// <summary>
        /// Opens a fixed help page through HttpHelper.OpenUrl; nothing about the current order is
        /// passed.
        /// </summary>
        public void OpenOperateHelp()
        {
            var url = "http://help.example/info/assfaq/63179.htm";
            Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl(url);
        }
        #endregion

        #region 短信提醒
        public void SendMessage()
        {
            // Checks run in order: the order exists, the contact name and phone are filled, the
            // phone format is valid, and the SMS VIP status is valid. Only then does the send view
            // open.
            if (CurrentInfo == null)
            {
                MessageDialogEx.ShowWarning(SelfView, "当前查看的信息存在异常，暂不支持短信提醒");
                return;
            }
            if (CurrentInfo.CustomerContacterName.IsNullOrEmpty() || CurrentInfo.CustomerTelNo.IsNullOrEmpty())
            {
                var result =
                    MessageDialogEx.ShowWarning(SelfView, "请先填写销售订单的联系人和联系电话", MessageBoxButton.OKCancel);
                // OK on the missing-contact warning opens Modify so the user can fill in the
                // fields; cancel just returns.
                if (result == MessageBoxResult.OK)
                {
                    Modify();
                }
                return;
            }

            // Accepts exactly 11 digits starting with 1. Ten digits, a leading plus sign or
            // embedded spaces fail.
            bool isMatch = Regex.IsMatch(CurrentInfo.CustomerTelNo, "^1[0-9]{10}$");
            if (!isMatch)
            {
                var result =
                    MessageDialogEx.ShowWarning(SelfView, "联系电话必须是手机号");
                if (result == MessageBoxResult.OK)
                {
                    Modify();
                }
                return;
            }
            this.QuabevoRequest(
                     QuabevoSendMessageRequestInfo.CheckVip,
                   response =>
                   {
                       response.SaftyInvoke<QuabevoSMSVipInfoResponse>(x =>
                       {
                           var smsVip = x.SMSVipInfo;
                           // Sending is blocked when VIP info is missing, expired or not opened,
                           // or when VipWarehouseQuantity is below 1. For example, an active VIP
                           // with quantity 0 is blocked.
                           if (smsVip==null||smsVip.VipState == VipState.EXPIRED || smsVip.VipState == VipState.NOT_OPEN || smsVip.VipWarehouseQuantity<1)
                           {
                               // Only a missing or not-opened VIP triggers CreateVipMess, run on a
                               // background task without waiting for it. Expired VIPs and zero
                               // quantity skip it.
                               if (smsVip == null || smsVip.VipState == VipState.NOT_OPEN)
                               {
                                   WpfTask.FactoryStartNew(() =>
                                   {
                                       QuabevoSendMessageRequestInfo.CreateVipMess();
                                   });
                               }

                               var resultEx = MessageDialogView.ShowDialogEx(SelfView, "短信提醒VIP服务未开通或已到期，请联系客服400-000-0000(转1) 或 致电13800000000", messageDialogButton: MessageDialogButton.OK, messageDialogImage: MessageDialogImage.Warning, confirmContent: GetLanguageValue("RenewNow"), cancelContent: null, title: GetLanguageValue("PromptingMessage"), closeWindowCommand: CloseWindowCommand.Cancel);

                               // Choosing the renew button hands off to the shell view model;
                               // closing the dialog maps to Cancel and does nothing.
                               if (resultEx == MessageDialogResultEx.OK)
                               {
                                   ClassFactory.GetInstance<IShellViewModel>().QQGroupOperation();
                               }
                           }
                           else
                           {
                                   // Builds the message info from the current order; the callback
                                   // shows a success popup only when it gets back a non-null
                                   // object.
                                   var sendMessageInfo =
                                    new OrderSendMessageInfo(CurrentInfo);
                               var vm = ClassFactory.GetInstance<ISaleSendMessageViewModel>();
                                   vm.Init(sendMessageInfo, obj =>
                                   {
                                       if (obj != null)
                                           MessagePopUpPanel.Show("操作成功");
                                   });
                                   ContainerViewModel.ActivateItem2(vm);
                                   ContainerViewModel.OpenSelectionContentControl();
                           }
                       });

                   }
                   );
        }
        #endregion

        #region 接收/取消接收订单

        #region 新建付款单/票证单/接收订单/取消接收订单/快速出货按钮是否可用
        /// <summary>
        /// 修改按钮是否可用
        /// </summary>
        public bool CanModify { set; get; }
        /// <summary>
        /// 删除按钮是否可用
        /// </summary>
        public bool CanDelete { set; get; }
        /// <summary>
        /// 复制按钮是否可用
        /// </summary>
        public bool CanCopy { set; get; }
        /// <summary>
        /// 新增按钮是否可用
        /// </summary>
        public bool CanNew { set; get; }
        /// <summary>
        /// 快速出货按钮是否可用
        /// </summary>
        public bool CanQuickDelivery { set; get; }
        /// <summary>
        /// 新增付款单按钮是否可用
        /// </summary>
        public bool CanNewPayment { set; get; }
        /// <summary>
        /// 新增票证单按钮是否可用
        /// </summary>
        public bool CanNewInvoice { set; get; }


        /// <summary>
        /// With no order it returns early, so the flags keep their previous values. Waiting enables
        /// only Copy and New; Accepted enables everything but Modify and Delete; Refused enables
        /// Delete, Copy and New; None or any other value enables all.
        /// </summary>
        private void NotifyButtonEnabled()
        {
            if (CurrentInfo == null) return;
            switch (CurrentInfo.InterchangeStatus)//订单状态
            {
                case (int)OrderState.Waiting: //待接收

                    CanModify = false;
                    CanDelete = false;
                    CanCopy = true;
                    CanNew = true;
                    CanQuickDelivery = false;
                    CanNewPayment = false;
                    CanNewInvoice = false;
                    break;
                case (int)OrderState.Accepted://已接收

                    CanModify = false;
                    CanDelete = false;
                    CanCopy = true;
                    CanNew = true;
                    CanQuickDelivery = true;
                    CanNewPayment = true;
                    CanNewInvoice = true;
                    break;
                case (int)OrderState.Refused://拒绝接收
                    CanModify = false;
                    CanDelete = true;
                    CanCopy = true;
                    CanNew = true;
                    CanQuickDelivery = false;
                    CanNewPayment = false;
                    CanNewInvoice = false;
                    break;
                default:
                    CanModify = true;
                    CanDelete = true;
                    CanCopy = true;
                    CanNew = true;
                    CanQuickDelivery = true;
                    CanNewPayment = true;
                    CanNewInvoice = true;
                    break;

            }
            // The Can* flags are plain auto-properties with no change notification, so each one is
            // raised here after the switch sets them.
            this.NotifyOfPropertyChange(() => CanModify);
            this.NotifyOfPropertyChange(() => CanDelete);
            this.NotifyOfPropertyChange(() => CanCopy);
            this.NotifyOfPropertyChange(() => CanNew);
            this.NotifyOfPropertyChange(() => CanQuickDelivery);
            this.NotifyOfPropertyChange(() => CanNewPayment);
            this.NotifyOfPropertyChange(() => CanNewInvoice);
        }
        #endregion

        #region 隐藏“接收订单”和"取消订单"按钮
        /// <summary>
        /// The receive button is visible only when an order is loaded, it has no warehouse, payment
        /// or invoice business flag, and its status is not None, Accepted or Refused. For example,
        /// status 1 with no business flag shows it.
        /// </summary>
        public bool IsHiddenReceiveOrder
        {
            get
            {
                return CurrentInfo == null ||
                           CurrentInfo.HasWarePaymentInvoiceBusinessFlag ||
                           CurrentInfo.InterchangeStatus == (int)OrderState.None ||
                           CurrentInfo.InterchangeStatus == (int)OrderState.Accepted ||
                           CurrentInfo.InterchangeStatus == (int)OrderState.Refused;
            }
        }
        /// <summary>
        /// Unlike the receive button, Accepted does not hide it, so cancel shows for Waiting and
        /// for Accepted orders without business.
        /// </summary>
        public bool IsHiddenCancelOrder
        {
            get
            {
                return CurrentInfo == null ||
                               CurrentInfo.HasWarePaymentInvoiceBusinessFlag ||
                               CurrentInfo.InterchangeStatus == (int)OrderState.None ||
                               CurrentInfo.InterchangeStatus == (int)OrderState.Refused;
            }
        }
        #endregion

        #region 订单日志按钮是否可用

        public bool IsHiddenOrderLog
        {
            get
            {
                // Hidden when no order is loaded or the interchange status is 0 (None).
                return CurrentInfo == null || CurrentInfo.InterchangeStatus == 0;
            }
        }
        #endregion

        #region 隐藏接受/取消订单按钮
        private void NotifyButtonVisble()
        {
            // Both values are computed getters, so they must be raised whenever CurrentInfo
            // changes for the bindings to refresh.
            this.NotifyOfPropertyChange(() => this.IsHiddenReceiveOrder);
            this.NotifyOfPropertyChange(() => this.IsHiddenCancelOrder);
        }
        #endregion

        #region 接收订单
        [Authority(Module = ModuleAuthority.SaleOrderBillNew)]
        public void ReceiveOrder()
        {
            if (CurrentInfo == null) return;
            var res =
                MessageDialogView.ShowWarning(SelfView, String.Format("确定要接收【{0}】的订单吗？", CurrentInfo.CustomerName),
                                              MessageDialogButton.YesNo);
            // Only an explicit No aborts; any other dialog result goes on to the receive request.
            if (res == MessageDialogResult.No)
            {
                return;
            }
            this.QuabevoRequest(
                () =>
                {

                    // The server call is keyed by BillNo. On success a popup is shown and the
                    // order is reloaded through LoadReadOnlyInfo.
                    return QuabevoSaleOrderRequestInfo.ReceiveOrder(CurrentInfo.BillNo);
                },
                x =>
                {
                    MessagePopUpPanel.Show("ReceiveSuccessfullyMsg");
                    LoadReadOnlyInfo(CurrentInfo);
                }
            );
        }
        #endregion

        #region 取消接收订单

        [Authority(Module = ModuleAuthority.SaleOrderBillNew)]
        public void CancelOrder()
        {
            if (CurrentInfo == null) return;

            var vm = ClassFactory.GetInstance<ICancelReceiveOrderCauseViewModel>(); 
            // An empty cause only closes the prompt with no request. Otherwise the prompt closes
            // first, then the cancel request sends the order's BillNo with the cause and reloads
            // the order on success.
            vm.SetConfirmAction(causeText =>
            {
                if (causeText.IsNullOrEmpty())
                {
                    CloseChildView();
                    return;
                } 
                else
                {
                    CloseChildView();
                    this.QuabevoRequest(
                 () =>
                 {
                     return QuabevoSaleOrderRequestInfo.CancelOrder(CurrentInfo.BillNo, causeText);
                 },
                 x =>
                 {
                     MessagePopUpPanel.Show("CancelSuccessfullyMsg");
                     LoadReadOnlyInfo(CurrentInfo);
                 }
                 );
                }
            });
            ActivateItem(vm);

            // The cause prompt's child view is switched to the title-bar-only window state after
            // it is activated.
            _childView.WindowState = ChildViewState.OnlyTitleBar;
        }


        #endregion

        #endregion


        #region 订单日志
        [Authority(Module = ModuleAuthority.OrderLogViewMenu)]
        public void OpenOrderLog()
        {
            if (CurrentInfo == null)
                return;

            var vm = ClassFactory.GetInstance<IOrderLogViewModel>();
            // A null log list is replaced by an empty one, so Init always gets a list.
            vm.Init(CurrentInfo.OrderLogInfos ?? new List<OrderLogInfo>());

            ActivateItem(vm);
            _childView.WindowState = ChildViewState.OnlyTitleBar;
        }

        #endregion

        #region 货品快捷选择窗口
        /// <summary>
        /// 打开货品单选窗口
        /// </summary>
        [Authority(Module = ModuleAuthority.GoodSelectionMenu)]
        public void OpenProductSingleSelectionChildView(ProdInfoOfSaleOrder prodInfoOfBill)
        {
            // Forwards to the two-argument overload with the current order's customer number.
            OpenProductSingleSelectionChildView(prodInfoOfBill, CurrentInfo.FK_CUSTOMER_NO);
        }
        #endregion
    }
}
