/*
 * Read-only detail screen for one receiver bill. Its state is the current bill in _currentInfo.
 * The bill feeds three things: the Excel export, the computed flags (CanModify, CanReturn,
 * HeaderImage) and the toolbar actions, which open other detail views through ViewManager.
 * InitRead loads a bill only once per instance, taking the list manager's collection view before
 * the base class initialises. Modify and Return check the bill's linked bills first and show a
 * warning instead of navigating when they block the action.
 */
namespace Quabevo.Module.ReceiverInfo.ViewModels
{
    using Quabevo.Core.Container;
    using Quabevo.Core.ViewModelComponent.Reports;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.WPF.Common.SelectFileHelper;
    using Quabevo.Core.WPF.Infrastructure.Helpers;
    using Quabevo.Domain.Infrastructure;
    using Quabevo.Domain.Infrastructure.Exceptions;
    using Quabevo.Domain.Modules.Bills;
    using Quabevo.Domain.Modules.Files;
    using Quabevo.Domain.Modules.PermissionControl;
    using Quabevo.Domain.Modules.PurchaseOrder;
    using Quabevo.Module.Bill.Base.ViewModels;
    using Quabevo.Module.Interface.Infrastructure;
    using Quabevo.Module.Interface.ReceiverInfo.Repositories;
    using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
    using Quabevo.Module.Interface.ReturnedInfo.ViewModels;
    using Quabevo.Module.Interface.Supplier.ViewModels;
    using Quabevo.Module.Repository.Interface.Repositories;
    using Quabevo.Shell.Interface.ViewModels;
    using Quabevo.Special.Theme.Views;
    using Caliburn.Micro;
    using Microsoft.Win32;
    using NPOI.HSSF.Util;
    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 收货单详细界面ViewModel
    /// </summary>
    class ReadReceiverBillDetailViewModel : ReceiverBillDetailViewModel, IReadReceiverBillDetailViewModel
    {
        #region 导出相关
        /// <summary>
        /// The template is looked up as a fixed file name inside ExcelHelper.TemplatePath, joined
        /// with a backslash.
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            get
            {
                return string.Format(@"{0}\收货单导出模板.xls", Quabevo.Core.Infrastructure.Helpers.ExcelHelper.TemplatePath);
            }
        }

        public override string ExportExcelDefaultName
        {
            get
            {
                // The default file name is the bill number plus today's date in yyyyMMdd form,
                // separated by hyphens.
                return string.Format("收货单-{0}-{1}", this.CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        /// <summary>
        /// Fills the first sheet of an already opened template in place, writing into existing
        /// cells at fixed template positions. GetRow and GetCell are used without null checks, so
        /// the template must already contain every row and cell addressed here.
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            // The sheet is renamed to the bill number before any cells are written.
            template.SetSheetName(0, this._currentInfo.BillNo);
            ISheet sheet1 = template.GetSheetAt(0);

            sheet1.GetRow(0).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(this._currentInfo.BillNo);
            sheet1.GetRow(1).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AP")).SetCellValue(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.FormatDateTime(this._currentInfo.ReceiverDate));
            sheet1.GetRow(3).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("F")).SetCellValue(this._currentInfo.SupplierName);
            sheet1.GetRow(3).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("W")).SetCellValue(this._currentInfo.SupplierContacterName);
            sheet1.GetRow(3).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(base.GetSupplierContactInfo());
            sheet1.GetRow(3).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.FormatFaxTelephone(this._currentInfo.SupplierFaxNo, string.Empty, this._currentInfo.SupplierFaxCountryNo));
            sheet1.GetRow(5).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("G")).SetCellValue(this._currentInfo.DeliveryMode);
            sheet1.GetRow(5).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("V")).SetCellValue(this._currentInfo.ReceiverFormatAddress);
            // A null IsInvoced leaves the cell blank; true writes "是" (yes) and false writes "否"
            // (no).
            sheet1.GetRow(6).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("G")).SetCellValue(this._currentInfo.IsInvoced.HasValue ? (this._currentInfo.IsInvoced.Value ? "是" : "否") : string.Empty);
            // Invoice type and invoice number are only exported when IsInvoced is true; otherwise
            // these cells are blank.
            sheet1.GetRow(6).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("V")).SetCellValue(this._currentInfo.IsInvoced.HasValue && this._currentInfo.IsInvoced.Value ? this._currentInfo.InvoiceType : string.Empty);
            sheet1.GetRow(6).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AH")).SetCellValue(this._currentInfo.IsInvoced.HasValue && this._currentInfo.IsInvoced.Value ? this._currentInfo.InvoiceNo : string.Empty);
            sheet1.GetRow(7).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("G")).SetCellValue(this._currentInfo.PaymentMode);
            sheet1.GetRow(7).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("V")).SetCellValue(this._currentInfo.PaymentConvention);
            // The superior bill's custom number is written only when there is a superior bill,
            // else blank.
            sheet1.GetRow(7).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AH")).SetCellValue(this._currentInfo.SuperiorInfo != null ? this._currentInfo.SuperiorInfo.CustomBillNo : string.Empty);
            sheet1.GetRow(8).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("G")).SetCellValue(this._currentInfo.ProjectName);
            sheet1.GetRow(9).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("G")).SetCellValue(this._currentInfo.Remarks);

            // Row indexes are zero-based, so product rows start at the template's fifteenth row.
            int firstRowIndex = 14;
            decimal totalAmount = new decimal();
            for (int i = 0; i < this._currentInfo.UIProdInfos.Count; i++)
            {
                // The template provides ten product rows (indexes 14 to 23). From the eleventh
                // item onward, the first product row is copied to make a new row. With 12 items, i
                // = 10 and 11 copy row 14 to rows 24 and 25.
                if (i > 9)
                {
                    sheet1.GetRow(firstRowIndex).CopyRowTo(firstRowIndex + i);
                    sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    // NPOI row Height is in twentieths of a point, so 400 gives copied rows a
                    // 20-point height.
                    sheet1.GetRow(firstRowIndex + i).Height = 400;
                }
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("D")).SetCellValue(this._currentInfo.UIProdInfos[i].ProdName);
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("K")).SetCellValue(this._currentInfo.UIProdInfos[i].DescItem);
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("R")).SetCellValue(this._currentInfo.UIProdInfos[i].Unit);
                // Null received quantities and null prices or deductions are written as 0. The
                // decimal values are cast to double because SetCellValue takes a double.
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("T")).SetCellValue(this._currentInfo.UIProdInfos[i].ActualReceivedQuantity.HasValue ? this._currentInfo.UIProdInfos[i].ActualReceivedQuantity.Value : 0);
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("X")).SetCellValue(this._currentInfo.UIProdInfos[i].UnitPrice.HasValue ? (double)this._currentInfo.UIProdInfos[i].UnitPrice.Value : 0);
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(this._currentInfo.UIProdInfos[i].DeductAmount.HasValue ? (double)this._currentInfo.UIProdInfos[i].DeductAmount.Value : 0);
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AF")).SetCellValue((double)this._currentInfo.UIProdInfos[i].Amount);
                sheet1.GetRow(firstRowIndex + i).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AK")).SetCellValue(this._currentInfo.UIProdInfos[i].Remarks);

                // The total is summed as decimal. Both the uppercase text and the numeric total
                // cell use this same value.
                totalAmount += this._currentInfo.UIProdInfos[i].Amount;
            }

            // The footer follows the product block, which is never shorter than the template's ten
            // rows. With 3 items the total row is 14 + 10 = 24; with 13 items it is 14 + 13 = 27.
            int index = this._currentInfo.UIProdInfos.Count > 10 ? this._currentInfo.UIProdInfos.Count : 10;
            firstRowIndex = firstRowIndex + index;
            // Column B gets the total as Chinese uppercase currency text; column AF gets the same
            // total as a number.
            sheet1.GetRow(firstRowIndex).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("总金额：{0}", Quabevo.Core.Infrastructure.Helpers.ExcelHelper.CurrencyToChineseUpper(totalAmount)));
            sheet1.GetRow(firstRowIndex).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AF")).SetCellValue((double)totalAmount);

            // The row right after the total holds our own company and contact details, mirroring
            // the supplier block in row 3.
            sheet1.GetRow(firstRowIndex + 1).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("F")).SetCellValue(this._currentInfo.OurName);
            sheet1.GetRow(firstRowIndex + 1).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("W")).SetCellValue(this._currentInfo.OurContacterName);
            sheet1.GetRow(firstRowIndex + 1).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AE")).SetCellValue(base.GetOurContactInfo());
            sheet1.GetRow(firstRowIndex + 1).GetCell(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.GetColIndexByLetter("AO")).SetCellValue(Quabevo.Core.Infrastructure.Helpers.ExcelHelper.FormatFaxTelephone(this._currentInfo.OurFaxNo, string.Empty, this._currentInfo.OurFaxCountryNo));
            // A height of 500 is 25 points.
            sheet1.GetRow(firstRowIndex + 1).Height = 500;
        }
        #endregion

        #region 业务逻辑
        /// <summary>
        /// 能否进行修改
        /// </summary>
        public bool CanModify
        {
            get
            {
                // True when the bill has no subordinate bills; a null list counts as none.
                // Warehouse-entry bills are not checked here, though Modify checks them.
                return this.CurrentInfo.SubordinateInfos == null || !(this.CurrentInfo.SubordinateInfos.Count > 0);
            }
        }

        /// <summary>
        /// 能否进行退货
        /// </summary>
        public bool CanReturn
        {
            get
            {
                // With no returned bills, returning is always allowed.
                if (this._currentInfo.ReturnedBillInfos != null && this._currentInfo.ReturnedBillInfos.Count > 0)
                {

                    // Quantities are compared as totals across all products, not product by
                    // product. If 10 were received and two returns took 6 and 4, then 10 > 10 is
                    // false and no further return is allowed. Every Quantity and
                    // ActualReceivedQuantity must have a value, or .Value throws.
                    double totalReturnedQuantity = 0;
                    double totalReceivedQuantity = 0;
                    foreach (var returnedInfo in this._currentInfo.ReturnedBillInfos)
                    {
                        foreach (var prodInfoOfReturned in returnedInfo.ProdInfos)
                        {
                            totalReturnedQuantity += prodInfoOfReturned.Quantity.Value;
                        }
                    }

                    foreach (var prodInfoOfReceived in this._currentInfo.ProdInfos)
                    {
                        totalReceivedQuantity += prodInfoOfReceived.ActualReceivedQuantity.Value;
                    }
                    if (totalReceivedQuantity > totalReturnedQuantity)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 头部状态图片
        /// </summary>
        public virtual string HeaderImage
        {
            get
            {
                // "部分退货" (partly returned) and "全部退货" (fully returned) get their own images. Any
                // other status, including null, shows the not-returned image.
                switch (this.CurrentInfo.Status)
                {
                    //部分退货/全部退货/未退货
                    case "部分退货":
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/returnedPart.png";
                    case "全部退货":
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/returnedAll.png";
                    default:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/returnedNo.png";
                }
            }
        }

        public ReadReceiverBillDetailViewModel(IReceiverBillRepository repository)
            : base(repository)
        {
            // The mode is fixed at construction, so this view model always shows the bill
            // read-only.
            this.DetailViewModelMode = DetailViewModelMode.Readonly;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            this.NotifyCurrentChanged();
        }

        #endregion

        #region 工具栏逻辑

        public override void InitRead(object obj)
        {
            // Once a bill is loaded, later calls keep it and return at once.
            if (this._currentInfo != null)
            {
                return;
            }
            // The list manager's collection view is set before base.InitRead runs.
            this._infoCollectionView = IocApp.Get<IReceiverBillListManagerViewModel>().InfoCollectionView;

            base.InitRead(obj);
        }
        public override void BackListManager()
        {
            // This screen closes first, then the list manager is shown in the same container.
            this.TryClose();
            this.ContainerViewModel.ShowScreenInMe(IocApp.Get<IReceiverBillListManagerViewModel>());
        }

        /// <summary>
        /// Modification is refused with a warning when the bill has subordinate bills or
        /// warehouse-entry bills. Otherwise the editable detail view opens on the same bill object.
        /// </summary>
        public override void Modify()
        {
            //1、判断该收货单是否已发生了业务 2、判断该收货单下是否已存在入库单，如果有，则不能执行修改
            if (_currentInfo.SubordinateInfos != null && _currentInfo.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(this.SelfView, "该收货单已经发生了业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }
            if (_currentInfo.EnterWarehouseBillInfos != null && _currentInfo.EnterWarehouseBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(this.SelfView, "该收货单已发生了入库业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }

            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.Modify, this._currentInfo);
        }

        /// <summary>
        /// 复制
        /// </summary>
        public void Copy()
        {
            // Opens the detail view in Copy mode, seeded from the current bill.
            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.Copy, this._currentInfo);
        }

        /// <summary>
        /// Uses the same whole-bill quantity totals as CanReturn, so the same non-null Value rule
        /// applies.
        /// </summary>
        public void Return()
        {
            if (this._currentInfo.ReturnedBillInfos != null && this._currentInfo.ReturnedBillInfos.Count > 0)
            {

                double totalReturnedQuantity = 0;
                double totalReceivedQuantity = 0;
                foreach (var returnedInfo in this._currentInfo.ReturnedBillInfos)
                {
                    foreach (var prodInfoOfReturned in returnedInfo.ProdInfos)
                    {
                        totalReturnedQuantity += prodInfoOfReturned.Quantity.Value;
                    }
                }

                foreach (var prodInfoOfReceived in this._currentInfo.ProdInfos)
                {
                    totalReceivedQuantity += prodInfoOfReceived.ActualReceivedQuantity.Value;
                }
                // Returned totals equal to or above the received totals mean everything has been
                // returned, so the user gets a warning and no view opens.
                if (totalReceivedQuantity <= totalReturnedQuantity)
                {
                    MessageDialogView.ShowWarning(this.SelfView, "该收货单的各项物品已退完！", MessageDialogButton.OK);
                    return;
                }
            }

            // The returned-bill detail opens in Copy mode, seeded from this receiver bill.
            ViewManager.ShowDetail<IReturnedBillDetailViewModel>(DetailViewModelMode.Copy, this._currentInfo);
        }

        #endregion

        #region 关联业务单据
        public override bool IsDisplayOpenRelevantBill
        {
            get
            {
                // The related-bill action shows only when a bill is loaded and it has either a
                // superior bill or at least one subordinate bill.
                return this.CurrentInfo != null && 
                    (
                        this.CurrentInfo.SuperiorInfo != null || 
                        (this.CurrentInfo.SubordinateInfos != null && this.CurrentInfo.SubordinateInfos.Count > 0)
                    );
            }
        }
        #endregion

        #region 查看关联数据
        public virtual void ReadSupplier()
        {
            // The supplier attached to the bill opens in a read-only dialog.
            ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(
                DetailViewModelMode.Readonly,
                this._currentInfo.SupplierInfo
            );
        }
        #endregion
    }
}
