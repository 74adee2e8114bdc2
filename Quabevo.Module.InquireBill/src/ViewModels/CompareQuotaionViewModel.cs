/*
 * Shows the quotes attached to one inquiry bill side by side and acts on a single quote. Per-quote
 * values sit in parallel collections, where position i belongs to the quote in HeaderColunms[i];
 * each header's Index holds that quote bill's Id. The header actions use that Id to find the quote
 * in CurrentInfo.SubordinateInfos, then hide it, start a purchase order from it or show its
 * supplier. Before an order or supplier view opens, the quote's supplier must pass the
 * supplier-storage check. The Excel export lays the same parallel collections into a template.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Caliburn.Micro;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Core.Infrastructure.Helpers;
using NHibernate.Linq;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Infrastructure;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.InquireBill.Repositories;

namespace Quabevo.Module.InquireBill.ViewModels
{
    partial class CompareQuotaionViewModel : BillDetailViewModel<InquireBillInfo>, ICompareQuotaionViewModel
    {
        /// <summary>
        /// Only offered when more than two quotes are shown; with two or fewer there is little to
        /// collapse.
        /// </summary>
        public bool ShowHideBtn
        {
            get { return HeaderColunms.Count > 2; }//大于 显示隐藏相同项 按钮 
        }
        /// <summary>
        /// True whenever the shown headers differ from the quote total in Count, for example Count
        /// 4 with 3 headers after one quote was removed.
        /// </summary>
        public bool ShowAllBtn
        {
            get { return !(HeaderColunms.Count == Count); }//不相等 显示 显示所有费用 按钮
        }
        public int _count = 0;
        /// <summary>
        /// Total number of quotes under the bill. RefreshData sets it from a fresh mirror of the
        /// bill, so removing a header with HideWithHeader does not lower it.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set
            {
                _count = value;
                NotifyOfPropertyChange(() => Count);
            }
        }
        private bool _isEmpty;//是否提示 对比*没有报价内容
        public bool IsEmpty
        {
            get { return _isEmpty; }
            set
            {
                _isEmpty = value;
                NotifyOfPropertyChange(() => IsEmpty);
            }
        }
        private bool _isHideSameRow;
        public bool IsHideSameRow
        {
            get { return _isHideSameRow; }
            set
            {
                _isHideSameRow = value;
                NotifyOfPropertyChange(() => IsHideSameRow);
            }
        }
        private bool _isHideEmptyRow;
        public bool IsHideEmptyRow
        {
            get { return _isHideEmptyRow; }
            set
            {
                _isHideEmptyRow = value;
                NotifyOfPropertyChange(() => IsHideEmptyRow);
            }
        }

        /// <summary>
        /// Bill number and title joined by a space, or empty while no bill is loaded.
        /// </summary>
        public string BillTitle
        {
            get
            {
                if (CurrentInfo == null)
                    return string.Empty;
                return string.Format("{0} {1}", CurrentInfo.BillNo, CurrentInfo.BillTitle);
            }
        }

        public override string InfoNo
        {
            get { return "对比报价"; }
        }

        /// <summary>
        /// Every collection is created up front, so the view and ExportToExcel can index them
        /// before any bill is loaded.
        /// </summary>
        public CompareQuotaionViewModel()
        {
            _repository = new InquireBillRepository();
            HeaderColunms = new System.Collections.ObjectModel.ObservableCollection<BindingHeader>();
            BindingProdInfo = new System.Collections.ObjectModel.ObservableCollection<BindingProdInfo>();
            Amount = new System.Collections.ObjectModel.ObservableCollection<string>();
            AmountBack = new System.Collections.ObjectModel.ObservableCollection<decimal>();
            AmountFlag = new System.Collections.ObjectModel.ObservableCollection<bool>();
            QuoteDesc = new System.Collections.ObjectModel.ObservableCollection<string>();
            Attachments = new System.Collections.ObjectModel.ObservableCollection<AttachmentInfoOfBill>();
            QuoteDate = new System.Collections.ObjectModel.ObservableCollection<string>();
            ProvinceTextAndCityText = new System.Collections.ObjectModel.ObservableCollection<string>();
            BusinessAddress = new System.Collections.ObjectModel.ObservableCollection<string>();
            MainProducts = new System.Collections.ObjectModel.ObservableCollection<string>();
            MainIndustry = new System.Collections.ObjectModel.ObservableCollection<string>();
            ManagingMode = new System.Collections.ObjectModel.ObservableCollection<string>();
            Employees = new System.Collections.ObjectModel.ObservableCollection<string>();
            Turnover = new System.Collections.ObjectModel.ObservableCollection<string>();
            CompanyType = new System.Collections.ObjectModel.ObservableCollection<string>();
            RegisteredCapital = new System.Collections.ObjectModel.ObservableCollection<string>();
            BusinessDeadline = new System.Collections.ObjectModel.ObservableCollection<string>();
            BusinessModeText = new System.Collections.ObjectModel.ObservableCollection<string>();
            EstablishDate = new System.Collections.ObjectModel.ObservableCollection<string>();
            InspectionRecord = new System.Collections.ObjectModel.ObservableCollection<string>();
            Approve = new System.Collections.ObjectModel.ObservableCollection<string>();
            Legalize = new System.Collections.ObjectModel.ObservableCollection<string>();
            ContacterName = new System.Collections.ObjectModel.ObservableCollection<string>();
            ContacterPhone = new System.Collections.ObjectModel.ObservableCollection<string>();
            ContacterMobile = new System.Collections.ObjectModel.ObservableCollection<string>();
            ContacterFax = new System.Collections.ObjectModel.ObservableCollection<string>();
            ContacterMail = new System.Collections.ObjectModel.ObservableCollection<string>();
        }


        //显示全部报价
        public void ShowAllHeader()
        {
            // Clears the repository session before rebuilding, so the rebuild is not served the
            // SubordinateInfos list that HideWithHeader trimmed in memory.
            _repository.ClearSession();
            LoadNewInfo();
        }

        //移除此项
        public void HideWithHeader(BindingHeader header)
        {
            // Removes the quote only from the in-memory bill and then rebuilds the comparison;
            // ShowAllHeader brings it back.
            var quoteBill = CurrentInfo.SubordinateInfos.SingleOrDefault(p => p.Id == header.Index);
            if (quoteBill != null)
            {
                CurrentInfo.SubordinateInfos.Remove(quoteBill);
                LoadNewInfo();
            }
        }
        //生成订购单
        public void OrderWithHeader(BindingHeader header)
        {
            // header.Index is matched against quote Ids, not positions. A missing Id makes the
            // method do nothing.
            QuoteBillInfo qb = CurrentInfo.SubordinateInfos.SingleOrDefault(p => p.Id == header.Index);
            if (qb != null)
            {
                //重新读取数据
                var rep = Container.IocApp.Get<IQuoteBillRepository>();
                // Reloads the quote by bill number so the order starts from stored data rather
                // than the cached entity. SingleOrDefault throws if two quotes share the number.
                qb = rep.Query<QuoteBillInfo>(x => x.BillNo == qb.BillNo).SingleOrDefault();
                //读取完成
                IList<ProdInfoOfQuote> originalProds = qb.ProdInfos;
                //响应批量生成采购单时的 选择采购物品的选中与反选
                if (this.BindingProdInfo != null)
                {
                    //选中的listbox项数
                    int checkedNum = BindingProdInfo.Where(tt => tt.IsChecked).Count();
                    // Items are filtered only when at least one row is checked and the row count
                    // matches the quote's item count. Rows are matched to items by position. With
                    // nothing checked, every item goes into the order.
                    if (checkedNum != 0 && BindingProdInfo.Count == qb.ProdInfos.Count)
                    {
                        List<ProdInfoOfQuote> newList = new List<ProdInfoOfQuote>();
                        // Example: three rows with rows 0 and 2 checked gives a list holding
                        // qb.ProdInfos[0] and qb.ProdInfos[2].
                        for (int i = 0; i < BindingProdInfo.Count; i++)
                        {
                            if (BindingProdInfo[i].IsChecked)
                            {
                                newList.Add(qb.ProdInfos[i]);
                            }
                        }
                        // Swaps the item list on the reloaded quote only for the duration of the
                        // ShowDetail call that follows.
                        qb.ProdInfos = newList;
                    }
                }
                /*检查是否对应供应商入库*/
                if (!ReadSupplierCheck(qb))
                {
                    // ProdInfos is restored before this early return, so qb keeps all its items.
                    qb.ProdInfos = originalProds;
                    return;//等待供应商入库之后再操作
                }
                // The order view is created from the quote while it carries just the checked
                // items; the original list is put back right after.
                ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.Create, qb);
                //写回原始的list
                qb.ProdInfos = originalProds;
            }
        }

        public override void CopyFromSuperiorBill()
        {
            // Clears both hide options so a newly picked bill starts fully shown.
            IsHideEmptyRow = false;
            IsHideSameRow = false;
            var vm = Container.IocApp.Get<IInquireBillSelectionListManagerViewModel>();
            // Lists only bills with more than one quote, newest bill number first;
            // InquireBillSelected receives the chosen bill.
            vm.InitInfoCollectionView(() => Container.IocApp.Get<IInquireBillRepository>().Query<InquireBillInfo>(null, true).List().Where(bill => bill.SubordinateInfosCount > 1).ToList(), "BillNo", ListSortDirection.Descending, InquireBillSelected);
            ActivateItem(vm);
            //无需定位子窗口，默认跟随主窗口时按出现
            _childView.WindowState = Core.WPF.Infrastructure.Controls.ChildViewState.Normal;
        }

        #region  属性
        /// <summary>
        /// One entry per shown quote. Its position is the index used in every parallel collection
        /// below and in the export columns.
        /// </summary>
        public ObservableCollection<BindingHeader> HeaderColunms { get; set; }
        public ObservableCollection<BindingProdInfo> BindingProdInfo { get; set; }

        /// <summary>
        /// Display text of each quote's total. AmountBack keeps the same totals as decimals for
        /// comparison.
        /// </summary>
        public ObservableCollection<string> Amount { get; set; }
        //备份的 不进行格式化的货币值
        public ObservableCollection<decimal> AmountBack { get; set; }
        public ObservableCollection<string> QuoteDesc { get; set; }
        public ObservableCollection<AttachmentInfoOfBill> Attachments { get; set; }
        public ObservableCollection<string> QuoteDate { get; set; }
        public ObservableCollection<string> ProvinceTextAndCityText { get; set; }
        public ObservableCollection<string> BusinessAddress { get; set; }
        public ObservableCollection<string> MainProducts { get; set; }
        public ObservableCollection<string> MainIndustry { get; set; }
        public ObservableCollection<string> ManagingMode { get; set; }
        public ObservableCollection<string> Employees { get; set; }//人数
        public ObservableCollection<string> Turnover { get; set; }//营业额
        public ObservableCollection<string> CompanyType { get; set; }
        public ObservableCollection<string> RegisteredCapital { get; set; }
        public ObservableCollection<string> BusinessDeadline { get; set; }
        public ObservableCollection<string> BusinessModeText { get; set; }
        public ObservableCollection<string> EstablishDate { get; set; }
        public ObservableCollection<string> InspectionRecord { get; set; }
        public ObservableCollection<string> Approve { get; set; }
        public ObservableCollection<string> Legalize { get; set; }

        public ObservableCollection<string> ContacterName { get; set; }

        public ObservableCollection<string> ContacterPhone { get; set; }

        public ObservableCollection<string> ContacterMobile { get; set; }
        public ObservableCollection<string> ContacterFax { get; set; }
        public ObservableCollection<string> ContacterMail { get; set; }
        ///对比货币， 向下箭头 上升标志
        public ObservableCollection<bool> AmountFlag { get; set; }

        /// <summary>
        /// Ensures the bill picker opens automatically only once for this view model.
        /// </summary>
        private bool _isFirstOpen = true;

        #endregion
        protected override void OnInitialize()
        {
            base.OnInitialize();
        }
        /// <summary>
        /// 窗口打开时初始化数据
        /// </summary>
        /// <param name="childWindow"></param>
        public override void ChildViewLoaded(Core.WPF.Infrastructure.Controls.ChildWindow childWindow)
        {

            base.ChildViewLoaded(childWindow);
            // _anotherInfo is null when the view was opened without a bill to compare.
            if (_anotherInfo == null)
            {
                // On the first open with any non-deleted bill, the method returns here. The picker
                // opens only if a bill has more than one quote; otherwise the view stays blank
                // without the empty notice. Later opens without a bill fall through to IsEmpty.
                if (_repository.Query<InquireBillInfo>(p => p.IsDeleted == false).List().Count() > 0 && _isFirstOpen)
                {
                    if (_repository.Query<InquireBillInfo>(p => p.IsDeleted == false).List().Where(bill => bill.SubordinateInfosCount > 1).Count() > 0)
                    {
                        CopyFromSuperiorBill();
                    }
                    _isFirstOpen = false;
                    return;
                }
                // Reached on a later open without a bill, or when there are no non-deleted bills
                // at all.
                IsEmpty = true;
            }
        }
        public override void RefreshData()
        {
            // Session is cleared first so the mirror and rebuild below read current data rather
            // than cached entities.
            _repository.ClearSession();
            if (_anotherInfo != null)
            {
                Count = _repository.GetMirror<InquireBillInfo>(_anotherInfo).SubordinateInfos.Count;
                LoadNewInfo();
            }
        }  

        /// <summary>
        /// 查看某一供应商的报价
        /// </summary>
        /// <param name="header"></param>
        public void ReadQuoteBill(BindingHeader header)
        {
            // Same Id lookup and reload by bill number as OrderWithHeader, but it opens a
            // read-only dialog for the quote's supplier.
            QuoteBillInfo qb = CurrentInfo.SubordinateInfos.SingleOrDefault(p => p.Id == header.Index);
            if (qb != null)
            {
                //重新读取数据
                var rep = Container.IocApp.Get<IQuoteBillRepository>();
                qb = rep.Query<QuoteBillInfo>(x => x.BillNo == qb.BillNo).SingleOrDefault();
                //读取完成
                /*检查是否对应供应商入库*/
                if (!ReadSupplierCheck(qb))
                {
                    return;//等待供应商入库之后再操作
                }
                //有可能产生问题容器会被关闭时
                ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.Read, qb.SupplierInfo);
            }
        }

        /// <summary>
        /// 检查供应商是否需要入库
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool ReadSupplierCheck(QuoteBillInfo info)
        {
            // Returns true straight away when the supplier is already saved, or when the read view
            // model reports it cannot be saved.
            if (!info.IsSupplierSaved)
            {
                var billVM = Container.IocApp.Get<IReadQuoteBillDetailViewModel>();//是否需要入库
                billVM.InitRead(info);
                if (billVM.CanSupplierSave)
                {
                    // Declining the prompt returns false, so the calling action is abandoned.
                    if (MessageDialogView.ShowDialog(SelfView, "该供应商还未保存到供应商库，建议您先对供应商进行入库，否则无法生成订购单，现在立即入库？") == MessageDialogResult.No)
                    {
                        return false;
                    }
                    // Even after saving, the method returns false. The user has to trigger the
                    // action again, and the reloaded quote then passes the check.
                    billVM.SaveSupplierInfo();

                    return false;
                }
            }
            return true;
        }

        public void ReadInquireBill()
        {
            // Closes this comparison before opening the inquiry bill itself in read mode.
            this.TryClose();
            var viewModel = Container.IocApp.Get<IReadInquireBillDetailViewModel>();
            viewModel.InitRead(_currentInfo);
            ViewManager.ShowDetail(viewModel, DetailViewModelMode.Read, _currentInfo);
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return Container.IocApp.Get<IContainerInquireBillManagerViewModel>(); }
        }

        public override void BackListManager()
        {
            this.TryClose();
        }

        public override string ExportExcelTemplatePath
        {
            // Template file sits in the shared Excel template folder; ExportToExcel expects its
            // row layout.
            get { return string.Format("{0}\\对比报价表导出模板.xls", ExcelHelper.TemplatePath); }
        }

        public override string ExportExcelDefaultName
        {
            // Bill number plus today's date in yyyyMMdd form.
            get { return string.Format("对比报价-{0}-{1}", CurrentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd")); }
        }

        public override void Export()
        {
            // Export is refused with a warning unless the bill has at least one quote.
            if (CurrentInfo == null ||
                CurrentInfo.SubordinateInfos == null ||
                CurrentInfo.SubordinateInfos.Count == 0)
            {
                MessageDialogView.ShowWarning(SelfView, "对不起，没有相对应的询价单！", MessageDialogButton.OK);
                return;
            }
            base.Export();
        }

        public override void ExportToExcel(IWorkbook template)
        {
            // The template already holds the first quote's block, so only quotes from index 1 on
            // get new cells.
            ISheet sheet = template.GetSheetAt(0);
            // Each quote occupies 15 columns. order tracks where the current quote's block starts,
            // beginning at 6.
            int interval = 15;
            int order = 6;
            ICellStyle style = null;
            // Example with two quotes: index 0 only moves order from 6 to 21. Index 1 creates
            // columns 21–35 in rows 5–40 and moves order to 36.
            for (int index = 0; index < HeaderColunms.Count; index++)
            {
                if (index >= 1)
                {
                    if (style == null)
                    {
                        style = template.CreateCellStyle();
                        style.BorderTop = BorderStyle.Thin;
                        style.BorderLeft = BorderStyle.Thin;
                        style.BorderRight = BorderStyle.Thin;
                        style.BorderBottom = BorderStyle.Thin;
                        style.Alignment = HorizontalAlignment.Center;
                        style.VerticalAlignment = VerticalAlignment.Center;
                    }
                    // Rows 5 through 40 make up the whole template body, from the header row to
                    // the last contact row.
                    for (int i = 5; i < 41; i++)
                    {
                        int cellIndex = order;

                        for (int j = 0; j < interval; j++)
                        {
                            var cell = sheet.GetRow(i).CreateCell(cellIndex);
                            cell.CellStyle = style;
                            cellIndex++;
                        }
                        // Rows 6, 13, 15, 19 and 35 are not merged per quote. They are merged
                        // across the full width after the loop.
                        switch (i)
                        {
                            case 6:
                                break;
                            case 13:
                                break;
                            case 15:
                                break;
                            case 19:
                                break;
                            case 35:
                                break;
                            default:
                                // Merges this quote's 15 new cells in row i into one cell,
                                // spanning cellIndex-15 to cellIndex-1.
                                sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(i, i, cellIndex - interval, cellIndex - 1));
                                break;
                        }
                    }
                }
                // Advances even for index 0, so the full-width merges below end at the last
                // quote's final column.
                order += interval;
            }
            // With two quotes order is 36, so these rows span columns 1–35.
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(6, 6, 1, order - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(13, 13, 1, order - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(15, 15, 1, order - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(19, 19, 1, order - 1));
            sheet.AddMergedRegion(new NPOI.SS.Util.CellRangeAddress(35, 35, 1, order - 1));

            // Cells[n] indexes the row's existing cells by position in NPOI, so these offsets
            // depend on the template's cell layout.
            sheet.GetRow(3).Cells[5].SetCellValue(CurrentInfo.BillNo);
            sheet.GetRow(3).Cells[18].SetCellValue(CurrentInfo.BillTitle);
            sheet.GetRow(3).Cells[41].SetCellValue(string.Format("报价数：{0}", Count));
            // Every parallel collection must hold at least HeaderColunms.Count entries, or the
            // indexing below throws.
            for (int i = 0; i < HeaderColunms.Count; i++)
            {
                // Quote i's values go into position 5 + 15*i, for example positions 5 and 20 for
                // two quotes.
                sheet.GetRow(5).Cells[5 + interval * i].SetCellValue(HeaderColunms[i].Name);
                sheet.GetRow(14).Cells[5 + interval * i].SetCellValue(Amount[i]);
                sheet.GetRow(16).Cells[5 + interval * i].SetCellValue(QuoteDesc[i]);
                sheet.GetRow(17).Cells[5 + interval * i].SetCellValue(Attachments[i].InfoName);
                sheet.GetRow(18).Cells[5 + interval * i].SetCellValue(QuoteDate[i]);
                sheet.GetRow(20).Cells[5 + interval * i].SetCellValue(ProvinceTextAndCityText[i]);
                sheet.GetRow(21).Cells[5 + interval * i].SetCellValue(BusinessAddress[i]);
                sheet.GetRow(22).Cells[5 + interval * i].SetCellValue(MainProducts[i]);
                sheet.GetRow(23).Cells[5 + interval * i].SetCellValue(MainIndustry[i]);
                sheet.GetRow(24).Cells[5 + interval * i].SetCellValue(ManagingMode[i]);
                sheet.GetRow(25).Cells[5 + interval * i].SetCellValue(Employees[i]);
                sheet.GetRow(26).Cells[5 + interval * i].SetCellValue(Turnover[i]);
                sheet.GetRow(27).Cells[5 + interval * i].SetCellValue(CompanyType[i]);
                sheet.GetRow(28).Cells[5 + interval * i].SetCellValue(RegisteredCapital[i]);
                sheet.GetRow(29).Cells[5 + interval * i].SetCellValue(BusinessDeadline[i]);
                sheet.GetRow(30).Cells[5 + interval * i].SetCellValue(BusinessModeText[i]);
                sheet.GetRow(31).Cells[5 + interval * i].SetCellValue(EstablishDate[i]);
                sheet.GetRow(32).Cells[5 + interval * i].SetCellValue(InspectionRecord[i]);
                sheet.GetRow(33).Cells[5 + interval * i].SetCellValue(Approve[i]);
                sheet.GetRow(34).Cells[5 + interval * i].SetCellValue(Legalize[i]);
                sheet.GetRow(36).Cells[5 + interval * i].SetCellValue(ContacterName[i]);
                sheet.GetRow(37).Cells[5 + interval * i].SetCellValue(ContacterPhone[i]);
                sheet.GetRow(38).Cells[5 + interval * i].SetCellValue(ContacterMobile[i]);
                sheet.GetRow(39).Cells[5 + interval * i].SetCellValue(ContacterFax[i]);
                sheet.GetRow(40).Cells[5 + interval * i].SetCellValue(ContacterMail[i]);

            }
            //每种物料共有七行， 物料从第六行开始
            int interval2 = 7;
            // row2 is the first row of the current item block; the first block uses the template's
            // rows 6–12.
            int row2 = 6;
            for (int row1 = 0; row1 < this.BindingProdInfo.Count; row1++)
            {
                // From the second item on, the template's first seven-row block is copied to row2
                // before it is filled.
                if (row1 >= 1)
                {
                    sheet.GetRow(6).CopyRowTo(row2);
                    sheet.GetRow(7).CopyRowTo(row2+1);
                    sheet.GetRow(8).CopyRowTo(row2+2);
                    sheet.GetRow(9).CopyRowTo(row2+3);
                    sheet.GetRow(10).CopyRowTo(row2+4);
                    sheet.GetRow(11).CopyRowTo(row2+5);
                    sheet.GetRow(12).CopyRowTo(row2+6);
                }
                // First row of the block: item index, name, purchase count and unit.
                sheet.GetRow(row2).Cells[0].SetCellValue(string.Format("{0}{1} 采购{2}{3}", BindingProdInfo[row1].Index, BindingProdInfo[row1].ProdName, BindingProdInfo[row1].Count, BindingProdInfo[row1].ProdUnit));
                // One column per quote, taken from the item's own Amount list, so a quote missing
                // this item is not padded.
                for (int column = 0; column < BindingProdInfo[row1].Amount.Count; column++)
                {
                    sheet.GetRow(row2 + 1).Cells[5 + interval * column].SetCellValue(BindingProdInfo[row1].UnitPrice[column]);
                    sheet.GetRow(row2 + 2).Cells[5 + interval * column].SetCellValue(BindingProdInfo[row1].Amount[column]);
                    sheet.GetRow(row2 + 3).Cells[5 + interval * column].SetCellValue(BindingProdInfo[row1].PriceExpiryDate[column]);
                    sheet.GetRow(row2 + 4).Cells[5 + interval * column].SetCellValue(BindingProdInfo[row1].DeliveryDays[column]);
                    sheet.GetRow(row2 + 5).Cells[5 + interval * column].SetCellValue(BindingProdInfo[row1].ItemDesc[column]);
                    sheet.GetRow(row2 + 6).Cells[5 + interval * column].SetCellValue(BindingProdInfo[row1].Remarks[column]);
                }
                // Moves to the next seven-row block, for example from row 6 to row 13.
                row2 += interval2;
            }
        }
    }
}
