/*
 * Drives the read-only view of one purchase order, where the user can export it to Excel, email it
 * to the supplier, and cancel, edit, copy or receive against it. InitRead loads the order into
 * _currentInfo, and every other member reads or saves that shared entity through _repository.
 * ExportToExcel fills a fixed template sheet from top to bottom, moving a running row index down
 * as the product list and custom properties grow. Sending to the supplier goes from SendToSupplier
 * through a confirmation window to SendSupplierInfo, which reuses ExportToExcel to build the
 * attachment, uploads it and calls the email service. Edit, cancel and receive actions each check
 * the order's downstream bills first.
 */
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.NH;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Domain.Modules.QuabevoInfo;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Interface.Paymentrecord.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Module.PurchaseOrder.Views;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Domain.Infrastructure;
using Quabevo.Shell.Interface.ViewModels;
using NPOI.SS.UserModel;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Quabevo.Module.PurchaseOrder.ViewModels
{
    /// <summary>
    /// 查看采购订单视图模型
    /// </summary>
    internal class ReadPurchaseOrderBillDetailViewModel : PurchaseOrderBillDetailViewModel, IReadPurchaseOrderBillDetailViewModel
    {
        /// <summary>
        /// excel 模板路径
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            // Joins the shared template folder from ExcelHelper with a fixed template file name.
            get { return string.Format(@"{0}\订购单导出模板.xls", ExcelHelper.TemplatePath); }
        }

        /// <summary>
        /// Excel默认名称
        /// </summary>
        public override string ExportExcelDefaultName
        {
            get
            {
                // The current date is formatted as yyyyMMdd, so exports of the same order on the
                // same day get the same default name.
                return string.Format(@"订购单-{0}-{1}", CurrentInfo.CustomBillNo, DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        /// <summary>
        /// 导出行为
        /// </summary>
        /// <param name="template"></param>
        public override void ExportToExcel(IWorkbook template)
        {
            //1.1 第1页
            #region 第1sheet
            var sheet = template.GetSheetAt(0);

            // Rows 0 and 1 hold the bill number and order date in column AB; the template's cell
            // layout fixes these coordinates.
            sheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(_currentInfo.CustomBillNo);
            sheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.PurchaseOrderDate));

            // Rows 3 to 6 put our company's data in column F and the supplier's matching data in
            // column AB.
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurName);
            sheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(_currentInfo.SupplierName);
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurContacterName);
            sheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(_currentInfo.SupplierContacterName);

            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(GetOurContactInfo());
            sheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(GetSupplierContactInfo());

            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.OurFaxNo, CountryCode: _currentInfo.OurFaxCountryNo));
            sheet.GetRow(6).GetCell(ExcelHelper.GetColIndexByLetter("AB")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, CountryCode: _currentInfo.SupplierFaxCountryNo));

            //采购清单
            int beginRow = 9;
            // Accumulates the line Amount values for the total row; deductions are written per
            // line but not subtracted here again.
            decimal totalAmout = 0;
            // The template has ten product rows starting at row 9, so the first ten items fill
            // existing rows.
            for (int i = 0; i < _currentInfo.UIProdInfos.Count; i++)
            {
                if (i > 9)
                {
                    // From the eleventh item on, row 9 is copied as a styled line to the next
                    // position. For 12 items, items 11 and 12 land in rows 19 and 20.
                    sheet.GetRow(beginRow).CopyRowTo(beginRow + i);
                    sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    sheet.GetRow(beginRow + i).Height = 400;
                }
                //基本
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.UIProdInfos[i].ProdName);
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("K")).SetCellValue(_currentInfo.UIProdInfos[i].DescItem);
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("P")).SetCellValue(_currentInfo.UIProdInfos[i].Unit);
                // Missing quantities, unit prices and deductions are written as 0; the decimal
                // values are cast to double because the cell takes double.
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(_currentInfo.UIProdInfos[i].Quantity.HasValue ? _currentInfo.UIProdInfos[i].Quantity.Value : 0);
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue((double)(_currentInfo.UIProdInfos[i].UnitPrice.HasValue ? _currentInfo.UIProdInfos[i].UnitPrice.Value : 0));
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue((double)(_currentInfo.UIProdInfos[i].DeductAmount.HasValue ? _currentInfo.UIProdInfos[i].DeductAmount.Value : 0));
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue((double)_currentInfo.UIProdInfos[i].Amount);
                sheet.GetRow(beginRow + i).GetCell(ExcelHelper.GetColIndexByLetter("AI")).SetCellValue(_currentInfo.UIProdInfos[i].Remarks);

                totalAmout += _currentInfo.UIProdInfos[i].Amount;
            }
            // The total row follows at least ten product rows. With 5 items it is row 19, and with
            // 12 items it is row 21.
            int more = _currentInfo.UIProdInfos.Count > 10 ? _currentInfo.UIProdInfos.Count : 10;
            beginRow += more;
            // Column B shows the total as uppercase Chinese currency text, and column AD shows the
            // same sum as a number.
            sheet.GetRow(beginRow).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(totalAmout)));
            sheet.GetRow(beginRow).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue((double)totalAmout);
            sheet.GetRow(beginRow).Height = 400;

            //采购要求
            sheet.GetRow(beginRow + 2).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.DeliveryDeadlineDate));//交货日期
            sheet.GetRow(beginRow + 3).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.DeliveryMode);//交货方式
            sheet.GetRow(beginRow + 3).GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(_currentInfo.DeliveryFormatAddress);//交货地点
            // An unset IsInvoced leaves the cell blank instead of showing yes or no.
            sheet.GetRow(beginRow + 4).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.IsInvoced.HasValue ? (_currentInfo.IsInvoced.Value ? "是" : "否") : string.Empty);//是否开票
            // Invoice type and tax rate are only filled when invoicing is explicitly true. A
            // TaxRate of 13 is shown as "13%".
            sheet.GetRow(beginRow + 4).GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(_currentInfo.IsInvoced.HasValue && _currentInfo.IsInvoced.Value ? _currentInfo.InvoiceType : string.Empty);//发票类型
            sheet.GetRow(beginRow + 4).GetCell(ExcelHelper.GetColIndexByLetter("AK")).SetCellValue(_currentInfo.IsInvoced.HasValue && _currentInfo.IsInvoced.Value ? string.Format("{0}%", _currentInfo.TaxRate) : string.Empty);//税率
            sheet.GetRow(beginRow + 5).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.PaymentMode);//付款方式
            sheet.GetRow(beginRow + 5).GetCell(ExcelHelper.GetColIndexByLetter("T")).SetCellValue(_currentInfo.PaymentConvention);//付款约定
            sheet.GetRow(beginRow + 6).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.ContractNo);//合同编号
            sheet.GetRow(beginRow + 7).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.ProjectName);//项目名称

            // Counts the custom properties actually written, which then shifts every row below
            // them.
            int otherMore = 0;
            // Custom properties are only exported when the list has exactly three entries. Entries
            // that are null or have no name are skipped.
            if (OrderBillCustomPropInfos != null && OrderBillCustomPropInfos.Count == 3)
            {
                for (int i = 0; i < OrderBillCustomPropInfos.Count; i++)
                {
                    if (OrderBillCustomPropInfos[i] != null && !string.IsNullOrEmpty(OrderBillCustomPropInfos[i].PropName))
                    {
                        // Copies the project-name row as the style for each custom property line
                        // and places the lines one after another below it.
                        sheet.GetRow(beginRow + 7).CopyRowTo(beginRow + 8 + otherMore);
                        if (otherMore < names.Length)
                        {
                            // Labels each line with the next ordinal from names, so the first
                            // written property is numbered seven.
                            sheet.GetRow(beginRow + 8 + otherMore).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(names[otherMore] + OrderBillCustomPropInfos[i].PropName + "：");//其他约定
                        }
                        // Passes the list position i, not otherMore, so the value stays matched to
                        // its property even when an earlier entry was skipped.
                        sheet.GetRow(beginRow + 8 + otherMore).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(this.GetCustomPropValue(i));//其他约定

                        otherMore++;
                    }
                }
                
            }

            // Later rows are addressed offset by the number of inserted property lines.
            beginRow += otherMore;
            // The "other terms" heading takes the next free ordinal. With no custom properties it
            // is seven, and with two it is nine.
            sheet.GetRow(beginRow + 8).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(names[otherMore] + "其他约定：");//其他约定
            sheet.GetRow(beginRow + 9).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(_currentInfo.ContractTerms);//其他约定

            //签署
            sheet.GetRow(beginRow + 11).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(_currentInfo.OurName);
            sheet.GetRow(beginRow + 11).GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue(_currentInfo.SupplierName);
            // Clears the second signature row in both columns.
            sheet.GetRow(beginRow + 12).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(string.Empty);
            sheet.GetRow(beginRow + 12).GetCell(ExcelHelper.GetColIndexByLetter("Y")).SetCellValue(string.Empty);

            //设置行高
            for (int i = 1; i <= 12+otherMore; i++)
            {
                // With otherMore 0 and total row R, rows R+1 through R+12 get height 600, and the
                // next two lines set R+1 and R+10 back to 400.
                sheet.GetRow(beginRow - otherMore + i).Height = 600;
            }

            sheet.GetRow(beginRow + 1).Height = 400;
            sheet.GetRow(beginRow + 10).Height = 400;

            #endregion
        }

        /// <summary>
        /// 获取自定义属性值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        string GetCustomPropValue(int index)
        {
            // Maps indexes 0 to 2 onto PropValue1 to PropValue3; any other index yields an empty
            // string.
            if (index == 0)
                return this.CurrentInfo.PropValue1;
            if (index == 1)
                return this.CurrentInfo.PropValue2;
            if (index == 2)
                return this.CurrentInfo.PropValue3;

            return string.Empty;
        }

        /// <summary>
        /// 指示当前单据是否可以被修改（当收货或入库时，则不可以修改）
        /// </summary>
        public bool CanModify
        {
            get
            {
                // Any downstream bill, such as a receipt or a warehouse entry, locks the order
                // against changes; a null list counts as none.
                if (CurrentInfo.SubordinateInfos != null && CurrentInfo.SubordinateInfos.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Four ordinals cover up to three custom property lines plus the trailing other-terms
        /// heading.
        /// </summary>
        private static readonly String[] names = { "七、", "八、", "九、", "十、" };//注：文档有列出最多10项自定义属性，但可选信息只能添加3项自定义属性

        /// <summary>
        /// 订单状态图片（全部交付/部分交付/未交付）
        /// </summary>
        public virtual string HeaderImage
        {
            get
            {
                // ProdStatus is compared with exact status strings. Any value other than not
                // delivered or partly delivered, including null, shows the fully delivered image.
                if (_currentInfo.ProdStatus == "未交付")
                {
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payNo.png";
                }
                if (_currentInfo.ProdStatus == "部分交付")
                {
                    return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payPart.png";
                }
                return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/payAll.png";
            }
        }

        /// <summary>
        /// The repository is passed to the base class, which exposes it as _repository for saving
        /// and refreshing.
        /// </summary>
        public ReadPurchaseOrderBillDetailViewModel(IPurchaseOrderBillRepository repository)
            : base(repository)
        {
            // This view model only displays an order, so it fixes the detail mode to View.
            this.DetailViewModelMode = Core.ViewModelComponent.ViewModels.DetailViewModelMode.View;
        }

        /// <summary>
        /// 激活组件
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            // Raises change notification after base activation so properties derived from the
            // current order are re-read by the view.
            NotifyCurrentChanged();
        }

        /// <summary>
        /// 初始化，查看订单（参数为订单号或实体）
        /// </summary>
        /// <param name="obj">订单号</param>
        public override void InitRead(object obj)
        {
            // Once an order is loaded, further calls are ignored, so a later call with another
            // order does not replace it.
            if (_currentInfo != null)
            {
                return;
            }
            // Takes the list manager's collection view before base initialisation uses it.
            _infoCollectionView = IocApp.Get<IPurchaseOrderBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        /// <summary>
        /// 撤销订单
        /// </summary>
        public void UndoBill()
        {
            // Only an order in Normal status can be cancelled.
            if (PurchaseOrderBillInfo.OrderStatus.Normal != _currentInfo.Status)
            {
                MessageDialogView.ShowWarning(this.SelfView, "该订单未生效或已撤销，不能进行撤销！", MessageDialogButton.OK);
                return;
            }
            // Cancelling is refused once any downstream bill exists, which matches the rule in
            // CanModify.
            if (_currentInfo.SubordinateInfos != null && _currentInfo.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(this.SelfView, "该采购订单已经发生业务，不能进行撤销！", MessageDialogButton.OK);
                return;
            }
            // The status change is saved only after the user confirms with OK. Cancel leaves the
            // order untouched.
            if (MessageDialogView.ShowWarning(this.SelfView, "确定要撤销吗？撤销之后不能再修改！", MessageDialogButton.OKCancel) == MessageDialogResult.OK)
            {
                _currentInfo.Status = PurchaseOrderBillInfo.OrderStatus.Undo;
                _repository.Save(_currentInfo);
                this.MessagePopUpPanel.Show("撤销成功！");
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        public override void Modify()
        {
            //1、是否发生了收货和入库
            if (_currentInfo.ReceiverBillInfos != null && _currentInfo.ReceiverBillInfos.Count > 0)
            {
                // Receipts and warehouse entries are checked separately so the warning names which
                // kind of business blocks the edit.
                MessageDialogView.ShowWarning(this.SelfView, "该采购订单已发生了收货业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }
            if (_currentInfo.EnterWarehouseBillInfos != null && _currentInfo.EnterWarehouseBillInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(this.SelfView, "该采购订单已发生了入库业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }

            //2、是否发生了付款
            var payList = IocApp.Get<IPaymentrecordRepository>().Query<PaymentrecordInfo>(null).List().Where(
                x => x.Records.Any(p => p.BillNo == _currentInfo.BillNo)).ToList();
            if (payList != null && payList.Count > 0)
            {
                MessageDialogView.ShowWarning(this.SelfView, "该采购订单已发生了付款业务，不能进行修改！", MessageDialogButton.OK);
                return;
            }

            // Opens the shared detail view in Modify mode on the same entity instance.
            Shell.Interface.ViewModels.ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.Modify, this._currentInfo);
        }

        /// <summary>
        /// 复制
        /// </summary>
        public void Copy()
        {
            // Opens the detail view in CopyCreate mode, seeded from the current order.
            Shell.Interface.ViewModels.ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(Core.ViewModelComponent.ViewModels.DetailViewModelMode.CopyCreate, this._currentInfo);
        }

        /// <summary>
        /// 装载批准按钮是否可以使用
        /// </summary>
        public bool EnableCompleteDelivery
        {
            get
            {
                // Enabled when the order is fully delivered or has no downstream bills at all.
                if (_currentInfo.ProdStatus == "全部交付" ||
                    _currentInfo.SubordinateInfos.Count == 0)
                {
                    return true;
                }
                return false;
            }

        }

        /// <summary>
        /// 装卸按钮提示信息
        /// </summary>
        public String DeliveryBtnToolTip
        {
            get
            {
                // Only two messages exist: fully delivered, or not started, and the second is used
                // for every other status.
                if (_currentInfo.ProdStatus == "全部交付")
                {
                    return "此订单已全部交付，无需设置。";
                }
                return "该订单还未开始交付。";
            }

        }

        /// <summary>
        /// 收货
        /// </summary>
        public void Receive()
        {
            // Sums received quantities and checks whether any line still has less received than
            // ordered.
            double inTotal = 0;
            bool notDeliveryAllstatus = false;//选择的商品尚未交付完全状态标志
            foreach (ProdInfoOfPurchaseOrder poi in _currentInfo.ProdInfos)
            {
                inTotal = inTotal + (poi.ReceiverQuantity ?? 0);
                // A lifted comparison with a null received quantity is false, so such a line does
                // not set the flag.
                if (poi.Quantity > poi.ReceiverQuantity)
                {
                    notDeliveryAllstatus = true;
                }
            }
            // Asks for confirmation only when something has been received and no line is short.
            // Ordering 10 and receiving 10 triggers the question, while receiving 4 of 10 does
            // not.
            if (inTotal > 0 && !notDeliveryAllstatus)//是否继续操作询问
            {
                if (MessageDialogView.ShowWarning(this.SelfView, "该订单已经全部交付，确定要继续收货吗？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                {
                    return;
                }
            }
            // Opens a new receipt bill in CopyCreate mode, seeded from this order.
            ViewManager.ShowDetail<IReceiverBillDetailViewModel>(DetailViewModelMode.CopyCreate, this.CurrentInfo);
        }

        /// <summary>
        /// 把采购订单发送给供应商按钮触发方法
        /// </summary>
        public void SendToSupplier()
        {
            // Starts the send task before the null check, so it runs even when no order is loaded.
            SoaInvokeHelper.TaskStart(SOASysHelper.Module_SendToSupplier);
            if (this.CurrentInfo == null) return;

            //判断是否已经发生收货和入库的业务
            var subList = this.CurrentInfo.SubordinateInfos.ToList();
            // A receipt takes precedence over a warehouse entry, so at most one warning is shown.
            // Cancel on either warning stops the send.
            if (subList.OfType<ReceiverBillInfo>().Any())
            {
                if (MessageDialogView.ShowWarning(this.SelfView, "该订购单已有收货业务，确认还要发送吗？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                    return;
            }
            else if (subList.OfType<EnterWarehouseBillInfo>().Any())
            {
                if (MessageDialogView.ShowWarning(this.SelfView, "该订购单已有入库业务，确认还要发送吗？", MessageDialogButton.OKCancel) == MessageDialogResult.Cancel)
                    return;
            }

            // After conversion the phone and fax fields are overwritten with the same formatted
            // values that the Excel export writes.
            QuabevoSendToSupplierInfo info = QuabevoSendToSupplierInfo.Convert(this.CurrentInfo);
            info.BuyerTel = GetOurContactInfo();
            info.BuyerFax = ExcelHelper.FormatFaxTelephone(_currentInfo.OurFaxNo, CountryCode: _currentInfo.OurFaxCountryNo);
            info.SupplierTel = GetSupplierContactInfo();
            info.SupplierFax = ExcelHelper.FormatFaxTelephone(_currentInfo.SupplierFaxNo, CountryCode: _currentInfo.SupplierFaxCountryNo);

            var win = IocApp.Get<IConfirmEmailViewModel>();
            // The callback sends only when the confirm window returns a
            // QuabevoSendToSupplierInfo. Any other result is dropped silently.
            win.Init(info, x =>
            {
                var item = x as QuabevoSendToSupplierInfo;
                if (item == null) return;
                SendSupplierInfo(item);
            });
            // The window opens bound to the current order, and the send happens later through the
            // callback passed to Init.
            win.ShowWindow(this.CurrentInfo);
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="filePath">路径</param>
        private void ExportExcelOfEmail(String filePath, out Exception exception)
        {
            // Errors are reported through the out parameter, so the caller can retry with another
            // file name.
            exception = null;
            try
            {
                //复制一份文档，并有些编辑
                using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.None))
                {
                    // Reads the template with the extension forced to xls and fills it with
                    // ExportToExcel before writing it to the target stream.
                    using (System.IO.FileStream fsForWrite = System.IO.File.OpenRead(System.IO.Path.ChangeExtension(this.ExportExcelTemplatePath, "xls")))
                    {
                        IWorkbook template = WorkbookFactory.Create(fsForWrite);
                        this.ExportToExcel(template);
                        template.Write(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during opening, filling or writing is handed back instead of thrown.
                exception = ex;
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="quabevoSendToSupplierInfo"></param>
        public void SendSupplierInfo(QuabevoSendToSupplierInfo quabevoSendToSupplierInfo)
        {
            // Without a loaded order nothing is sent and no loading window is shown.
            if (this.CurrentInfo == null) return;

            // Builds the attachment, uploads it and sends the email, returning true only when
            // every step succeeds.
            Func<bool> doOperation = () =>
            {
                //为了解决修改某些属性后，导出文件重复出现时要删除的问题，将生成以时间结尾的文件名称
                String excelFileName = "订购单-{0}-" + DateTime.Now.ToString("yyyyMMdd") + ".xls";

                String excelFileNameForEmail;
                String excelFilePathForEmail;
                try
                {
                    // The {0} placeholder takes CustomBillNo first. If that export throws, the
                    // file is rebuilt under BillNo.
                    excelFileNameForEmail = String.Format(excelFileName, this.CurrentInfo.CustomBillNo);
                    excelFilePathForEmail = UrlHelper.TempDocumentPath + excelFileNameForEmail;
                    Exception exForCustomBillNo;
                    //导出excel
                    this.ExportExcelOfEmail(excelFilePathForEmail, out exForCustomBillNo);
                    if (exForCustomBillNo != null)//如果出现异常，说明自定义单据号有问题，需要用内部单据号重新生成一份
                    {
                        excelFileNameForEmail = String.Format(excelFileName, this.CurrentInfo.BillNo);
                        excelFilePathForEmail = UrlHelper.TempDocumentPath + excelFileNameForEmail;
                        Exception exForBillNo;
                        this.ExportExcelOfEmail(excelFilePathForEmail, out exForBillNo);
                        if (exForBillNo != null)//如果出现异常，说明内部单据号也有问题，没有办法了，只能抛出异常
                        {
                            throw exForBillNo;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reports the export failure and ends the operation unsuccessfully.
                    SOASysHelper.SendErrorReport(QuabevoErrorReportInfo.New(0, 0, null, ex, "00"));
                    return false;
                }
                // Stops unless the export actually produced the file on disk.
                if (!System.IO.File.Exists(excelFilePathForEmail)) return false;
                //上传文件获得id
                long id = SOACaller20.UploadFile(excelFilePathForEmail, excelFileNameForEmail);
                // An upload id of 0 or less counts as failure. Otherwise the id is attached to the
                // outgoing message.
                if (id <= 0) return false;
                quabevoSendToSupplierInfo.TempAttachmentId = id;

                //发送信息
                QuabevoReturnedInfo info = SOAHelper.SendEmailToSupplier<QuabevoSendToSupplierInfo, QuabevoReturnedInfo>(quabevoSendToSupplierInfo);
                // Only a returned Code of "1" counts as a successful send.
                return (info != null && info.Code == "1");
            };


            Action operationFinished = () =>
            {
                //只是为了第一次发送成功后修改状态
                if (!this.CurrentInfo.IsSendEmail)//之前未发送，本次是第一次发送
                {
                    // Marks the order as emailed and saves it on the first success only. Later
                    // successes just show the message.
                    this.CurrentInfo.IsSendEmail = true;
                    this._repository.Save(this.CurrentInfo);
                    NotifyCurrentChanged();
                }
                MessageDialogView.ShowDialog(this.SelfView, "恭喜，邮件发送成功！  \r\n建议您提醒供应商及时查收哦。", MessageDialogButton.OK, MessageDialogImage.Smile);
            };

            Action operationFaulted = () =>
            {
                // The failure dialog offers OK plus a resend button, and the second caption is the
                // one that produces Cancel.
                CloseWindowCommand closeCommand = CloseWindowCommand.None;
                MessageDialogResult result = MessageDialogView.ShowDialog(this.SelfView, "抱歉，邮件发送失败！\r\n\r\n建议您检查网络后重试，若多次失败建议等待一段时间后再试。\r\n", "提示信息", MessageDialogButton.OKCancel, MessageDialogImage.Frown, "确定", "重新发送", null, null, closeCommand,
                    false, "不再提示");
                // A resend logs a separate task and calls this method again with the same info,
                // which rebuilds and re-uploads the file.
                if (result == MessageDialogResult.Cancel)
                {
                    SoaInvokeHelper.TaskStart(SOASysHelper.Module_ResendToSupplier);
                    SendSupplierInfo(quabevoSendToSupplierInfo);
                }
            };

            //弹出加载窗口
            IocApp.Get<IShellViewModel>().Loading("正在玩命发送中，请稍候...", doOperation, operationFinished, operationFaulted);
        }

        /// <summary>
        /// 删除临时文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        private void DeleteFile(String filePath)
        {
            // Deletes only when the file exists.
            if (System.IO.File.Exists(filePath))
            {
                System.IO.File.Delete(filePath);
            }
        }

        /// <summary>
        /// 指示当前业务单据中是否有关联的单据（上游单据或下游单据）
        /// </summary>
        public override bool IsDisplayOpenRelevantBill
        {
            get
            {
                // The && binds tighter than ||, so this is true when the order has a superior bill
                // or a non-empty list of downstream bills.
                return this.CurrentInfo != null && (this.CurrentInfo.SuperiorInfo != null || this.CurrentInfo.SubordinateInfos != null && this.CurrentInfo.SubordinateInfos.Count > 0);
            }
        }

        /// <summary>
        /// 显示发送订单状态界面
        /// </summary>
        public void OpenSendOrderStatusView()
        {
            // Opens the status dialog in Modify mode on the current order.
            Shell.Interface.ViewModels.ViewManager.ShowDetailDialog<Module.Interface.PurchaseOrder.ViewModels.ISendOrderStatusViewModel>
                (
                    DetailViewModelMode.Modify,
                    _currentInfo,
                    p =>
                    {
                        // Reloads the entity from the repository after the dialog reports back,
                        // then notifies the view so bindings show the updated state.
                        _repository.Refresh(_currentInfo);
                        NotifyCurrentChanged();
                    }
                );
        }

        /// <summary>
        /// 指示发送给供应商的指引是否显示新的
        /// </summary>
        public bool IsShowSendToSupplierGuideKnown
        {
            get
            {
                // Reads the settings file on every get, so a change to the flag shows up the next
                // time the property is read.
                AppSetting setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
                return !setting.SendToSupplierGuideKnown;
            }
        }
    }
}
