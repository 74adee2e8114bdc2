/*
 * A read-only detail screen for one inquiry bill. It fills the first sheet of an Excel template
 * from the current bill and its product rows. Whether the bill can be modified, and which header
 * image is shown, both depend on whether any subordinate (quote) bills exist. Edit, copy, quote,
 * compare and supplier actions open other view models through ViewManager with the same bill
 * object. InitRead only loads on its first call. A dialog that changes data calls OnActivate when
 * it closes, so change notification for the current bill is raised again.
 */
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.LinkApp;
using Quabevo.Core.WPF.Common.ViewManager;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.BaseBill.Repositories;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using System;
using System.Linq;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Quabevo.Module.InquireBill.ViewModels
{
    internal class ReadInquireBillDetailViewModel : InquireBillDetailViewModel, IReadInquireBillDetailViewModel
    {
        #region 重写 - 导出为Excel相关...
        /// <summary>
        /// 导出Excel模板的路径（系统绝对路径）
        /// </summary>
        public override string ExportExcelTemplatePath
        {
            get
            {
                // The template path is the helper's template folder joined to a fixed file name
                // with a backslash separator.
                return string.Format(@"{0}\询价单导出模板.xls",
                    ExcelHelper.TemplatePath);
            }
        }

        /// <summary>
        /// 导出Excel默认文件名
        /// </summary>
        public override string ExportExcelDefaultName
        {
            get
            {
                // The name is the prefix, the bill number and today's date as eight digits in
                // yyyyMMdd order, joined by hyphens.
                return string.Format("询价单-{0}-{1}",
                    this.CurrentInfo.BillNo,
                    DateTime.Now.ToString("yyyyMMdd"));
            }
        }

        /// <summary>
        /// 导出Excel公共方法
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            // 设置工作表名
            template.SetSheetName(0, this._currentInfo.BillNo);

            // Each header cell written below must already exist in the template, because NPOI's
            // GetRow and GetCell return null for undefined rows and cells, and the chained
            // SetCellValue would then throw.
            ISheet sheet = template.GetSheetAt(0);
            sheet.GetRow(0)
                .GetCell(ExcelHelper.GetColIndexByLetter("AF"))
                .SetCellValue(this._currentInfo.BillNo);
            sheet.GetRow(1)
                .GetCell(ExcelHelper.GetColIndexByLetter("AF"))
                .SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.InquireDate));
            sheet.GetRow(2)
                .GetCell(ExcelHelper.GetColIndexByLetter("F"))
                .SetCellValue(this._currentInfo.BillTitle);
            sheet.GetRow(4)
                .GetCell(ExcelHelper.GetColIndexByLetter("H"))
                .SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.QuoteDeadlineDate));
            sheet.GetRow(4)
                .GetCell(ExcelHelper.GetColIndexByLetter("W"))
                .SetCellValue(ExcelHelper.FormatDateTime(this._currentInfo.ExpectDeliveryDate));
            sheet.GetRow(5)
                .GetCell(ExcelHelper.GetColIndexByLetter("H"))
                .SetCellValue(this._currentInfo.DeliveryMode);
            sheet.GetRow(5)
                .GetCell(ExcelHelper.GetColIndexByLetter("W"))
                .SetCellValue(this._currentInfo.DeliveryFormatAddress);
            // A null IsInvoiced leaves the cell empty; true writes 是 and false writes 否.
            sheet.GetRow(6)
                .GetCell(ExcelHelper.GetColIndexByLetter("H"))
                .SetCellValue(this._currentInfo.IsInvoiced.HasValue
                    ? (this._currentInfo.IsInvoiced.Value ? "是" : "否")
                    : string.Empty);
            // The invoice type and tax rate cells are only filled when IsInvoiced is true; for
            // null or false they are written as empty.
            sheet.GetRow(6)
                .GetCell(ExcelHelper.GetColIndexByLetter("W"))
                .SetCellValue(this._currentInfo.IsInvoiced.HasValue && this._currentInfo.IsInvoiced.Value
                    ? this._currentInfo.InvoiceType
                    : string.Empty);
            // The rate is written as text with a percent sign, for example a TaxRate of 13 becomes
            // "13%".
            sheet.GetRow(6)
                .GetCell(ExcelHelper.GetColIndexByLetter("AK"))
                .SetCellValue(this._currentInfo.IsInvoiced.HasValue && this._currentInfo.IsInvoiced.Value
                    ? string.Format("{0}%", this._currentInfo.TaxRate)
                    : string.Empty);
            sheet.GetRow(7)
                .GetCell(ExcelHelper.GetColIndexByLetter("H"))
                .SetCellValue(this._currentInfo.PaymentMode);
            sheet.GetRow(7)
                .GetCell(ExcelHelper.GetColIndexByLetter("W"))
                .SetCellValue(this._currentInfo.PaymentConvention);
            sheet.GetRow(8)
                .GetCell(ExcelHelper.GetColIndexByLetter("H"))
                .SetCellValue(this._currentInfo.Remarks);
            sheet.GetRow(9)
                .GetCell(ExcelHelper.GetColIndexByLetter("E"))
                .SetCellValue(this._currentInfo.OurName);
            sheet.GetRow(9)
                .GetCell(ExcelHelper.GetColIndexByLetter("S"))
                .SetCellValue(this._currentInfo.OurContacterName);
            sheet.GetRow(9)
                .GetCell(ExcelHelper.GetColIndexByLetter("Y"))
                .SetCellValue(base.GetOurContactInfo(null));
            sheet.GetRow(9)
                .GetCell(ExcelHelper.GetColIndexByLetter("AH"))
                .SetCellValue(ExcelHelper.FormatFaxTelephone(this._currentInfo.OurFaxNo, string.Empty, this._currentInfo.OurFaxCountryNo));


            // 产品信息

            /*
             原模板已定义最大产品记录数为10，超过10条为新增
             */

            // 开始行
            int startIndex = 15;

            // The template holds ten product rows starting at zero-based row 15 (rows 15 to 24).
            // Item i is written to row 15 + i.
            for (int i = 0; i < this._currentInfo.UIProdInfos.Count; i++)
            {
                // Items from index 10 on have no template row, so row 15 is copied to the target
                // row and given a height of 400 twips. For 12 items, i = 10 copies to row 25 and i
                // = 11 copies to row 26.
                if (i > 9)  // 第十行没有必要复制
                {
                    sheet.GetRow(startIndex).CopyRowTo(i + startIndex);
                    sheet.GetRow(startIndex + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    sheet.GetRow(startIndex + i).Height = 400;
                }
                // Column B gets the 1-based item number, so item index 0 shows 1.
                sheet.GetRow(i + startIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                sheet.GetRow(i + startIndex)
                    .GetCell(ExcelHelper.GetColIndexByLetter("D"))
                    .SetCellValue(this._currentInfo.UIProdInfos[i].ProdName);
                sheet.GetRow(i + startIndex)
                    .GetCell(ExcelHelper.GetColIndexByLetter("K"))
                    .SetCellValue(this._currentInfo.UIProdInfos[i].DescItem);
                sheet.GetRow(i + startIndex)
                    .GetCell(ExcelHelper.GetColIndexByLetter("P"))
                    .SetCellValue(this._currentInfo.UIProdInfos[i].Unit);
                // An item with no quantity gets an empty quantity cell.
                if (this._currentInfo.UIProdInfos[i].Quantity.HasValue)
                    sheet.GetRow(i + startIndex)
                        .GetCell(ExcelHelper.GetColIndexByLetter("R"))
                        .SetCellValue((double)this._currentInfo.UIProdInfos[i].Quantity);
                else
                    sheet.GetRow(i + startIndex)
                        .GetCell(ExcelHelper.GetColIndexByLetter("R"))
                        .SetCellValue(string.Empty);
                // Column AI holds the item's remarks.
                sheet.GetRow(i + startIndex)
                    .GetCell(ExcelHelper.GetColIndexByLetter("AI"))
                    .SetCellValue(this._currentInfo.UIProdInfos[i].Remarks);
            }

            // At least 10 rows are counted, because the template always keeps its ten product rows
            // even when fewer items exist. With 3 items the footer row is 15 + 10 = 25; with 12
            // items it is 15 + 12 = 27.
            int maxCnt = this._currentInfo.UIProdInfos.Count > 10 ? this._currentInfo.UIProdInfos.Count : 10;
            // 为了打印，如果大于~~10条产品行，以此来描绘出一张图,10 等于 模板中已存的10条记录，foreach中已有获取的新增的行数
            startIndex = startIndex + maxCnt;
            // Columns B and AD in the row right after the product block are cleared to empty text.
            sheet.GetRow(startIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Empty);
            sheet.GetRow(startIndex).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue(string.Empty);

            // The four rows after the product block get fixed heights in twips (400, 100, 400,
            // 1600), which set the printed layout below the product list.
            sheet.GetRow(startIndex).Height = 400;

            sheet.GetRow(startIndex + 1).Height = 100;

            sheet.GetRow(startIndex + 2).Height = 400;
            sheet.GetRow(startIndex + 3).Height = 1600;
        }
        #endregion

        #region 公共属性

        /// <summary>
        /// 是否能够修改
        /// </summary>
        public bool CanModify
        {
            // The bill is modifiable only while it has no subordinate bills; a null list counts as
            // none.
            get
            {
                // 已经发生报价业务的询价单, 不可以更改。
                return this.CurrentInfo.SubordinateInfos == null || this.CurrentInfo.SubordinateInfos.Count <= 0;
            }
        }

        /// <summary>
        /// 采购单所用的图片（不同的采购单可能用不同的图片，那么就需要根据类型进行判定）
        /// </summary>
        public virtual string HeaderImage
        {
            get
            {
                // A missing CurrentInfo counts the same as having no subordinate bills, so the
                // no-quote image is shown.
                if (CurrentInfo == null || CurrentInfo.SubordinateInfos == null ||
                    CurrentInfo.SubordinateInfos.Count <= 0)
                {
                    // The image is a WPF pack URI into the Quabevo.Special.Theme assembly's
                    // resources.
                    return @"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteNo.png";
                }
                else
                {
                    return @"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/BillImages/quoteAlready.png";
                }
            }
        }

        #endregion

        #region 公共构造器

        /// <summary>
        /// The detail mode is fixed to ReadMode here, so this instance always starts as a read-only
        /// view.
        /// </summary>
        public ReadInquireBillDetailViewModel(IInquireBillRepository repository)
            : base(repository)
        {
            DetailViewModelMode = DetailViewModelMode.ReadMode;
        }

        #endregion

        #region 重写ViewModel基类方法

        protected override void OnActivate()
        {
            base.OnActivate();
            // Change notification for the current bill is raised on every activation.
            // OpenSendSupplierRecordView relies on this to show fresh data after its dialog
            // closes.
            NotifyCurrentChanged();
        }

        public override void InitRead(object obj)
        {
            /*
             * 此初始化阅读方法并不适合重新定位到明细处的判定，故优先判定明细的Object是否有值，若有，则退出。
             */
            if (_currentInfo != null)
            {
                // A second InitRead call does nothing and keeps the bill that is already loaded,
                // even if obj refers to another bill.
                return;
            }

            // The collection view is taken from the list manager view model before base.InitRead
            // runs.
            this._infoCollectionView = IocApp.Get<IInquireBillListManagerViewModel>().InfoCollectionView;
            base.InitRead(obj);
        }

        #endregion

        #region 重写基础询价单明细ViewModel相关方法

        public override void BackListManager()
        {
            // 询价单的list是直接指向otherView的拷贝对象，与listManagerView脱离了引用关系，所以。
            // 在返回时需要关闭query(create)并且告知list进行刷新。
            TryClose(); //关闭窗体并销毁ViewModel
            this.ContainerViewModel.ShowScreenInMe(IocApp.Get<IInquireBillListManagerViewModel>());  ////激活父窗体中的窗体替换
        }

        /// <summary>
        /// 修改（进入编辑状态）
        /// </summary>
        public override void Modify()
        {
            // This enforces the same rule as CanModify: when a bill already has subordinate bills,
            // a warning is shown and no editor opens.
            if (this._currentInfo.SubordinateInfos != null && this._currentInfo.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该询价单已经发生了报价业务，不能进行修改！");
                return;
            }

            // The editable inquiry detail view model opens in EditMode on the same _currentInfo
            // object.
            ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.EditMode, _currentInfo, null);
        }

        /// <summary>
        /// 复制（以指定Bill为原型创建新的对象，并进入编辑状态）
        /// </summary>
        public void Copy()
        {
            // The same bill object is passed in CopyMode as the prototype for a new bill.
            ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.CopyMode, _currentInfo, null);
        }

        /// <summary>
        /// 报价
        /// </summary>
        public void Quote()
        {
            // The quote detail view model opens in CopyMode with the inquiry bill as its source.
            ViewManager.ShowDetail<IQuoteBillDetailViewModel>(DetailViewModelMode.CopyMode, _currentInfo, null);
        }

        /// <summary>
        /// 打开比价视图
        /// </summary>
        public void CompareQuotaion()
        {
            // The compare view model opens in ReadMode on the same bill.
            ViewManager.ShowDetail<ICompareQuotaionViewModel>(DetailViewModelMode.ReadMode, this._currentInfo, null);
        }

        #endregion

        #region 公共命令

        /// <summary>
        /// 是否显示打开关联单据
        /// </summary>
        public override bool IsDisplayOpenRelevantBill
        {
            get
            {
                // True only when a bill is loaded and it has a superior bill or at least one
                // subordinate bill.
                return CurrentInfo != null
                       && (CurrentInfo.SuperiorInfo != null
                           || (CurrentInfo.SubordinateInfos != null && CurrentInfo.SubordinateInfos.Count > 0));
            }
        }
        public void OpenSendSupplierRecordView()
        {
            // The send-record dialog opens in EditMode. Its close callback calls OnActivate so
            // change notification for the bill is raised again.
            ViewManager.ShowDetailDialog<ISendSupplierRecordViewModel>(DetailViewModelMode.EditMode, _currentInfo, p =>
            {
                // 因为无对应的Timer能够监听数据的变化，为了得到最新数据，只能至此处通过激活状态来更新数据
                // 但是对在View中使用Hook方式监听关闭事件来手动激活的方法并未获得相应的认可，主要是根据MVVM模式而言，IView应该是无关于Class
                OnActivate();
            });
        }

        /// <summary>
        /// The supplier is looked up by SupplierNo. SingleOrDefault throws if more than one
        /// supplier matches, and no dialog opens if none matches.
        /// </summary>
        public virtual void ReadSupplier(SupplierInfoOfInquire sioi)
        {
            //新开一页来显示供应商
            SupplierInfo supplier = IocApp.Get<ISupplierRepository>()
                                  .Query<SupplierInfo>(p => p.SupplierNo == sioi.SupplierNo)
                                  .SingleOrDefault();
            if (supplier != null)
            {
                ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.ReadMode, supplier, null);
            }
        }

        #endregion
    }
}
