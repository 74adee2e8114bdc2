/*
 * Lists purchase requisitions in a collection view, filtered by the search fields and sorted by
 * bill number descending, and sends list actions to detail screens. On initialization it builds
 * the status and department search options, takes the preloaded bills from the shared
 * ListDataFactory, and subscribes to that factory's PurchaseRequisitionDataLoaded event;
 * RefreshData, LoadData and RefreshCount notices then re-filter, reload or recount the list.
 * InfosCount always holds the service's total row count, while ListCount holds how many rows are
 * shown, and ListCount is only set once isloading is false. Read, modify and transfer to inquiry
 * work on a copy obtained through GetMirror, and Excel import reads one workbook into one or more
 * requisition detail screens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.InquireBill;
using Quabevo.View.Interface.PurchaseRequisitionBill;

namespace Quabevo.View.PurchaseRequisitionBill.ViewModels
{
    /// <summary>
    /// 请购单列表
    /// </summary>
    internal class PurchaseRequisitionBillListManagerViewModel : Quabevo.Module.Bill.Base.BillListManagerViewModel<PurchaseRequisitionBillInfo, IPurchaseRequisitionBillDetailViewModel>, IPurchaseRequisitionBillListManagerViewModel
    {
        /// <summary>
        /// Supplies the total row count, bill mirrors and the related-bill check, and saves deleted
        /// bills.
        /// </summary>
        private readonly IPurchaseRequisitionService _purchaseRequisitionService;
        private readonly ICommonParamService _commonParamService;

        /// <summary>
        /// Resolved from ClassFactory on every read and never cached.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IContainerPurchaseRequisitionBillManagerViewModel>();
            }
        }

        public PurchaseRequisitionBillListManagerViewModel(IPurchaseRequisitionService purchaseRequisitionService, ICommonParamService commonParamService)
        {
            _purchaseRequisitionService = purchaseRequisitionService;
            _commonParamService = commonParamService;
            this.DisplayName = "请购单管理";
        }

        #region 属性

        private Dictionary<string, string> _departments;
        /// <summary>
        /// 搜索用的部门列表，键为显示名，值为过滤值（"全部"为空值）
        /// </summary>
        public Dictionary<string, string> Departments
        {
            get { return _departments; }
            set
            {
                _departments = value;
                NotifyOfPropertyChange(() => Departments);
            }
        }

        #endregion

        #region 加载

        /// <summary>
        /// Recounts, then re-runs FilterItem over the loaded bills; SetListCount is skipped while
        /// isloading is still set.
        /// </summary>
        public override void RefreshData()
        {
            NotifyAll();
            if (InfoCollectionView != null)
            {
                IsClearFilter = true;
                InfoCollectionView.Refresh();
                if (!isloading)
                {
                    SetListCount();
                }
            }
        }

        public override void NotifyAll()
        {
            // InfosCount is the server-side total, not the number of bills loaded into _infos.
            InfosCount = _purchaseRequisitionService.GetRowCount();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // "全部" maps to an empty string, and FilterItem skips the status test when the value is
            // empty, so that entry shows every status. The search value starts empty to match.
            BillStatuses = new Dictionary<string, string>() { { "全部", "" }, { "未订购", "未订购" }, { "部分订购", "部分订购" }, { "全部订购", "全部订购" } };
            SetSearchValue("BillStatus", "");
            // Department options are rebuilt before the data loads, so a stale department search
            // value is cleared before the first filter runs.
            InitSearchDepartment();
            InitializeData();
            InitInfoCollectionView(_infos, "BillNo", ListSortDirection.Descending);

            // Example: with a first-load limit of 200 and 150 bills in total, every bill is
            // already loaded, so ListCount becomes 150 and loading ends. With 500 in total and 200
            // loaded, both stay unchanged here until a later LoadData notice arrives.
            if (InfosCount <= AppSetting.LoadData().PurchaseRequisitionFirstLoadCount || _infos.Count == InfosCount)
            {
                ListCount = InfosCount;
                isloading = false;
            }

            // The handler is attached to the factory singleton, so this screen receives every
            // later requisition load notice.
            ListDataFactory.GetInstance().PurchaseRequisitionDataLoaded += PurchaseRequisitionBillListManagerViewModel_DataLoaded;
        }

        public void PurchaseRequisitionBillListManagerViewModel_DataLoaded(object sender, DataRoutedEventArgs e)
        {
            if (e.DataRoutedType == DataRoutedType.RefreshData)
            {
                RefreshData();
            }
            else if (e.DataRoutedType == DataRoutedType.LoadData)
            {
                // The load replaces _infos and refreshes a view bound to controls, so it runs on
                // the UI thread. The wait cursor is cleared in finally even when the load throws.
                UIThread.Invoke(() =>
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        LoadData();
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        Mouse.OverrideCursor = null;
                    }
                });
            }
            else if (e.DataRoutedType == DataRoutedType.RefreshCount)
            {
                NotifyAll();
            }
        }

        /// <summary>
        /// Order matters: fetch the bills, recount the total, re-filter the view, then record the
        /// shown count.
        /// </summary>
        public void LoadData()
        {
            InitializeData();
            NotifyAll();
            _infoCollectionView.Refresh();
            SetListCount();
        }

        private void InitializeData()
        {
            // Replaces the list reference with whatever the factory currently holds.
            _infos = ListDataFactory.GetInstance().UILoadPurchaseRequisitionBillInfos();
        }

        protected override void OnActivate()
        {
            // Re-counts and re-filters when the screen comes back to the front, but only if bills
            // are already loaded.
            if (_infos != null && _infos.Count > 0)
            {
                NotifyAll();
                _infoCollectionView.Refresh();
            }
        }

        /// <summary>
        /// 初始化搜索部门列表
        /// </summary>
        public void InitSearchDepartment()
        {
            // The old selection is read before the options are rebuilt, so ResetSearchCondition
            // can check it against the new list.
            var prev = GetSearchValue("Department");
            var departments = new Dictionary<string, string>() { { "全部", "" } };
            foreach (var param in _commonParamService.GetDepartmentParams(false))
            {
                // Empty and repeated names are skipped, so two parameters both named "Sales" give
                // a single option. Key and value are both the name.
                if (param.ParamName.IsNotNullOrEmpty() && !departments.ContainsKey(param.ParamName))
                {
                    departments.Add(param.ParamName, param.ParamName);
                }
            }
            Departments = departments;
            // A department that was renamed or removed is dropped from the search.
            ResetSearchCondition(prev, departments, "Department");
        }

        #endregion

        #region 单据操作

        public override void Read()
        {
            // Nothing opens when the current row has no mirror.
            var info = _purchaseRequisitionService.GetMirror(GetCurrentInfo());
            if (info == null)
            {
                return;
            }
            ViewManager.ShowDetail<IReadPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.ReadOnly, info);
        }

        public override void New()
        {
            ViewManager.ShowDetail<IPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.New, null);
        }

        public override void Modify()
        {
            var info = _purchaseRequisitionService.GetMirror(GetCurrentInfo());
            if (info == null)
            {
                return;
            }
            //未订购状态，调用修改；否则调用只能修改备注
            if (info.Status == "未订购")
            {
                ViewManager.ShowDetail<IPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.Modify, info);
            }
            else
            {
                ViewManager.ShowDetail<IPartReadPurchaseRequisitionBillDetailViewModel>(DetailViewModelMode.Modify, info);
            }
        }

        public override void Delete()
        {
            // Delete works on the list row itself, not a mirror.
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null)
            {
                return;
            }
            // A requisition that already has an inquiry or order is never deleted.
            if (_purchaseRequisitionService.HasRelevantBill(currentInfo.BillNo))
            {
                MessageDialogView.ShowWarning(SelfView, "该请购单已经发生了询价或订购业务，不能删除！您可以查看相关单据！");
                return;
            }
            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！", MessageDialogButton.OKCancel) == MessageDialogResult.OK)
            {
                // After confirmation the base delete runs and the bill is saved through the
                // service. The total is then recounted, and ListCount drops by one to match the
                // removed row.
                base.Delete();
                _purchaseRequisitionService.Save(currentInfo);
                NotifyAll();
                ListCount--;
                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            }
        }

        /// <summary>
        /// 订购：当前请购单转为采购单
        /// </summary>
        public void Order()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            // The conversion goes through a newly resolved read view model that is initialised
            // with the list row, so this screen holds no order logic of its own.
            var readModel = ClassFactory.GetInstance<IReadPurchaseRequisitionBillDetailViewModel>();
            readModel.InitRead(info);
            readModel.Order();
        }

        /// <summary>
        /// 询价：当前请购单转为询价单
        /// </summary>
        public void Inquire()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            // Same route as Order, ending in the read view model's inquiry conversion.
            var readModel = ClassFactory.GetInstance<IReadPurchaseRequisitionBillDetailViewModel>();
            readModel.InitRead(info);
            readModel.Inquire();
        }

        /// <summary>
        /// 从Excel导入请购单
        /// </summary>
        public void ReqBillImport()
        {
            // fromScreen is left null, so the import opens a new requisition screen.
            Import("请购单");
        }

        #endregion

        #region 导入

        /// <summary>
        /// 导入。"Inquire"：当前请购单转入新询价单；"Quote"：以当前请购单最近的询价单转入报价；
        /// 其他（如请购单界面的"请购单"）：从Excel导入到 fromScreen 的请购单，没有时新开一张。
        /// </summary>
        public void Import(string importType, ScreenViewModel fromScreen = null)
        {
            // Transfers to an inquiry or a quote use the selected bill and need no file dialog.
            if (importType == "Inquire" || importType == "Quote")
            {
                ImportToInquireOrQuote(importType);
                return;
            }
            var workbook = OpenImportWorkbook();
            if (workbook == null)
            {
                return;
            }
            // Not saved, so the user reviews the imported screen and saves it.
            ImportFromWorkbook(workbook, fromScreen, false);
        }

        /// <summary>
        /// 批量导入：同一导入重复 repeatTimes 次；Excel导入只选一次文件，每次新开请购单并保存
        /// </summary>
        public void BatchImport(string importType, int repeatTimes, ScreenViewModel fromScreen = null)
        {
            if (importType == "Inquire" || importType == "Quote")
            {
                // Each pass reads the current selection again, so the same bill is transferred
                // repeatedly.
                for (int i = 0; i < repeatTimes; i++)
                {
                    ImportToInquireOrQuote(importType);
                }
                return;
            }
            // The file is chosen and read once. Every pass reuses the same workbook object,
            // ignores fromScreen, and saves and closes its own new screen. A repeatTimes of zero
            // or less does nothing after the file is chosen.
            var workbook = OpenImportWorkbook();
            if (workbook == null)
            {
                return;
            }
            for (int i = 0; i < repeatTimes; i++)
            {
                ImportFromWorkbook(workbook, null, true);
            }
        }

        private void ImportToInquireOrQuote(string importType)
        {
            var info = _purchaseRequisitionService.GetMirror(GetCurrentInfo());
            if (info == null)
            {
                return;
            }
            if (importType == "Inquire")
            {
                // The mirrored requisition is passed as the new inquiry's source bill.
                ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.New, info);
                return;
            }
            // A quote is always drawn from an inquiry, so the requisition's latest inquiry is used.
            var inquireInfo = info.InquireBillInfos == null ? null : info.InquireBillInfos.Where(x => !x.IsDeleted).OrderBy(x => x.Id).LastOrDefault();
            // Example: inquiries with Id 3 and 5 plus a deleted Id 7 give 5, the highest
            // non-deleted Id. When there are none, nothing opens.
            if (inquireInfo == null)
            {
                return;
            }
            var readModel = ClassFactory.GetInstance<IReadInquireBillDetailViewModel>();
            readModel.InitRead(inquireInfo);
            readModel.Quote();
        }

        private static IWorkbook OpenImportWorkbook()
        {
            // Accepts both .xls and .xlsx. WorkbookFactory.Create picks the matching format from
            // the stream content.
            var dialog = new OpenFileDialog { Filter = "Excel|*.xls;*.xlsx" };
            // ShowDialog returns a nullable bool, so both cancel and a closed dialog give null.
            if (dialog.ShowDialog() != true)
            {
                return null;
            }
            // The workbook is built before the using block closes the stream, so later imports
            // work from the returned object, not the file.
            using (var fs = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read))
            {
                return WorkbookFactory.Create(fs);
            }
        }

        private static void ImportFromWorkbook(IWorkbook workbook, ScreenViewModel fromScreen, bool save)
        {
            // fromScreen is used only when it is the concrete requisition detail view model.
            // Otherwise a new one is resolved and shown in New mode before the import. The cast to
            // the class is needed because ImportFromExcel is called on the class.
            var detailViewModel = fromScreen as PurchaseRequisitionBillDetailViewModel;
            if (detailViewModel == null)
            {
                detailViewModel = ClassFactory.GetInstance<IPurchaseRequisitionBillDetailViewModel>() as PurchaseRequisitionBillDetailViewModel;
                if (detailViewModel == null)
                {
                    return;
                }
                ViewManager.ShowDetail(detailViewModel, DetailViewModelMode.New);
            }
            detailViewModel.ImportFromExcel(workbook);
            // A batch import saves each screen and closes it before the next pass.
            if (save)
            {
                detailViewModel.Save();
                detailViewModel.TryClose();
            }
        }

        #endregion

        #region 过滤

        protected override DateTime FilterCompareDate(PurchaseRequisitionBillInfo info)
        {
            // A bill without a requisition date is compared as DateTime.MinValue.
            return info.PurchaseRequisitionDate ?? default(DateTime);
        }

        /// <summary>
        /// 文本搜索匹配单号、商品名称或商品编号；另按部门（申请部门记在 OurName）、状态、申请日期、交货期限过滤
        /// </summary>
        public override bool FilterItem(BillInfo info)
        {
            // Rows that are not requisitions are always hidden.
            var _info = info as PurchaseRequisitionBillInfo;
            if (_info == null)
            {
                return false;
            }

            // The text passes when it is found in the bill number or in any product's name or
            // custom number. A bill with no products can match only on its number.
            if (GetUsingSearchValue("BillTitle").IsNotNullOrEmpty())
            {
                var text = GetUsingSearchValue("BillTitle");
                if (!_info.BillNo.CompareContains(text))
                {
                    if (_info.ProdInfos == null || !_info.ProdInfos.Any(x => x.ProdName.CompareContains(text) || x.ProdCustomNo.CompareContains(text)))
                    {
                        return false;
                    }
                }
            }

            // The chosen department passes when it equals either OurName or Department.
            if (GetUsingSearchValue("Department").IsNotNullOrEmpty() && _info.OurName != GetUsingSearchValue("Department") && _info.Department != GetUsingSearchValue("Department"))
            {
                return false;
            }

            if (GetUsingSearchValue("BillStatus").IsNotNullOrEmpty() && _info.Status != GetUsingSearchValue("BillStatus"))
            {
                return false;
            }

            // Both date ranges are inclusive and compare whole days, so a bill dated late on the
            // end day still passes. A bill with no requisition date skips this range entirely.
            if (_info.PurchaseRequisitionDate != null)
            {
                if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty() && _info.PurchaseRequisitionDate.Value.Date < DateTime.Parse(GetUsingSearchValue("DateStart")).Date)
                {
                    return false;
                }
                if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty() && _info.PurchaseRequisitionDate.Value.Date > DateTime.Parse(GetUsingSearchValue("DateEnd")).Date)
                {
                    return false;
                }
            }

            // A bill without a delivery deadline likewise passes the deadline range.
            if (_info.DeliveryDeadlineDate != null)
            {
                if (GetUsingSearchValue("DeadlineDateStart").IsNotNullOrEmpty() && _info.DeliveryDeadlineDate.Value.Date < DateTime.Parse(GetUsingSearchValue("DeadlineDateStart")).Date)
                {
                    return false;
                }
                if (GetUsingSearchValue("DeadlineDateEnd").IsNotNullOrEmpty() && _info.DeliveryDeadlineDate.Value.Date > DateTime.Parse(GetUsingSearchValue("DeadlineDateEnd")).Date)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
