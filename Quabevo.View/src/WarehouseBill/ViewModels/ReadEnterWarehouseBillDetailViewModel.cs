/*
 * Read-only detail view model for a warehouse entry bill. It shows a header image for the approval
 * status, and checks web data, bill limits and unfinished stock checks before opening the editable
 * detail view for modify, new or copy. The print, template and Excel commands each chain two
 * server requests through QuabevoRequest. The first loads the custom properties and, for purchase
 * or return bills, the supplier or customer, and picks a print module type; the second downloads
 * the chosen template's model data. That data goes with an EnterWarehouseBillPrintDataFill into a
 * PrintBuilder. Each preview result leads into AddTemplate or CopyTemplate, so a user can go
 * through several rounds of template editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.Container;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Module.Bill.Base.Authority;
using System.Windows;
using Quabevo.Data.Entity.Warehouse;
using System.Windows.Controls;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Module.CustomOutPut.Views;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;
using Quabevo.View.PrintData;
using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// Inherits the editable entry-bill detail view model but runs it read-only; edits go to a
    /// separate IEnterWarehouseBillDetailViewModel opened through ViewManager.
    /// </summary>
    internal class ReadEnterWarehouseBillDetailViewModel : EnterWarehouseBillDetailViewModel, IReadEnterWarehouseBillDetailViewModel
    {
        List<CustomPropInfo> PropInfos;
        /// <summary>
        /// Template chosen by ExportExcel, kept so the download callback and the PrintBuilder use
        /// the same list entry; each export overwrites it.
        /// </summary>
        private PrintTemplateInfo _printTemplate;
        /// <summary>
        /// Pack URI into the theme assembly's bill image folder; for example an approved bill gives
        /// the folder plus approve_approved.png. The result is null when IsApprove is false or the
        /// status is none of the four listed.
        /// </summary>
        public virtual string HeaderImage
        {
            get
            {
                string url = "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/";
                if (IsApprove)
                {
                    switch (CurrentInfo.ApproveStatus)
                    {
                        case ApproveStatus.Waiting:
                            return url + "approve_waiting.png";
                        case ApproveStatus.Checking:
                            return url + "approve_checking.png";
                        case ApproveStatus.Rejected:
                            return url + "approve_rejected.png";
                        case ApproveStatus.Approved:
                            return url + "approve_approved.png";
                        default:
                            return null;
                    }
                }
                return null;
            }
        }
        public ReadEnterWarehouseBillDetailViewModel()
            : base()
        {
            // Set after the base constructor has run, so this instance runs in ReadOnly mode.
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        public override void InitRead(object obj)
        {
            // A later call with a bill already loaded returns without reading again. The first
            // call takes the list manager's InfoCollectionView before the base reads obj.
            if (CurrentInfo != null)
            {
                return;
            }
            InfoCollectionView = ClassFactory.GetInstance<IEnterWarehouseBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }
        /// <summary>
        /// Replaces the base notification without calling it and raises a change only for
        /// HeaderImage, whose value follows CurrentInfo's approval status.
        /// </summary>
        public override void NotifyCurrentChanged()
        {
            NotifyOfPropertyChange(() => HeaderImage);
        }
        [Authority(Module = ModuleAuthority.WarehouseBillModify)]
        public override void Modify()
        {
            // Bills that come from web data or have a web bill type cannot be changed here; both
            // cases show the same web dialog and stop.
            if (CurrentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }
            if (CurrentInfo.IsWebBillType)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }

            // The edit runs only inside the IsCheckBillFinished callback. Bills created from a
            // stock check or an allocation only get a warning; any other entry type opens the
            // detail view in Modify mode with the current bill.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                if (CurrentInfo.EnterType == EnterType.EnterFromCheck)
                {
                    MessageDialogView.ShowWarning(SelfView, "EnterBillFromCheckMsg", MessageDialogButton.OK);
                    return;
                }
                if (CurrentInfo.EnterType == EnterType.EnterFromAllocate)
                {
                    MessageDialogView.ShowWarning(SelfView, "EnterBillFromAllocateMsg", MessageDialogButton.OK);
                    return;
                }
                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.Modify, CurrentInfo);
            });
        }
        [Authority(Module = ModuleAuthority.WarehouseBillNew)]
        public void New()
        {
            // Returns early when IsOverLimit reports the Bill module limit as reached.
            if (IsOverLimit(QuabevoRequestInfo.QuabevoCheckLimitRequestInfo.ParamModule.Bill))
            {
                return;
            }
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                // The custom serial-number setting is offered before the empty New-mode view
                // opens.
                ViewHelper.ShowCustomSerialNumSettingOnce();
                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New);

            });
        }
        [Authority(Module = ModuleAuthority.WarehouseBillNew)]
        public override void Copy()
        {

            // Same web checks as Modify, followed by the bill-limit check from New, because a copy
            // creates a new bill.
            if (CurrentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }
            if (CurrentInfo.IsWebBillType)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }
            if (IsOverLimit(QuabevoRequestInfo.QuabevoCheckLimitRequestInfo.ParamModule.Bill))
            {
                return;
            }
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                ViewHelper.ShowCustomSerialNumSettingOnce();
                // CopyFromBase reaches the inherited Copy, since calling Copy here would re-enter
                // this override. The base copy runs before the New-mode view opens with
                // CurrentInfo.
                CopyFromBase();
                ViewManager.ShowDetail<IEnterWarehouseBillDetailViewModel>(DetailViewModelMode.New, CurrentInfo);
            });
        }

        public void PrintPreview()
        {
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplierInfo = null;
            CustomerInfo customerInfo = null;
            // This request function writes customerProps, supplierInfo and customerInfo, which the
            // result callbacks below read. PurchaseEnter gives WarehouseInStandard and loads the
            // supplier when FK_SUPPLIER_NO is set; Return gives WarehouseInReturn and loads the
            // customer when FK_CUSTOMER_NO is set. Any other entry type gives WarehouseInOther and
            // leaves both null.
            this.QuabevoRequest(() =>
            {
                var response = QuabevoRequestInfo.QuabevoCustomerPropRequestInfo.GetList();
                customerProps = response.Infos;
                ModuleType moduleType;
                switch (CurrentInfo.EnterType)
                {
                    case EnterType.PurchaseEnter:
                        moduleType = ModuleType.WarehouseInStandard;
                        if (CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                        {
                            var supplierResponse = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetail(CurrentInfo.FK_SUPPLIER_NO);
                            supplierInfo = supplierResponse.Info;
                        }
                        break;
                    case EnterType.Return:
                        moduleType = ModuleType.WarehouseInReturn;
                        if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                        {
                            var customerResponse = QuabevoRequestInfo.QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                            customerInfo = customerResponse.Data.Info;
                        }
                        break;
                    default:
                        moduleType = ModuleType.WarehouseInOther;
                        break;
                }
                return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.GetList(moduleType);
            }, ar =>
            {

                ar.SaftyInvoke<QuabevoCustomPrintListResponse>(quabevoResponse =>
                {
                    var list = quabevoResponse.Infos;
                    PrintTemplateInfo printTemplate = null;
                    VipPrintAuthAttribute disenableAttr = new VipPrintAuthAttribute();
                    VipSimpleInfo vipInfo = disenableAttr.GetVipInfo();
                    // With no VIP info, or with an expired or unopened VIP state, the system
                    // default (IsDefault) is used; otherwise the user's custom default
                    // (IsCustomDefault) is used.
                    if (vipInfo == null || vipInfo.VipState == VipState.EXPIRED ||
                        vipInfo.VipState == VipState.NOT_OPEN)
                    {
                        printTemplate = list.FirstOrDefault(x => x.IsDefault);
                    }
                    else
                    {
                        printTemplate = list.FirstOrDefault(x => x.IsCustomDefault);
                    }

                    // When no template carries the flag that applies, the first one in the list is
                    // taken.
                    if (printTemplate == null)
                    {
                        printTemplate = list[0];
                    }
                    this.QuabevoRequest(() =>
                   {
                       return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
                   }, ar1 =>
                   {
                       ar1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                       {
                           var modelDatas = quabevoResponse1.Data;
                           // The data fill gets the bill plus the supplier, customer and custom
                           // properties that the first request loaded; a partner that was not
                           // looked up stays null.
                           IPrintDataFill dataFill = new EnterWarehouseBillPrintDataFill<EnterWarehouseBillInfo>(CurrentInfo, supplierInfo, customerInfo, customerProps, MessagePopUpPanel);
                           // ExportExcelAction sends an export started from the preview to
                           // ExportExcel, which runs its own requests again and picks the first
                           // template of the list.
                           var printBuilder = new PrintBuilder(printTemplate, modelDatas, SelfView, dataFill)
                           {
                               ExportExcelAction = ExportExcel
                           };

                           // The preview returns a nullable bool. Null ends the flow, true starts
                           // AddTemplate, and false opens CopyTemplate on the template the builder
                           // holds.
                           var result = printBuilder.PrintPreview(null);
                           if (result != null)
                           {
                               if (result.Value)
                               {
                                   AddTemplate();
                               }
                               else
                               {
                                   CopyTemplate(printBuilder.PrintTemplate);
                               }
                           }
                       });
                   });
                });

            });
        }
        /// <summary>
        /// Creates a blank template through WillNew for the bill's module type and lets the user
        /// design it in CustomOutPutDialogueView. It then previews the saved result. The module
        /// type and partner lookup are the same as in PrintPreview.
        /// </summary>
        [VipPrintAuth]
        public void AddTemplate()
        {
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplierInfo = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
            {
                var response = QuabevoRequestInfo.QuabevoCustomerPropRequestInfo.GetList();
                customerProps = response.Infos;
                ModuleType moduleType;
                switch (CurrentInfo.EnterType)
                {
                    case EnterType.PurchaseEnter:
                        moduleType = ModuleType.WarehouseInStandard;
                        if (CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                        {
                            var supplierResponse = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetail(CurrentInfo.FK_SUPPLIER_NO);
                            supplierInfo = supplierResponse.Info;
                        }
                        break;
                    case EnterType.Return:
                        moduleType = ModuleType.WarehouseInReturn;
                        if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                        {
                            var customerResponse = QuabevoRequestInfo.QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                            customerInfo = customerResponse.Data.Info;
                        }
                        break;
                    default:
                        moduleType = ModuleType.WarehouseInOther;
                        break;
                }
                return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.WillNew(moduleType);
            }, ar =>
            {
                ar.SaftyInvoke<QuabevoCustomPrintDetailResponse>(quabevoResponse =>
                {
                    var printTemplate = quabevoResponse.Info;
                    this.QuabevoRequest(() =>
                    {
                        return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
                    }, ar1 =>
                    {
                        ar1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                       {
                           var modelDatas = quabevoResponse1.Data;
                           var dataFill = new EnterWarehouseBillPrintDataFill<EnterWarehouseBillInfo>(CurrentInfo, supplierInfo, customerInfo, customerProps, MessagePopUpPanel);
                           // Marked new before the editor opens. The dialog is modal and owned by
                           // this view, and the window effect is applied only while it is shown.
                           printTemplate.IsNew = true;
                           var cView = new CustomOutPutDialogueView(printTemplate, dataFill, modelDatas);
                           cView.Owner = SelfView;
                           ViewManager.ApplyBlurEffect();
                           var dialogResult = cView.ShowDialog();
                           ViewManager.ResetWindowEffect();
                           if (dialogResult != true) return;//true修改成功，false修改取消

                           // Previews the template held by the dialog after editing, not the one
                           // first downloaded, and shows a save-success message. The result
                           // branches as in PrintPreview, so each round either opens another
                           // editor or ends on null.
                           var printBuilder = new PrintBuilder(cView._printTemplate, modelDatas, SelfView, dataFill);

                           var result = printBuilder.PrintPreview(GetLanguageValue("SaveSuccessfullyAndThisIsPrintPreviewPageMsg"));
                           if (result != null)
                           {
                               if (result.Value)
                               {
                                   AddTemplate();
                               }
                               else
                               {
                                   CopyTemplate(printBuilder.PrintTemplate);
                               }
                           }
                       });

                    });
                });
            });
        }
        /// <summary>
        /// Opens the template editor starting from an existing template. Returns at once for a null
        /// template or one with Id 0. Only the custom properties are loaded, so the data fill gets
        /// a null supplier and customer even for purchase or return bills. IsNew is set on the
        /// passed object itself.
        /// </summary>
        [VipPrintAuth]
        void CopyTemplate(PrintTemplateInfo printTemplate)
        {
            if (printTemplate == null || printTemplate.Id == 0)
            {
                return;
            }
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplierInfo = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
            {
                var response = QuabevoRequestInfo.QuabevoCustomerPropRequestInfo.GetList();
                customerProps = response.Infos;
                // The custom property list and the template download share one request, since the
                // module type is not needed here.
                return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
            }, ar =>
            {
                ar.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                {
                    var modelDatas = quabevoResponse1.Data;
                    var dataFill = new EnterWarehouseBillPrintDataFill<EnterWarehouseBillInfo>(CurrentInfo, supplierInfo, customerInfo, customerProps, MessagePopUpPanel);
                    printTemplate.IsNew = true;
                    var cView = new CustomOutPutDialogueView(printTemplate, dataFill, modelDatas);
                    cView.Owner = SelfView;
                    ViewManager.ApplyBlurEffect();
                    var dialogResult = cView.ShowDialog();
                    ViewManager.ResetWindowEffect();
                    if (dialogResult != true) return;//true修改成功，false修改取消

                    // Same ending as AddTemplate: preview the edited template, then branch on the
                    // nullable result, which can call CopyTemplate again.
                    var printBuilder = new PrintBuilder(cView._printTemplate, modelDatas, SelfView, dataFill);

                    var result = printBuilder.PrintPreview(GetLanguageValue("SaveSuccessfullyAndThisIsPrintPreviewPageMsg"));
                    if (result != null)
                    {
                        if (result.Value)
                        {
                            AddTemplate();
                        }
                        else
                        {
                            CopyTemplate(printBuilder.PrintTemplate);
                        }
                    }
                });
            });
        }
        /// <summary>
        /// Exports the current bill to Excel with the first template of its module type's list,
        /// whatever the default flags say. Partner and property loading match PrintPreview.
        /// </summary>
        public void ExportExcel()
        {
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplierInfo = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
            {
                var response = QuabevoRequestInfo.QuabevoCustomerPropRequestInfo.GetList();
                customerProps = response.Infos;
                ModuleType moduleType;
                switch (CurrentInfo.EnterType)
                {
                    case EnterType.PurchaseEnter:
                        moduleType = ModuleType.WarehouseInStandard;
                        if (CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                        {
                            var supplierResponse = QuabevoRequestInfo.QuabevoSupplierRequestInfo.GetDetail(CurrentInfo.FK_SUPPLIER_NO);
                            supplierInfo = supplierResponse.Info;
                        }
                        break;
                    case EnterType.Return:
                        moduleType = ModuleType.WarehouseInReturn;
                        if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                        {
                            var customerResponse = QuabevoRequestInfo.QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                            customerInfo = customerResponse.Data.Info;
                        }
                        break;
                    default:
                        moduleType = ModuleType.WarehouseInOther;
                        break;
                }
                return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.GetList(moduleType);
            }, ar =>
            {

                ar.SaftyInvoke<QuabevoCustomPrintListResponse>(quabevoResponse =>
                {
                    var list = quabevoResponse.Infos;
                    // The first entry is stored in _printTemplate so the download request below
                    // reads the same template.
                    _printTemplate = list[0];
                    this.QuabevoRequest(() =>
                    {
                        return QuabevoRequestInfo.QuabevoCustomPrintRequestInfo.Download(_printTemplate.Id);
                    }, ar1 =>
                    {
                        ar1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 =>
                        {
                            var modelDatas = quabevoResponse1.Data;
                            var printBuilder = new PrintBuilder(_printTemplate, modelDatas, SelfView, new EnterWarehouseBillPrintDataFill<EnterWarehouseBillInfo>(CurrentInfo, supplierInfo, customerInfo, customerProps, MessagePopUpPanel));

                            // The spreadsheet is loaded from the template data and the bill before
                            // ExportExcel writes the file.
                            printBuilder.LoadspreadSheet();
                            // The file name comes from the localized EnterBillExcelTitle format,
                            // filled with the bill's custom number and the current date as an
                            // eight-digit year-month-day stamp.
                            string filname = string.Format(GetLanguageValue("EnterBillExcelTitle"), CurrentInfo.BillCustomNo, DateTime.Now.ToString("yyyyMMdd"));

                            printBuilder.ExportExcel(filname);


                        });
                    });
                });

            });
        }

        /// <summary>
        /// Called only from the callback in Copy, so that the inherited Copy is reached by name and
        /// not this override.
        /// </summary>
        void CopyFromBase()
        {
            base.Copy();
        }

    }
}
