/*
 * Read-only detail screen for one purchase order. Its display properties (status image, email-sent
 * text, button enable and hide flags) are all worked out from CurrentInfo, and its actions hand
 * the order to other view models or to server requests. Those actions cover modify, copy, delete,
 * quick warehouse entry, payment, invoice, email, SMS, send-to-supplier, cancel and order log.
 * Print preview, template add or copy, Excel export and email all use two nested QuabevoRequest
 * calls. The first fetches custom properties, the supplier when one is linked, and a template list
 * or template; its callback downloads the template bytes and builds a PrintBuilder filled by
 * PurchaseOrderBillPrintDataFill. Whenever CurrentInfo changes, NotifyCurrentChanged must run so
 * the image and the button flags are re-read by the view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.Infrastructure;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Module.CustomOutPut.Data;
using Quabevo.Module.CustomOutPut.Views;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.WarehouseBill;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.PurchaseOrder.ViewModels
{
    /// <summary>
    /// Both constructors set the ReadOnly mode, so every edit goes through a separate
    /// IPurchaseOrderBillDetailViewModel opened in Modify or New mode, never through this instance.
    /// </summary>
    internal class ReadPurchaseOrderBillDetailViewModel : PurchaseOrderBillDetailViewModel, IReadPurchaseOrderBillDetailViewModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ReadPurchaseOrderBillDetailViewModel()
        {
            // Set again here because this constructor does not chain to the service constructor;
            // leaving it out would leave the base default mode.
            this.DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        /// <summary>
        /// The services are handed on to the order detail; the print service is not kept, since
        /// printing goes through PrintBuilder.
        /// </summary>
        public ReadPurchaseOrderBillDetailViewModel(IPurchaseOrderService repository,
            ISysAdminParamService sysAdminParamService,
            ICommonParamService commonParamService,
            IProdInfoService prodInfoService,
            ISupplierInfoService supplierInfoService,
            ICustomOutPutService customOutPutService,
            IPurchaseRequisitionService purchaseRequisitionService)
            : base(repository, sysAdminParamService, commonParamService, prodInfoService, supplierInfoService, purchaseRequisitionService)
        {
            // customOutPutService is accepted but not passed to base, which takes six services.
            this.DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        /// <summary>
        /// 显示头部图片
        /// </summary>
        public virtual string HeaderImage
        {
            get
            {
                // Base pack URI into the theme assembly's bill image folder; every branch below
                // returns it with one file name appended.
                string headerImage = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/";
                //审批的单据需要加载对应审批状态的图片, 不分是否有最终的支付或者付款情况
                if (this.IsApprove)
                {
                    //不要使用ReadBillInfo对象，否则暂存的时候的修改无法及时显示在界面上
                    switch (this.CurrentInfo.ApproveStatus)
                    {
                        // Only Waiting, Checking and Rejected have their own images. For an
                        // approval order in any other status, the switch matches no case and
                        // control falls through to the supply-status images below.
                        case ApproveStatus.Waiting:
                            return headerImage + "approve_waiting.png";

                        case ApproveStatus.Checking:
                            return headerImage + "approve_checking.png";

                        case ApproveStatus.Rejected:
                            return headerImage + "approve_rejected.png";
                    }
                }
                //获取图片的完整文件名
                if (this.CurrentInfo.ProdStatus != ScreenViewModel.GetLanguageValue("NoCompleted"))
                {
                    //已供货
                    return headerImage + "payAll.png";
                }
                else
                {
                    // Reached only when ProdStatus equals the localized NoCompleted text exactly;
                    // any other value, including null, returns payAll.png above.
                    return headerImage + "payNo.png";
                }
            }
        }

        /// <summary>
        /// Safe on a null CurrentInfo. With no recipient it shows the prompt text; otherwise the
        /// localized format string receives the send time as argument 0 and the recipient as
        /// argument 1.
        /// </summary>
        public string EmailSendedInfo
        {
            get
            {
                if (this.CurrentInfo == null || string.IsNullOrWhiteSpace(this.CurrentInfo.EmailSendedTo))
                {
                    return ScreenViewModel.GetLanguageValue("PurchaseOrderEmailToSupplierMsg");
                }
                else
                {
                    return string.Format(ScreenViewModel.GetLanguageValue("HaveSendToSupplierEmailMsg"), this.CurrentInfo.EmailSendedTime, this.CurrentInfo.EmailSendedTo);
                }
            }
        }

        /// <summary>
        /// Runs only while no order is loaded, so repeated calls on an open screen keep the order
        /// already shown.
        /// </summary>
        public override void InitRead(object obj)
        {
            if (this.CurrentInfo == null)
            {
                // Takes the list screen's collection view before base.InitRead, so the read screen
                // works over the same collection as the purchase order list.
                this.InfoCollectionView = ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().InfoCollectionView;
                base.InitRead(obj);
            }
        }

        /// <summary>
        /// 通知当前单据改变
        /// </summary>
        public override void NotifyCurrentChanged()
        {
            // HeaderImage is re-read first, then the seven Can* enable flags, then the hide flags
            // for send and cancel.
            this.NotifyOfPropertyChange(() => this.HeaderImage);
            NotifyButtonEnabled();
            NotifyButtonVisble();
        }
        /// <summary>
        /// 修改
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.ModifyPurchaseOrderBill)]
        public override void Modify()
        {
            // Returns without a message when no order is loaded.
            if (this.CurrentInfo == null) { return; }
            // Orders flagged IsWebData cannot be edited from here; only the web-data dialog is
            // shown.
            if (this.CurrentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx(null);
                return;
            }
            // The edit screen receives the same CurrentInfo object that this screen is showing.
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.Modify, this.CurrentInfo, null);
        }

        /// <summary>
        /// 删除: the order shown is deleted through the order list, then the screen goes back to it.
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.DeletePurchaseOrderBill)]
        public void Delete()
        {
            if (this.CurrentInfo == null) { return; }
            // Deletion is carried out by the list view model. This screen only passes the current
            // order and its BackListManager callback.
            ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().SaftyInvoke<PurchaseOrderBillListManagerViewModel>(x => x.Delete(this.CurrentInfo, this.BackListManager));
        }

        /// <summary>
        /// 新增
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.AddPurchaseOrderBill)]
        public void New()
        {
            // The serial-number setting prompt is shown before the New screen opens.
            ViewHelper.ShowCustomSerialNumSettingOnce();
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, null, null);
        }

        /// <summary>
        /// 复制
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.AddPurchaseOrderBill)]
        public override void Copy()
        {
            // CurrentInfo is used without a null check here. An order with unlinked products is
            // stopped before the web-data check runs.
            if (this.CurrentInfo.IsHasProdUnAssociated)
            {
                MessageDialogView.ShowWarning(this.SelfView, "OrderBillHasProdUnAssociatedMsg");
                return;
            }
            if (this.CurrentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx(null);
                return;
            }
            ViewHelper.ShowCustomSerialNumSettingOnce();
            // base.Copy runs before the New screen opens with CurrentInfo, so whatever it prepares
            // is in place when the copy is shown.
            base.Copy();
            ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.New, this.CurrentInfo, null);
        }

        /// <summary>
        /// 快捷入库
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.AddEnterBill)]
        public void QuickDelivery()
        {
            // The warehouse-entry limit is checked before the null check, so the limit result
            // applies even when no order is loaded.
            if (IsOverLimit(QuabevoRequestInfo.QuabevoCheckLimitRequestInfo.ParamModule.EnterWarehouse)) return;

            if (this.CurrentInfo == null) { return; }
            if (this.CurrentInfo.IsHasProdUnAssociated)
            {
                MessageDialogView.ShowWarning(this.SelfView, "OrderBillHasProdUnAssociatedMsg");
                return;
            }

            // The rest of the quick entry is handed to IsCheckBillFinished as a callback rather
            // than run directly.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                ViewHelper.ShowCustomSerialNumSettingOnce();
                var viewModel = ClassFactory.GetInstance<IBatchEnterWarehouseListManagerViewModel>();
                viewModel.DisplayName = ScreenViewModel.GetLanguageValue("EnterWarehouse");
                // The batch warehouse-entry screen gets a one-element list holding this order.
                viewModel.Initial(new List<PurchaseOrderBillInfo>() { this.CurrentInfo });

                // On close, the child view is always shut. A refresh only happens when the result
                // is non-null: the result text is shown, related entities reload, and both the
                // order list and the warehouse-entry list reload.
                viewModel.SetClosedAction(x =>
                {
                    this.CloseChildView();
                    if (x != null)
                    {
                        this.MessagePopUpPanel.Show(x.ToString());
                        LoadRelativeEntity(this.CurrentInfo, null);
                        this.ContainerViewModel.ListManagerViewModel.SaftyInvoke<IPurchaseOrderBillListManagerViewModel>(vm => vm.RetryLoadData());
                        ClassFactory.GetInstance<IEnterWarehouseBillListManagerViewModel>().RetryLoadData();
                    }
                });

                // The entry screen is activated before it is opened as the child view.
                this.ActivateItem(viewModel);
                this.OpenChildView(viewModel);
            });
        }

        [AuthorityAttribute(Module = ModuleAuthority.ModifyPurchaseOrderBill)]
        public void NewPayment()
        {
            // The new payment is built from the current order through its constructor.
            PurchasePaymentBillInfo payment = new PurchasePaymentBillInfo(this.CurrentInfo);

            IPurchasePaymentBillDetailViewModel viewModel = ClassFactory.GetInstance<IPurchasePaymentBillDetailViewModel>();
            viewModel.DetailViewModelMode = DetailViewModelMode.New;
            // Results that are not a PurchasePaymentBillInfo, such as null on cancel, change
            // nothing. A saved payment reloads the related entities and tells the list its
            // payments changed.
            viewModel.Init(payment, o =>
            {
                PurchasePaymentBillInfo info = o as PurchasePaymentBillInfo;
                if (info == null) return;
                LoadRelativeEntity(this.CurrentInfo, null);
                ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().NotifyPaymentListChanged();
            });

            ((IAllActiveScreenViewModel)this.ContainerViewModel).ActivateItem2(viewModel);
            // The payment screen is activated through IAllActiveScreenViewModel.ActivateItem2 and
            // then shown in the container's selection area.
            this.ContainerViewModel.OpenSelectionContentControl();
        }

        [AuthorityAttribute(Module = ModuleAuthority.ModifyPurchaseOrderBill)]
        public void NewInvoice()
        {
            // Mirrors NewPayment with an invoice built from the current order and the invoice-list
            // notification.
            PurchaseInvoiceBillInfo invoice = new PurchaseInvoiceBillInfo(this.CurrentInfo);

            IPurchaseInvoiceBillDetailViewModel viewModel = ClassFactory.GetInstance<IPurchaseInvoiceBillDetailViewModel>();
            viewModel.DetailViewModelMode = DetailViewModelMode.New;
            viewModel.Init(invoice, o =>
            {
                PurchaseInvoiceBillInfo info = o as PurchaseInvoiceBillInfo;
                if (info == null) return;
                LoadRelativeEntity(this.CurrentInfo, null);
                ClassFactory.GetInstance<IPurchaseOrderBillListManagerViewModel>().NotifyInvoiceListChanged();
            });

            ((IAllActiveScreenViewModel)this.ContainerViewModel).ActivateItem2(viewModel);
            this.ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// 打印预览
        /// </summary>
        public void PrintPreview()
        {
            // Both locals are set inside the request function and read in the response callback.
            // This relies on the function finishing before the callback runs.
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplier = null;
            this.QuabevoRequest(() =>
            {
                QuabevoCustomPropListResponse resp = QuabevoRequestInfo.QuabevoCustomerPropRequestInfo.GetList();
                customerProps = resp.Infos;
                // The supplier is only fetched when FK_SUPPLIER_NO is non-empty; otherwise null
                // goes to the data fill.
                if (this.CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                {
                    QuabevoSupplierDetailResponse supplierInfo = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetail(this.CurrentInfo.FK_SUPPLIER_NO);
                    supplier = supplierInfo.Info;
                }
                // The value returned here is the response passed to the callback below; the other
                // two results reach it only through the captured locals.
                return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.GetList(ModuleType.PurchaseOrderBill);
            }, response =>
            {
                response.SaftyInvoke<QuabevoCustomPrintListResponse>(quabevoResponse =>
                {
                    IList<PrintTemplateInfo> tempLists = quabevoResponse.Infos;
                    PrintTemplateInfo printTemplate = null;
                    // Without VIP info, or with VIP not opened or expired, the first IsDefault
                    // template is used. An active VIP gets the first IsCustomDefault template
                    // instead.
                    VipPrintAuthAttribute au = new VipPrintAuthAttribute();
                    var vipInfo = au.GetVipInfo();
                    if (vipInfo == null || vipInfo.VipState == VipState.NOT_OPEN || vipInfo.VipState == VipState.EXPIRED)
                    {
                        printTemplate = tempLists.FirstOrDefault(x => x.IsDefault == true);
                    }
                    else
                    {
                        printTemplate = tempLists.FirstOrDefault(x => x.IsCustomDefault == true);
                    }
                    if (printTemplate == null)
                    {
                        // When neither flag matches, the first template in the list is taken,
                        // which needs at least one template.
                        printTemplate = tempLists[0];
                    }
                    this.QuabevoRequest(() =>
                    {
                        // The second request downloads the chosen template's bytes by Id.
                        return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
                    }, response1 =>
                    {
                        response1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                        {
                            byte[] data = quabevoResponse1.Data;
                            // ExportExcelAction points at the parameterless ExportExcel, so
                            // exporting from the preview goes through the first-template path
                            // rather than the template previewed here.
                            PrintBuilder printBuilder = new PrintBuilder(printTemplate, data, this.SelfView, new PurchaseOrderBillPrintDataFill<PurchaseOrderBillInfo>(this.CurrentInfo, supplier, customerProps, this.MessagePopUpPanel))
                            {
                                ExportExcelAction = ExportExcel
                            };
                            // The preview result drives what follows: null ends the flow, true
                            // opens AddTemplate, and false copies the builder's current template
                            // through CopyTemplate.
                            bool? preview = printBuilder.PrintPreview(null);
                            if (preview != null)
                            {
                                if (preview == true)
                                {
                                    this.AddTemplate();
                                }
                                else
                                {
                                    CopyTemplate(printBuilder.PrintTemplate);
                                }
                            };
                        });
                    });
                });
            });
        }

        /// <summary>
        /// Unlike PrintPreview, this asks the server for a template to be created (WillNew) and
        /// then downloads it by the returned Id.
        /// </summary>
        [VipPrintAuthAttribute]
        public void AddTemplate()
        {
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplier = null;
            this.QuabevoRequest(() =>
            {
                QuabevoCustomPropListResponse resp = QuabevoRequestInfo.QuabevoCustomerPropRequestInfo.GetList();
                customerProps = resp.Infos;
                if (this.CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                {
                    QuabevoSupplierDetailResponse supplierInfo = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetail(this.CurrentInfo.FK_SUPPLIER_NO);
                    supplier = supplierInfo.Info;
                }
                // The WillNew response is read below as a QuabevoCustomPrintDetailResponse
                // carrying a single template.
                return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.WillNew(ModuleType.PurchaseOrderBill);
            }, response =>
            {
                response.SaftyInvoke<QuabevoCustomPrintDetailResponse>(quabevoResponse =>
                {
                    PrintTemplateInfo printTemplate = quabevoResponse.Info;
                    this.QuabevoRequest(() =>
                    {
                        return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
                    }, response1 =>
                    {
                        response1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                        {
                            byte[] data = quabevoResponse1.Data;
                            var printDataFill = new PurchaseOrderBillPrintDataFill<PurchaseOrderBillInfo>(this.CurrentInfo, supplier, customerProps, this.MessagePopUpPanel);
                            // The template is marked IsNew before the editing dialog sees it.
                            printTemplate.IsNew = true;
                            var customOutPutDialogueView = new CustomOutPutDialogueView(printTemplate, printDataFill, data);
                            customOutPutDialogueView.Owner = this.SelfView;
                            // The blur is applied only while the modal dialog is open and is reset
                            // right after ShowDialog returns, whatever the result.
                            ViewManager.ApplyBlurEffect();
                            var dialogResult = customOutPutDialogueView.ShowDialog();
                            ViewManager.ResetWindowEffect();
                            // Closing or cancelling the dialog ends the flow without a preview.
                            if (!dialogResult.HasValue || dialogResult.Value == false) return;

                            // The builder uses the dialog's _printTemplate, the edited one, not
                            // the template that was passed in.
                            var builder = new PrintBuilder(customOutPutDialogueView._printTemplate, data, this.SelfView, printDataFill);
                            var preview = builder.PrintPreview(ScreenViewModel.GetLanguageValue("SaveSuccessfullyAndThisIsPrintPreviewPageMsg"));
                            if (preview != null)
                            {
                                if (preview == true)
                                {
                                    // Choosing to add again from this preview restarts AddTemplate
                                    // with fresh requests, so the add and copy flows can repeat as
                                    // long as the user keeps choosing.
                                    this.AddTemplate();
                                }
                                else
                                {
                                    CopyTemplate(builder.PrintTemplate);
                                }
                            }
                        });
                    });
                });
            });
        }

        [VipPrintAuthAttribute]
        private void CopyTemplate(PrintTemplateInfo printTemplate)
        {
            // A null template or an Id of 0 stops here, so nothing is downloaded for a template
            // that has no server Id.
            if (printTemplate == null || printTemplate.Id == 0) return;
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplier = null;
            this.QuabevoRequest(() =>
            {
                QuabevoCustomPropListResponse resp = QuabevoRequestInfo.QuabevoCustomerPropRequestInfo.GetList();
                customerProps = resp.Infos;
                if (this.CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                {
                    QuabevoSupplierDetailResponse supplierInfo = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetail(this.CurrentInfo.FK_SUPPLIER_NO);
                    supplier = supplierInfo.Info;
                }
                // Unlike AddTemplate, the first request downloads the existing template directly,
                // so one round trip is enough.
                return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
            }, response =>
            {
                response.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                {
                    byte[] data = quabevoResponse1.Data;
                    var printDataFill = new PurchaseOrderBillPrintDataFill<PurchaseOrderBillInfo>(this.CurrentInfo, supplier, customerProps, this.MessagePopUpPanel);
                    // The existing template is marked IsNew so the dialog handles it as a new
                    // template built from this one.
                    printTemplate.IsNew = true;
                    var customOutPutDialogueView = new CustomOutPutDialogueView(printTemplate, printDataFill, data);
                    customOutPutDialogueView.Owner = this.SelfView;
                    ViewManager.ApplyBlurEffect();
                    var dialogResult = customOutPutDialogueView.ShowDialog();
                    ViewManager.ResetWindowEffect();
                    if (!dialogResult.HasValue || dialogResult.Value == false) return;

                    // As in AddTemplate, the preview is built from the template the dialog
                    // returns.
                    var builder = new PrintBuilder(customOutPutDialogueView._printTemplate, data, this.SelfView, printDataFill);
                    var preview = builder.PrintPreview(ScreenViewModel.GetLanguageValue("SaveSuccessfullyAndThisIsPrintPreviewPageMsg"));
                    if (preview != null)
                    {
                        if (preview == true)
                        {
                            this.AddTemplate();
                        }
                        else
                        {
                            // A false result copies again, using the template the current builder
                            // holds.
                            CopyTemplate(builder.PrintTemplate);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        public void ExportExcel()
        {
            ExportExcel((printBuilder) =>
            {
                // The title gets BillCustomNo as argument 0 and today's date as eight yyyyMMdd
                // digits as argument 1.
                string title = string.Format(ScreenViewModel.GetLanguageValue("PurchaseOrderCodeTitle"), this.CurrentInfo.BillCustomNo, DateTime.Now.ToString("yyyyMMdd"));
                //将spreadSheet的数据生成文件
                printBuilder.ExportExcel(title);
            });
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        public void ExportExcel(Action<PrintBuilder> action)
        {
            // A null template means the first template in the server list is used.
            ExportExcel(action, null);
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        private void ExportExcel(Action<PrintBuilder> action, PrintTemplateInfo template)
        {
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplier = null;
            this.QuabevoRequest(() =>
            {
                QuabevoCustomPropListResponse resp = QuabevoRequestInfo.QuabevoCustomerPropRequestInfo.GetList();
                customerProps = resp.Infos;
                if (this.CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                {
                    QuabevoSupplierDetailResponse supplierInfo = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetail(this.CurrentInfo.FK_SUPPLIER_NO);
                    supplier = supplierInfo.Info;
                }
                // Fetches the template list even when a template is given, because the same
                // request also supplies the properties and supplier.
                return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.GetList(ModuleType.PurchaseOrderBill);
            }, ar =>
            {
                ar.SaftyInvoke<QuabevoCustomPrintListResponse>(quabevoResponse =>
                {
                    IList<PrintTemplateInfo> tempLists = quabevoResponse.Infos;
                    // Export uses the given template, or else the first template in the list, not
                    // the default chosen for preview; the fallback needs at least one template.
                    PrintTemplateInfo printTemplate = template ?? tempLists[0];
                    this.QuabevoRequest(() =>
                    {
                        return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
                    }, ar1 =>
                    {
                        ar1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                        {
                            byte[] data = quabevoResponse1.Data;
                            PrintBuilder printBuilder = new PrintBuilder(printTemplate, data, this.SelfView, new PurchaseOrderBillPrintDataFill<PurchaseOrderBillInfo>(this.CurrentInfo, supplier, customerProps, this.MessagePopUpPanel));
                            // The spreadsheet is loaded before the action runs, so callers can
                            // export or save straight away.
                            printBuilder.LoadspreadSheet();
                            action.Invoke(printBuilder);
                        });
                    });
                });
            });
        }

        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="file"></param>
        private void StartProcess(string file)
        {
            // With UseShellExecute the path opens in whatever application the shell associates
            // with it; Process.Start is not awaited.
            ProcessStartInfo info = new ProcessStartInfo();

            info.UseShellExecute = true;
            info.CreateNoWindow = true;
            info.FileName = file;

            Process.Start(info);
        }

        public string ExportOrderExcelName
        {
            get
            {
                // The extension follows the installed spreadsheet version: .xls for 2003 or older,
                // .xlsx otherwise. SendSupplierInfo uses the result as a format string with the
                // bill number as argument 0.
                if (PrintBuilder.GetIsOffice2003OrOlder())
                {
                    return ScreenViewModel.GetLanguageValue("PurchaseOrderExcelTitle") + DateTime.Now.ToString("yyyyMMdd") + ".xls";
                }
                else
                {
                    return ScreenViewModel.GetLanguageValue("PurchaseOrderExcelTitle") + DateTime.Now.ToString("yyyyMMdd") + ".xlsx";
                }
            }
        }

        /// <summary>
        /// 发送单据到供应商
        /// </summary>
        public void SendEmailToSupplier()
        {
            if (this.CurrentInfo == null) { return; }

            // When the order already has a linked warehouse entry, the user must confirm; Cancel
            // ends the send.
            if (this.CurrentInfo.HasRelationEnterWare)
            {
                if (MessageDialogView.ShowWarning(this.SelfView, "DoOrNotSentAfterEnterReferencedMsg", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                {
                    return;
                }
            }

            // The send info is converted from the order before the confirmation view opens, so
            // edits there act on this copy.
            QuabevoSendToSupplierInfo quabevoSendToSupplierInfo = QuabevoSendToSupplierInfo.Convert(this.CurrentInfo);

            IConfirmEmailViewModel view = ClassFactory.GetInstance<IConfirmEmailViewModel>();
            // The confirmation view returns the edited send info. Any result that is not a
            // QuabevoSendToSupplierInfo ends without sending.
            view.Init(quabevoSendToSupplierInfo, p =>
            {
                QuabevoSendToSupplierInfo info = p as QuabevoSendToSupplierInfo;
                if (info == null) return;
                SendSupplierInfo(info);
            });
            // The window opens only after Init has set the callback, so a confirm always reaches
            // SendSupplierInfo.
            view.ShowWindow(this.CurrentInfo);
        }

        public void SendSupplierInfo(QuabevoSendToSupplierInfo quabevoSendToSupplierInfo)
        {
            if (this.CurrentInfo == null) { return; }
            // A template is required because the export below uses it instead of the first
            // template in the list.
            if (quabevoSendToSupplierInfo.Template == null) { return; }

            //备注导出excel时就保存模板时的名称，暂时修改为模板名称
            quabevoSendToSupplierInfo.Template.TemplateName = quabevoSendToSupplierInfo.Template.TemplateName;
            ExportExcel((printBuilder) =>
            {
                // Saving tries three names in order: the custom bill number, then BillNo, then the
                // current long time string. Only a failure of the third attempt escapes this
                // block.
                string fileName = string.Format(ExportOrderExcelName, this.CurrentInfo.BillCustomNo);//后缀名        
                string path = UrlHelper.TempDocumentPath + fileName;
                try
                {
                    printBuilder.SaveFile(path);
                }
                catch (Exception)
                {
                    try
                    {
                        fileName = string.Format(ExportOrderExcelName, this.CurrentInfo.BillNo);//后缀名        
                        path = UrlHelper.TempDocumentPath + fileName;
                        printBuilder.SaveFile(path);
                    }
                    catch
                    {
                        fileName = System.DateTime.Now.ToLongTimeString();               
                        path = UrlHelper.TempDocumentPath + fileName;
                        printBuilder.SaveFile(path);
                    }                    
                }

                // Existence is checked after saving, since a save that throws nothing can still
                // leave no file behind.
                if (File.Exists(path) == false)
                {
                    MessageDialogView.ShowWarning(this.SelfView, "Message_FileNotFound!");
                    return;
                }
                byte[] bytes;
                try
                {
                    // An IOException while reading is logged on a background task, and the user is
                    // warned that the file is in use. Other exception types are not caught here.
                    bytes = FileHelper.GetBytes(path);
                }
                catch (IOException ex)
                {
                    WpfTask.FactoryStartNew(() => LogHelper.WriteExceptionToLog(ex, null, "导入导出异常", false));
                    MessageDialogView.ShowWarning(this.SelfView, "Message_FileReferenced!");
                    return;
                }


                // The file name and bytes are sent together with the edited send info; "Submiting"
                // is the busy text shown while the request runs.
                this.QuabevoRequest(() => QuabevoRequestInfo.QuabevoPurchaseOrderRequestInfo.SendEmail(quabevoSendToSupplierInfo, fileName, bytes), ar =>
                {
                    // Any non-null response counts as a successful send.
                    if (ar != null)
                    {
                        MessageDialogView.ShowDialog(
                            this.SelfView,
                            "EmailSendSuccessfullyMsg",
                            MessageDialogButton.OK,
                            MessageDialogImage.Information);
                        return;
                    }

                    // On failure the Cancel button carries the ReSend label, so Cancel means "send
                    // again" and OK means give up.
                    MessageDialogResult result =
                            MessageDialogView.ShowDialog(
                            this.SelfView,
                            "EmailSendFailMsg",
                            ScreenViewModel.GetLanguageValue("PromptingMessage"),
                            MessageDialogButton.OKCancel,
                            MessageDialogImage.Warning,
                            ScreenViewModel.GetLanguageValue("Ok"),
                            ScreenViewModel.GetLanguageValue("ReSend"),
                            null,
                            null,
                            CloseWindowCommand.Cancel,
                            false,
                             "不再提示", false);
                    if (result == MessageDialogResult.Cancel)
                    {
                        // A resend goes through the whole method again: the file is re-exported
                        // and re-read, then the request is repeated, with no limit on attempts.
                        SendSupplierInfo(quabevoSendToSupplierInfo);
                    }
                }, null, ScreenViewModel.GetLanguageValue("Submiting"));
            }, quabevoSendToSupplierInfo.Template);
        }

        /// <summary>
        /// VIP用户短信提醒
        /// </summary>
        public void SendMessage()
        {
            // Each SMS precondition failure returns after its dialog; the VIP check only runs when
            // the order has a contact name and a valid mobile number.
            if (this.CurrentInfo == null)
            {
                MessageDialogEx.ShowWarning(this.SelfView, "当前查看的信息存在异常，暂不支持短信提醒", MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                return;
            }

            if (this.CurrentInfo.SupplierContacterName.IsNullOrEmpty() || this.CurrentInfo.SupplierTelNo.IsNullOrEmpty())
            {
                var r = MessageDialogEx.ShowWarning(this.SelfView, "请先填写采购订单的联系人和联系电话", MessageBoxButton.OKCancel, "确定", "取消", "DefaultMessageDialogExStyle");
                if (r == MessageBoxResult.OK)
                {
                    // OK opens the edit screen so the missing contact data can be entered.
                    this.Modify();
                }
                return;
            }

            // The pattern needs exactly eleven digits starting with 1. An 11-digit number
            // beginning with 1 passes, while a 10-digit number, one with spaces, or one with a
            // leading + fails.
            if (!Regex.IsMatch(this.CurrentInfo.SupplierTelNo, "^1[0-9]{10}$"))
            {
                var r = MessageDialogEx.ShowWarning(this.SelfView, "联系电话必须是手机号", MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                if (r == MessageBoxResult.OK)
                {
                    this.Modify();
                }
                return;
            }

            // Eligibility is decided by the server's SMS VIP info, not by any local flag.
            this.QuabevoRequest(() => QuabevoRequestInfo.QuabevoSendMessageRequestInfo.CheckVip(), (x) =>
            {
                x.SaftyInvoke<QuabevoSMSVipInfoResponse>((response) =>
                {
                    SMSVipInfo smsVipInfo = response.SMSVipInfo;

                    // The order is refused when the info is null, the state is expired or not
                    // opened, or VipWarehouseQuantity is below 1, for example 0.
                    if (smsVipInfo == null || smsVipInfo.VipState == VipState.EXPIRED || smsVipInfo.VipState == VipState.NOT_OPEN || smsVipInfo.VipWarehouseQuantity < 1)
                    {
                        // CreateVipMess runs on a background task only for null or expired info.
                        // The not-opened and zero-quantity cases just show the dialog.
                        if (smsVipInfo == null || smsVipInfo.VipState == VipState.EXPIRED)
                        {
                            WpfTask.FactoryStartNew(() =>
                            {
                                QuabevoRequestInfo.QuabevoSendMessageRequestInfo.CreateVipMess();
                            });
                        }
                        MessageDialogResultEx result = MessageDialogView.ShowDialogEx(this.SelfView, "短信提醒VIP服务未开通或已到期，请联系客服400-000-0000(转1) 或 致电13800000000", MessageDialogButton.OK, MessageDialogImage.Warning, ScreenViewModel.GetLanguageValue("RenewNow"), null, ScreenViewModel.GetLanguageValue("PromptingMessage"), CloseWindowCommand.Cancel);
                        // The dialog's OK button carries the renew label; choosing it opens the
                        // support chat link.
                        if (result == MessageDialogResultEx.OK)
                        {
                            this.OpenQQ();
                        }
                    }
                    else
                    {
                        // The message info is built from the current order and handed to the
                        // send-message view, which reports success with a non-null result.
                        OrderSendMessageInfo orderSendMessageInfo = new OrderSendMessageInfo(this.CurrentInfo);
                        IPurchaseSendMessageViewModel purchaseSendMessageViewModel = ClassFactory.GetInstance<IPurchaseSendMessageViewModel>();
                        purchaseSendMessageViewModel.Init(orderSendMessageInfo, obj =>
                        {
                            if (obj != null)
                            {
                                this.MessagePopUpPanel.Show("操作成功");
                            }
                        });
                        ((IAllActiveScreenViewModel)this.ContainerViewModel).ActivateItem2(purchaseSendMessageViewModel);
                        this.ContainerViewModel.OpenSelectionContentControl();
                    }
                });
            });
        }

        /// <summary>
        /// 我要提升工作效率
        /// </summary>
        public void OpenOperateHelp()
        {
            // Opens a fixed help page in the default browser.
            HttpHelper.OpenUrl("http://www.vendor.example/info/assfaq/63179.htm");
        }

        #region 按钮可用属性

        /// <summary>
        /// 修改按钮可用属性
        /// </summary>
        public bool CanModify { get; set; }

        /// <summary>
        /// 删除按钮可用属性
        /// </summary>
        public bool CanDelete { get; set; }

        /// <summary>
        /// 复制按钮可用属性
        /// </summary>
        public bool CanCopy { get; set; }

        /// <summary>
        /// 新增按钮可用属性
        /// </summary>
        public bool CanNew { get; set; }

        /// <summary>
        /// 快捷入库按钮可用属性
        /// </summary>
        public bool CanQuickDelivery { get; set; }

        /// <summary>
        /// 新增付款按钮可用属性
        /// </summary>
        public bool CanNewPayment { get; set; }

        /// <summary>
        /// 新增入库按钮可用属性
        /// </summary>
        public bool CanNewInvoice { get; set; }

        /// <summary>
        /// 通知按钮是否可用
        /// </summary>
        private void NotifyButtonEnabled()
        {
            // With no order loaded the flags keep their previous values.
            if (this.CurrentInfo == null) { return; }
            switch (this.CurrentInfo.InterchangeStatus)
            {
                // Status 1 allows only Copy and New.
                case 1:
                    CanModify = false;
                    CanDelete = false;
                    CanCopy = true;
                    CanNew = true;
                    CanQuickDelivery = false;
                    CanNewPayment = false;
                    CanNewInvoice = false;
                    break;
                // Status 2 allows everything except Modify and Delete.
                case 2:
                    CanModify = false;
                    CanDelete = false;
                    CanCopy = true;
                    CanNew = true;
                    CanQuickDelivery = true;
                    CanNewPayment = true;
                    CanNewInvoice = true;
                    break;
                // Status 3 allows Delete, Copy and New.
                case 3:
                    CanModify = false;
                    CanDelete = true;
                    CanCopy = true;
                    CanNew = true;
                    CanQuickDelivery = false;
                    CanNewPayment = false;
                    CanNewInvoice = false;
                    break;
                // Any other status, including 0, enables all seven actions. Whenever an order is
                // loaded, Copy and New are enabled in every case.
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
            // The flags are plain auto-properties that raise nothing themselves, so each one is
            // announced here after being set.
            this.NotifyOfPropertyChange(() => this.CanModify);
            this.NotifyOfPropertyChange(() => this.CanDelete);
            this.NotifyOfPropertyChange(() => this.CanCopy);
            this.NotifyOfPropertyChange(() => this.CanNew);
            this.NotifyOfPropertyChange(() => this.CanQuickDelivery);
            this.NotifyOfPropertyChange(() => this.CanNewPayment);
            this.NotifyOfPropertyChange(() => this.CanNewInvoice);
        }

        /// <summary>
        /// 发送给供应商按钮是否显示
        /// </summary>
        public bool IsHiddenSendSupplier
        {
            get
            {
                // Send-to-supplier is offered only for a loaded order with status 0 and no linked
                // warehouse, payment or invoice record.
                return    //当前订单为空, 有付款单或者入库单, 或者订单已发送时, 隐藏发送给供应商按钮
                             CurrentInfo == null
                             || CurrentInfo.HasWarePaymentInvoiceBusinessFlag
                             || CurrentInfo.InterchangeStatus != 0;
            }
        }

        /// <summary>
        /// 取消订单按钮是否显示
        /// </summary>
        public bool IsHiddenCancelOrder
        {
            get
            {
                // Cancel is offered only for a loaded order without those linked records whose
                // status is neither 0 nor 3, for example 1 or 2.
                return
                             CurrentInfo == null ||
                             CurrentInfo.HasWarePaymentInvoiceBusinessFlag
                             || CurrentInfo.InterchangeStatus == 0
                             || CurrentInfo.InterchangeStatus == 3;
            }
        }

        /// <summary>
        /// 订单记录按钮是否显示
        /// </summary>
        public bool IsHiddenOrderLog
        {
            get
            {
                // The order log is offered for any loaded order whose status is not 0.
                return CurrentInfo == null ||
                    CurrentInfo.InterchangeStatus == 0;
            }
        }


        /// <summary>
        /// 通知按钮是否可用
        /// </summary>
        private void NotifyButtonVisble()
        {
            // Only the send and cancel flags are raised here; IsHiddenOrderLog is not.
            this.NotifyOfPropertyChange(() => this.IsHiddenSendSupplier);
            this.NotifyOfPropertyChange(() => this.IsHiddenCancelOrder);
        }
        #endregion

        /// <summary>
        /// 发送给供应商
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.ModifyPurchaseOrderBill)]
        public void SendToSupplier()
        {
            // The order must be loaded and the supplier must be bound both ways before anything is
            // sent.
            if (this.CurrentInfo == null) { return; }

            //判断是否可以进行发送给供应商
            if (this.CurrentInfo.SupplierTwoWayBindFlag != BindTwoWay.TwoWay)
            {
                MessageDialogView.ShowWarning(this.SelfView, "和该供应商互相绑定易商账号即可发送，详询客服：13800000000（微信同号）。");
                return;
            }

            // The server call takes only BillNo. Afterwards LoadReadOnlyInfo reloads the order so
            // the screen reflects its new state.
            this.QuabevoRequest(() => QuabevoRequestInfo.QuabevoPurchaseOrderRequestInfo.SendToSupplier(this.CurrentInfo.BillNo), x =>
            {
                this.MessagePopUpPanel.Show("SendSuccessfullyMsg");
                LoadReadOnlyInfo(this.CurrentInfo);
            });
        }

        /// <summary>
        /// 取消订单
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.ModifyPurchaseOrderBill)]
        public void CancelOrder()
        {
            if (this.CurrentInfo == null) { return; }

            // The cause view reports the entered text through the confirm action set below.
            ICancelReceiveOrderCauseViewModel vm = ClassFactory.GetInstance<ICancelReceiveOrderCauseViewModel>();

            vm.SetConfirmAction(causeText =>
            {
                // An empty cause only closes the child view. A non-empty cause closes it first,
                // then sends the cancel request with BillNo and the cause.
                if (!causeText.IsNullOrEmpty())
                {
                    this.CloseChildView();

                    this.QuabevoRequest(() => QuabevoRequestInfo.QuabevoPurchaseOrderRequestInfo.CancelOrder(this.CurrentInfo.BillNo, causeText), x =>
                    {
                        this.MessagePopUpPanel.Show("CancelSuccessfullyMsg");
                        // The order reloads after cancelling so the changed status reaches the
                        // buttons.
                        LoadReadOnlyInfo(this.CurrentInfo);
                    });
                }
                else
                {
                    this.CloseChildView();
                }
            });

            // The cause view is activated before _childView is set to Normal.
            ActivateItem(vm);
            _childView.WindowState = ChildViewState.Normal;
        }

        /// <summary>
        /// 知晓详情
        /// </summary>
        [AuthorityAttribute(Module = ModuleAuthority.ReadPurchaseOrderBill)]
        public void OpenOrderLog()
        {
            if (this.CurrentInfo == null) { return; }

            IOrderLogViewModel viewModel = ClassFactory.GetInstance<IOrderLogViewModel>();
            // A null log list is replaced by an empty one, so the log view always gets a list.
            viewModel.Init(this.CurrentInfo.OrderLogInfos ?? new List<OrderLogInfo>());
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Normal;
        }

        /// <summary>
        /// 打开客服QQ对话（续费VIP服务）
        /// </summary>
        private void OpenQQ()
        {
            // Opens a fixed support chat link in the browser; SendMessage calls it from the
            // renewal dialog.
            HttpHelper.OpenUrl("http://wpa.qq.com/msgrd?v=3&uin=100000001&site=qq&menu=yes");
        }

        /// <summary>
        /// 打开单商品选择子视图
        /// </summary>
        /// <param name="prodInfoOfBill"></param>
        [AuthorityAttribute(Module = ModuleAuthority.ReadProduct)]
        public void OpenProductSingleSelectionChildView(ProdInfoOfPurchaseOrder prodInfoOfBill)
        {
            //因为ProdInfoOfPurchaseOrder达不到再呈现ProdInfoOfBill的要求
            base.OpenProductSingleSelectionChildView(prodInfoOfBill, this.CurrentInfo.FK_SUPPLIER_NO);
        }
    }
}
