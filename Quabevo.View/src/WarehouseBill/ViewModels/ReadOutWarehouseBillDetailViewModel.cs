/*
 * Shows one outbound warehouse bill read-only and routes the user's actions from it. Modify, New
 * and Copy pass some gates and then open the editable outbound detail view. Print preview,
 * template add, template copy and Excel export fetch print templates and render the current bill.
 * Each print path calls QuabevoRequest with two delegates: the first loads custom property
 * definitions, loads the linked supplier or customer for produce or sale bills, and picks a
 * template module by OutType; the second receives that result and issues a second request that
 * downloads the template bytes. Locals captured by the first delegate carry the supplier, customer
 * and property data into the callbacks. Preview, add and copy chain into one another through the
 * preview result: true leads to AddTemplate and false to CopyTemplate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Module.CustomOutPut.Views;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.PrintData;
using Caliburn.Micro;

namespace Quabevo.View.WarehouseBill.ViewModels
{
    /// <summary>
    /// Read-only variant of the outbound bill detail. Modify, New and Copy never edit in place;
    /// each opens a separate IOutWarehouseBillDetailViewModel through ViewManager.ShowDetail in
    /// Modify or New mode.
    /// </summary>
    class ReadOutWarehouseBillDetailViewModel : OutWarehouseBillDetailViewModel, IReadOutWarehouseBillDetailViewModel
    {
        /// <summary>
        /// 0. 等待审核
        /// 1. 审核通过
        /// 2. 审核拒绝
        /// 3. 审核中
        /// </summary>
        public virtual string HeaderImage
        {
            // Builds a pack URI into the theme assembly's bill image folder. It returns null when
            // IsApprove is false or the status matches none of the four cases, for example
            // IsApprove true with Checking gives the root path plus "approve_checking.png".
            get
            {
                string imgRootPath = @"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/";
                if (IsApprove)
                {
                    switch (CurrentInfo.ApproveStatus)
                    {
                        case ApproveStatus.Waiting:
                            return imgRootPath + "approve_waiting.png";

                        case ApproveStatus.Checking:
                            return imgRootPath + "approve_checking.png";

                        case ApproveStatus.Rejected:
                            return imgRootPath + "approve_rejected.png";

                        case ApproveStatus.Approved:
                            return imgRootPath + "approve_approved.png";
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 自定义打印的打印属性
        /// </summary>
        private List<CustomPropInfo> PropInfos;

        /// <summary>
        /// Set only by ExportExcel to the first template in the fetched list, and read by that
        /// method's download callback.
        /// </summary>
        private PrintTemplateInfo _printTemplate;

        public ReadOutWarehouseBillDetailViewModel()
        {
            // The mode is fixed as ReadOnly in the constructor, so it is already set before any
            // InitRead call.
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        public override void InitRead(object obj)
        {
            // Initialization runs once: after a bill is loaded, later calls return here without
            // replacing the shown bill or rebinding the collection.
            if (CurrentInfo != null) return;
            // Takes the collection view from the list manager so this detail works on the same
            // collection as the list; it is assigned before base.InitRead so the base call sees
            // it.
            InfoCollectionView = ClassFactory.GetInstance<IOutWarehouseBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        public override void NotifyCurrentChanged()
        {
            // Only the approval badge is refreshed when the current bill changes; the base
            // implementation is not called.
            NotifyOfPropertyChange(() => HeaderImage);
        }

        [Authority(Module = ModuleAuthority.OutUpdate)]
        public override void Modify()
        {
            // Bills flagged as web data are not editable here; the web dialog is shown and nothing
            // else happens.
            if (CurrentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
                return;
            }
            // The edit logic is passed as a callback to ViewHelper.IsCheckBillFinished rather than
            // run directly.
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                // Bills produced by a stock check or an allocation get a warning (a language key)
                // and no editor.
                if (CurrentInfo.OutType == OutType.CheckOut)
                {
                    MessageDialogView.ShowWarning(SelfView, "OutBillFromCheckMsg");
                    return;
                }
                if (CurrentInfo.OutType == OutType.Allocate)
                {
                    MessageDialogView.ShowWarning(SelfView, "OutBillFromAllocateMsg");
                    return;
                }
                ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.Modify, CurrentInfo);
            });
        }

        [Authority(Module = ModuleAuthority.OutCreate)]
        public void New()
        {
            // When the outbound bill limit check reports an overrun, nothing is opened.
            if (IsOverLimit(Quabevo.Data.Entity.QuabevoRequestInfo.QuabevoCheckLimitRequestInfo.ParamModule.OutBill)) return;
            ViewHelper.IsCheckBillFinished(this, () =>
            {
                // The custom serial number setting prompt comes before the New-mode editor opens.
                ViewHelper.ShowCustomSerialNumSettingOnce();
                ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.New);
            });
        }

        [Authority(Module = ModuleAuthority.OutCreate)]
        public override void Copy()
        {
            // Web data bills and web bill types both get the same web dialog; only the remaining
            // bills reach the copy path.
            if (CurrentInfo.IsWebData)
            {
                WebMessageDialogView.ShowDialogEx();
            }
            else if (CurrentInfo.IsWebBillType)
            {
                WebMessageDialogView.ShowDialogEx();
            }
            else
            {
                if (IsOverLimit(Quabevo.Data.Entity.QuabevoRequestInfo.QuabevoCheckLimitRequestInfo.ParamModule.OutBill)) return;
                ViewHelper.IsCheckBillFinished(this, () =>
                {
                    ViewHelper.ShowCustomSerialNumSettingOnce();
                    // Order matters: base.Copy runs first, and the New-mode editor then receives
                    // CurrentInfo as it stands after that call.
                    base.Copy();
                    ViewManager.ShowDetail<IOutWarehouseBillDetailViewModel>(DetailViewModelMode.New, CurrentInfo);
                });
            }
        }

        public void PrintPreview()
        {
            // These stay null unless the first request delegate fills them; the callbacks read
            // them through closure capture.
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplierInfo = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
                                 {
                                     // Custom property definitions are loaded for every out type;
                                     // only the template module and the extra lookup depend on
                                     // OutType.
                                     var propResponse = QuabevoCustomerPropRequestInfo.GetList();
                                     customerProps = propResponse.Infos;
                                     // Produce maps to ProductOut with a supplier lookup, Sale to
                                     // SalesOut with a customer lookup, EndMaterialReturn to its
                                     // own module, and every other type to WareHouseOut. For
                                     // example, a Sale bill with an empty FK_CUSTOMER_NO lists
                                     // SalesOut templates and leaves customerInfo null.
                                     switch (CurrentInfo.OutType)
                                     {
                                         case OutType.Produce:
                                             var moduleType = ModuleType.ProductOut;
                                             if (CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                                             {
                                                 var supplierDetailResponse = QuabevoSupplierRequestInfo.GetDetail(CurrentInfo.FK_SUPPLIER_NO);
                                                 supplierInfo = supplierDetailResponse.Info;
                                             }
                                             return QuabevoCustomPrintRequestInfo.GetList(moduleType);
                                         case OutType.Sale:
                                             moduleType = ModuleType.SalesOut;
                                             if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                                             {
                                                 var customerDetailResponse = QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                                                 // The customer detail response nests its entity
                                                 // under Data.Info, whereas the supplier response
                                                 // exposes Info directly.
                                                 customerInfo = customerDetailResponse.Data.Info;
                                             }
                                             return QuabevoCustomPrintRequestInfo.GetList(moduleType);
                                         case OutType.EndMaterialReturn:
                                             moduleType = ModuleType.EndMaterialReturn;
                                             return QuabevoCustomPrintRequestInfo.GetList(moduleType);
                                         default:
                                             moduleType = ModuleType.WareHouseOut;
                                             return QuabevoCustomPrintRequestInfo.GetList(moduleType);
                                     }
                                 }, ar =>
                                 {
                                     // The handler receives the request result typed as a custom
                                     // print list response.
                                     ar.SaftyInvoke<QuabevoCustomPrintListResponse>(
                                         quabevoResponse =>
                                         {
                                             var templates = quabevoResponse.Infos;
                                             PrintTemplateInfo printTemplate = null;
                                             VipPrintAuthAttribute att = new VipPrintAuthAttribute();
                                             VipSimpleInfo vipSimpleInfo = att.GetVipInfo();
                                             // With no VIP info, or an Invalid or TRY state, the
                                             // system default template (IsDefault) is chosen;
                                             // other VIP states prefer the user's custom default
                                             // (IsCustomDefault).
                                             if (vipSimpleInfo == null || vipSimpleInfo.VipState == VipState.Invalid || vipSimpleInfo.VipState == VipState.TRY)
                                             {
                                                 printTemplate = templates.FirstOrDefault(x => x.IsDefault);
                                             }
                                             else
                                             {
                                                 printTemplate = templates.FirstOrDefault(x => x.IsCustomDefault);
                                             }
                                             if (printTemplate == null)
                                             {
                                                 // When no template carries the wanted default flag,
                                                 // the first one in the list is used.
                                                 printTemplate = templates[0];
                                             }
                                             // The chosen template's bytes come from a second
                                             // request keyed by its Id; printTemplate is captured
                                             // for the builder.
                                             this.QuabevoRequest(() => QuabevoCustomPrintRequestInfo.Download(printTemplate.Id), ar1 =>
                                             {
                                                 ar1.SaftyInvoke<QuabevoDownloadResponse>(
                                                     quabevoResponse1 =>
                                                     {
                                                         var btys = quabevoResponse1.Data;
                                                         // ExportExcelAction points at this class's
                                                         // ExportExcel, so an export started from the preview
                                                         // refetches the list and uses its first template,
                                                         // not necessarily the one previewed.
                                                         var printBuilder = new PrintBuilder(printTemplate, btys, SelfView,
                                                             new OutWarehouseBillPrintDataFill<OutWarehouseBillInfo>(CurrentInfo, supplierInfo, customerInfo, customerProps, MessagePopUpPanel))
                                                         {
                                                             ExportExcelAction = ExportExcel
                                                         };
                                                         // The preview returns a nullable bool: null ends the
                                                         // flow, true opens AddTemplate, and false opens
                                                         // CopyTemplate on the template the builder holds.
                                                         var isSubmit = printBuilder.PrintPreview();
                                                         if (isSubmit != null)
                                                         {
                                                             if (isSubmit.Value)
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
                                 }
                                 );
        }

        /// <summary>
        /// Uses the same module mapping as PrintPreview, but asks WillNew for a single template
        /// detail to create instead of listing existing templates.
        /// </summary>
        [VipPrintAuth]
        public void AddTemplate()
        {
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplierInfo = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
                                 {
                                     var propResponse = QuabevoCustomerPropRequestInfo.GetList();
                                     customerProps = propResponse.Infos;
                                     switch (CurrentInfo.OutType)
                                     {
                                         case OutType.Produce:
                                             var moduleType = ModuleType.ProductOut;
                                             if (CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                                             {
                                                 var supplierDetailResponse = QuabevoSupplierRequestInfo.GetDetail(CurrentInfo.FK_SUPPLIER_NO);
                                                 supplierInfo = supplierDetailResponse.Info;
                                             }
                                             return QuabevoCustomPrintRequestInfo.WillNew(moduleType);
                                         case OutType.Sale:
                                             moduleType = ModuleType.SalesOut;
                                             if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                                             {
                                                 var customerDetailResponse = QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                                                 customerInfo = customerDetailResponse.Data.Info;
                                             }
                                             return QuabevoCustomPrintRequestInfo.WillNew(moduleType);
                                         case OutType.EndMaterialReturn:
                                             moduleType = ModuleType.EndMaterialReturn;
                                             return QuabevoCustomPrintRequestInfo.WillNew(moduleType);
                                         default:
                                             moduleType = ModuleType.WareHouseOut;
                                             return QuabevoCustomPrintRequestInfo.WillNew(moduleType);
                                     }
                                 }, ar =>
                                 {
                                     ar.SaftyInvoke<QuabevoCustomPrintDetailResponse>(
                                         quabevoResponse =>
                                         {
                                             var printTemplate = quabevoResponse.Info;
                                             this.QuabevoRequest(() => QuabevoCustomPrintRequestInfo.Download(printTemplate.Id), ar1 =>
                                             {
                                                 ar1.SaftyInvoke<QuabevoDownloadResponse>(
                                                     quabevoResponse1 =>
                                                     {
                                                         var btys = quabevoResponse1.Data;
                                                         var dataFill = new OutWarehouseBillPrintDataFill<OutWarehouseBillInfo>(CurrentInfo, supplierInfo, customerInfo, customerProps, MessagePopUpPanel);
                                                         // The fetched template is marked as new before the
                                                         // editor dialog opens.
                                                         printTemplate.IsNew = true;
                                                         var view = new CustomOutPutDialogueView(printTemplate, dataFill, btys);
                                                         view.Owner = SelfView;
                                                         // The owner window is blurred only while the modal
                                                         // editor is open, and the effect is reset as soon as
                                                         // ShowDialog returns, whatever the result.
                                                         ViewManager.ApplyBlurEffect();
                                                         var isSubmit = view.ShowDialog();
                                                         ViewManager.ResetWindowEffect();
                                                         // A cancelled or closed editor ends the flow without
                                                         // a preview.
                                                         if (isSubmit == null || !isSubmit.Value) return;
                                                         // The builder uses the dialog's _printTemplate, the
                                                         // edited template, rather than the one returned by
                                                         // WillNew.
                                                         var printBuilder = new PrintBuilder(view._printTemplate, btys, SelfView, dataFill);
                                                         // The preview shows a saved-successfully message;
                                                         // its result then loops back into add or copy, just
                                                         // as in PrintPreview, so the user can keep creating
                                                         // templates.
                                                         isSubmit = printBuilder.PrintPreview(GetLanguageValue("SaveSuccessfullyAndThisIsPrintPreviewPageMsg"));
                                                         if (isSubmit != null)
                                                         {
                                                             if (isSubmit.Value)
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
                                 }
                                 );
        }

        [VipPrintAuth]
        void CopyTemplate(PrintTemplateInfo printTemplate)
        {
            // A null template, or one whose Id is 0, has nothing to download, so the method does
            // nothing.
            if (printTemplate == null || printTemplate.Id == 0) return;
            // Only the custom properties are loaded in this method; supplierInfo and customerInfo
            // are never assigned here, so the data fill receives null for both.
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplierInfo = null;
            CustomerInfo customerInfo = null;

            this.QuabevoRequest(() =>
            {
                var propResponse = QuabevoCustomerPropRequestInfo.GetList();
                customerProps = propResponse.Infos;
                // The property list and the template download share one delegate, so a single
                // request supplies both before the callback runs.
                return QuabevoCustomPrintRequestInfo.Download(printTemplate.Id);
            }, ar1 =>
            {
                ar1.SaftyInvoke<QuabevoDownloadResponse>(
                    quabevoResponse1 =>
                    {
                        var btys = quabevoResponse1.Data;
                        var dataFill = new OutWarehouseBillPrintDataFill<OutWarehouseBillInfo>(CurrentInfo, supplierInfo, customerInfo, customerProps, MessagePopUpPanel);
                        // As in AddTemplate, the downloaded template is marked as new before the
                        // editor opens on it.
                        printTemplate.IsNew = true;
                        var view = new CustomOutPutDialogueView(printTemplate, dataFill, btys);
                        view.Owner = SelfView;
                        ViewManager.ApplyBlurEffect();
                        var isSubmit = view.ShowDialog();
                        ViewManager.ResetWindowEffect();
                        if (isSubmit == null || !isSubmit.Value) return;
                        // The builder renders the template as edited in the dialog, taken from
                        // view._printTemplate.
                        var printBuilder = new PrintBuilder(view._printTemplate, btys, SelfView, dataFill);
                        isSubmit = printBuilder.PrintPreview(GetLanguageValue("SaveSuccessfullyAndThisIsPrintPreviewPageMsg"));
                        if (isSubmit != null)
                        {
                            // The same true/false branching as in AddTemplate, so copy can lead to
                            // add, or to another copy of the template the builder now holds.
                            if (isSubmit.Value)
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
        /// Follows the same loading and module mapping as PrintPreview, but skips VIP-based
        /// selection and always takes the first listed template.
        /// </summary>
        public void ExportExcel()
        {
            IList<CustomPropInfo> customerProps = null;
            SupplierInfo supplierInfo = null;
            CustomerInfo customerInfo = null;
            this.QuabevoRequest(() =>
            {
                var propResponse = QuabevoCustomerPropRequestInfo.GetList();
                customerProps = propResponse.Infos;
                switch (CurrentInfo.OutType)
                {
                    case OutType.Produce:
                        var moduleType = ModuleType.ProductOut;
                        if (CurrentInfo.FK_SUPPLIER_NO.IsNotNullOrEmpty())
                        {
                            var supplierDetailResponse = QuabevoSupplierRequestInfo.GetDetail(CurrentInfo.FK_SUPPLIER_NO);
                            supplierInfo = supplierDetailResponse.Info;
                        }
                        return QuabevoCustomPrintRequestInfo.GetList(moduleType);
                    case OutType.Sale:
                        moduleType = ModuleType.SalesOut;
                        if (CurrentInfo.FK_CUSTOMER_NO.IsNotNullOrEmpty())
                        {
                            var customerDetailResponse = QuabevoCustomerRequestInfo.GetDetail(CurrentInfo.FK_CUSTOMER_NO);
                            customerInfo = customerDetailResponse.Data.Info;
                        }
                        return QuabevoCustomPrintRequestInfo.GetList(moduleType);
                    case OutType.EndMaterialReturn:
                        moduleType = ModuleType.EndMaterialReturn;
                        return QuabevoCustomPrintRequestInfo.GetList(moduleType);
                    default:
                        moduleType = ModuleType.WareHouseOut;
                        return QuabevoCustomPrintRequestInfo.GetList(moduleType);
                }
            }, ar =>
            {
                ar.SaftyInvoke<QuabevoCustomPrintListResponse>(
                    quabevoResponse =>
                    {
                        var templates = quabevoResponse.Infos;
                        // The first template is kept in the _printTemplate field, and the download
                        // callback reads it from there.
                        _printTemplate = templates[0];
                        this.QuabevoRequest(() => QuabevoCustomPrintRequestInfo.Download(_printTemplate.Id), ar1 =>
                        {
                            ar1.SaftyInvoke<QuabevoDownloadResponse>(
                                quabevoResponse1 =>
                                {
                                    var btys = quabevoResponse1.Data;
                                    var printBuilder = new PrintBuilder(_printTemplate, btys, SelfView,
                                        new OutWarehouseBillPrintDataFill<OutWarehouseBillInfo>(CurrentInfo, supplierInfo, customerInfo, customerProps, MessagePopUpPanel));
                                    // The spreadsheet is loaded from the template and bill data
                                    // before export.
                                    printBuilder.LoadspreadSheet();
                                    // The file name comes from the language format
                                    // "OutBillExcelTitle": argument 0 is the bill's custom number
                                    // and argument 1 is today's date as eight digits in
                                    // year-month-day order.
                                    var name = String.Format(GetLanguageValue("OutBillExcelTitle"), CurrentInfo.BillCustomNo, DateTime.Now.ToString("yyyyMMdd"));
                                    printBuilder.ExportExcel(name);
                                });
                        });
                    });
            });
        }
    }
}
