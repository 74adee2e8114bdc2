/*
 * Shows the stored stock records in a filtered, sorted list, and lets the user add products as
 * stock records, set opening stock, remove unused records, open a product's stock journal and
 * export the list to an Excel template. OnInitialize subscribes to the shared ListDataFactory's
 * WarehouseDataLoaded event before asking it to load, and the Init event builds the collection
 * view over _infos. Every change goes through ModifyInfos or DeleteFromList: these save through
 * the service, rebuild or trim _infos, refresh the view and call NotifyAll so the totals and
 * counters rebind. Filtering is two-stage: FilterInfos copies SearchList into UsingSearchList, and
 * FilterItem then tests each row against that copy.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Report.ViewModels;
using Quabevo.View.Interface.WarehouseBill;
using Caliburn.Micro;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using Quabevo.Core.ViewModelComponent.Special;
namespace Quabevo.View.WarehouseBill.ViewModels
{
    ///<summary>
    ///库存信息
    ///</summary>
    class WarehouseInfoListManagerViewModel : ListManagerViewModel<WarehouseInfo>, IWarehouseInfoListManagerViewModel
    {
        /// <summary>
        /// Number of exported columns, A to J, which CheckRowColNum creates and CopyRow blanks as
        /// indexes 0 to 9; ExportToExcel also passes the same value as the font color for warning
        /// quantities.
        /// </summary>
        const int ColNum = 10;
        /// <summary>
        /// Resolved from ClassFactory on every read; FilterInfos writes SelectMarkName on whatever
        /// instance this returns.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>(); }
        }

        private Dictionary<string, string> _warehouseStatus;
        /// <summary>
        /// Maps each status label shown in the search box to the value written into the search
        /// list; "全部" maps to an empty string, which FilterItem treats as no status condition.
        /// </summary>
        public Dictionary<string, string> WarehouseStatus
        {
            get { return _warehouseStatus; }
            set
            {
                _warehouseStatus = value;
                NotifyOfPropertyChange(() => WarehouseStatus);
            }
        }
        /// <summary>
        /// Products offered by the product picker: the full product list minus products that are
        /// not Normal and products whose ProdNo already has a stock record in _infos. It is rebuilt
        /// on every read and depends on _infos having been loaded.
        /// </summary>
        public List<ProdInfo> SelectingProds
        {
            get
            {
                var prodNos = _infos.Select(info => info.ProdNo).ToList();
                var prods = ListDataFactory.GetInstance().UILoadpros(LoadType.Full).Where(info => !prodNos.Contains(info.ProdNo) && info.Status == Status.Normal).ToList();
                return prods;
            }
        }
        private bool _isDataInitialized;
        private IWarehouseInfoService _billInfoService;
        public WarehouseInfoListManagerViewModel(IWarehouseInfoService billInfoService)
        {
            _billInfoService = billInfoService;
            DisplayName = "库存信息";
        }

        /// <summary>
        /// The handler is attached before LoadWarehouseBills is called so that the Init or Updated
        /// event raised for this load reaches it; InitSearchCondition then applies any product
        /// handed over before the view opened.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            WarehouseStatus = new Dictionary<string, string>(){{"全部",""},{"正常","正常"},{"超出库存上限","超出库存上限"},{"低于库存下限","低于库存下限"},{"负库存","负库存"}};
            // An empty status value means the list starts with every status shown.
            SetSearchValue("WarehouseStatus", "");

            ListCount = InfosCount;

            var factory = ListDataFactory.GetInstance();
            factory.WarehouseDataLoaded += WarehouseListManagerViewModel_WarehouseDataLoaded;
            factory.LoadWarehouseBills(true, true, LoadType.Quick);

            InitSearchCondition();
        }
        /// <summary>
        /// Each of the three counters queries the service on every read; RefreshCounts raises their
        /// change notifications so bindings read them again after data changes.
        /// </summary>
        public long NegativeWarehouseInfoCount
        {
            get { return _billInfoService.CountNegative(); }
        }
        public long OverWarehouseInfoCount
        {
            get { return _billInfoService.CountOver(); }
        }
        public long UnderWarehouseInfoCount
        {
            get { return _billInfoService.CountUnder(); }
        }

        /// <summary>
        /// Explicit interface implementation that passes straight through to the base InfosCount,
        /// so callers holding the interface can read and set the total.
        /// </summary>
        int IWarehouseInfoListManagerViewModel.InfosCount
        {
            get { return InfosCount; }
            set { InfosCount = value; }
        }

        /// <summary>
        /// After the base filter runs, ListCount is reset to the unfiltered total, but only when
        /// SysHelper.Canmodify is false.
        /// </summary>
        public override void InfoCollectionViewFilter(Func<object, bool> func)
        {
            base.InfoCollectionViewFilter(func);

            if (!SysHelper.Canmodify)
            {
                ListCount = InfosCount;
            }
        }
        //当从后台进行数据更改后，通知前台数据更新
        private void WarehouseListManagerViewModel_WarehouseDataLoaded(object sender, DataRoutedEventArgs e)
        {
            // Init builds the list and view. Updated only re-sorts and re-filters the existing
            // view. Any other event type is ignored.
            if (e.DataRoutedType == DataRoutedType.Init)
            {
                InitializeData();
            }
            else if (e.DataRoutedType == DataRoutedType.Updated)
            {
                // The refresh is marshalled onto the UI thread because the view is bound to UI
                // controls. A wait cursor is shown while it runs, and the finally block restores
                // the cursor even if Refresh throws, since that exception is swallowed.
                UIThread.Invoke(delegate
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    try
                    {
                        if (InfoCollectionView != null)
                            InfoCollectionView.Refresh();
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
        }

        //初始化数据内容及列表视图
        private void InitializeData()
        {
            // _infos and the view are each created only once, so a repeated Init event does not
            // rebuild the view or lose its sort; it only refreshes it.
            if (_infos == null)
            {
                _infos = ListDataFactory.GetInstance().WarehouseBillInfos;
            }
            if (InfoCollectionView == null)
            {
                // The first build sorts by BillNo, newest first.
                InitInfoCollectionView(_infos, "BillNo", ListSortDirection.Descending);
                _isDataInitialized = true;
            }
            if (InfoCollectionView != null)
            {
                //重新根据分组执行排序
                InfoCollectionView.Refresh();
            }
        }

        /// <summary>
        /// Re-reads the total row count from the service rather than counting _infos, so ListCount
        /// matches the stored data after saves and deletes.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();

            InfosCount = _billInfoService.GetRowCount();
            ListCount = InfosCount;
            //通知统计数更新
            RefreshCounts();
        }

        private void RefreshCounts()
        {
            NotifyOfPropertyChange(() => NegativeWarehouseInfoCount);
            NotifyOfPropertyChange(() => OverWarehouseInfoCount);
            NotifyOfPropertyChange(() => UnderWarehouseInfoCount);
        }

        public void ItemSelectChanaged()
        {
        }

        /// <summary>
        /// Re-applying the pending condition on every activation lets SetDefaultCondition take
        /// effect even when the view was already initialized earlier.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
        }

        /// <summary>
        /// Looks up the product behind the given stock record and stores it as the pending
        /// condition, which InitSearchCondition picks up on the next initialize or activate. If the
        /// product is not found, any earlier pending value is left as it was.
        /// </summary>
        public void SetDefaultCondition(WarehouseInfo info)
        {
            var prodInfo = ClassFactory.GetInstance<IProdInfoService>().GetProdInfo(info.ProdNo);
            if (prodInfo != null)
            {
                PassConditionInfo = prodInfo;
            }
        }

        private void InitSearchCondition()
        {
            // The pending product is consumed once: it is cleared before it is used, so a later
            // activation does not filter again. It is expected to be the ProdInfo stored by
            // SetDefaultCondition.
            if (PassConditionInfo != null)
            {
                var prodInfo = PassConditionInfo as ProdInfo;
                PassConditionInfo = null;
                if (SearchList.ContainsKey("Prod"))
                {
                    // The product name is written to the "Prod" field, which FilterItem matches
                    // against both ProdName and ProdCustomNo, and the description goes to
                    // "DescItem".
                    SearchList["Prod"] = prodInfo.ProdName;
                }
                else
                {
                    SearchList.Add("Prod", prodInfo.ProdName);
                }
                if (SearchList.ContainsKey("DescItem"))
                {
                    SearchList["DescItem"] = prodInfo.DescItem;
                }
                else
                {
                    SearchList.Add("DescItem", prodInfo.DescItem);
                }
                NotifyOfPropertyChange(() => SearchList);
                // Called with no key argument, so FilterInfos applies the new condition at once
                // instead of waiting for the Enter key.
                FilterInfos();
            }
        }

        /// <summary>
        /// Set by ChildViewLoaded when the view hosts the child window; CloseChildView and
        /// OpenProductSelectionChildView both dereference it, so the view must have loaded first.
        /// </summary>
        protected ChildWindow _childView;
        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }

        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Closed;
        }

        /// <summary>
        /// Product waiting to become the search condition; see SetDefaultCondition and
        /// InitSearchCondition.
        /// </summary>
        public object PassConditionInfo;

        /// <summary>
        /// One-time reconciliation of stored stock quantities against the quantities computed by
        /// the statistics service. It is skipped once the ReCalcWarehouse setting is true. Example:
        /// if computed P01 = 5 and stored P01 = 3, the stored record is set to 5 and queued; if
        /// computed P02 = 0 and there is no stored record, it is skipped; if computed P03 = 4 and
        /// there is no record, a new record with 4 is queued. An exception ends the pass before the
        /// flag is saved, so the pass runs again next time.
        /// </summary>
        public void ReCalWarehouseInfos()
        {
            try
            {
                AppSetting setting = AppSetting.LoadData();
                if (setting.ReCalcWarehouse == true)
                {
                    //如果已重新计算过库存信息，则不再自动重新计算
                    return;
                }
                var allinfos = ClassFactory.GetInstance<IStatisticCountService>().GetAllWarehouseInfos();
                if (allinfos != null && allinfos.Count > 0)
                {
                    //获取所有的库存信息，进行比对
                    var infos = ClassFactory.GetInstance<IWarehouseInfoService>().GetViewList(false, 0, 1000).ToList();
                    IList<WarehouseInfo> tempinfos = new List<WarehouseInfo>();
                    foreach (var obj in allinfos)
                    {
                        var tempinfo = obj as WarehouseInfo;
                        if (tempinfo != null )
                        {
                            var prodno = tempinfo.ProdNo;
                            var quantity = tempinfo.NowQuantity ?? 0;
                            //查找是否有相同的代码
                            var tempinfo2 = infos.FirstOrDefault(x => prodno != null && x.ProdNo==prodno.Trim());
                            if (tempinfo2 != null)
                            {
                                //如果数量不一致，则修改为最新的数量
                                if ((tempinfo2.NowQuantity ?? 0) != quantity)
                                {
                                    tempinfo2.NowQuantity = quantity;
                                    tempinfos.Add(tempinfo2);
                                }
                            }
                            else
                            { 
                                //如果代码不存在，则建立新的库存信息
                                if (quantity != 0)
                                {
                                    tempinfo2 = WarehouseInfo.New();
                                    tempinfo2.ProdNo = prodno;
                                    tempinfo2.NowQuantity=quantity;
                                    tempinfos.Add(tempinfo2);
                                }
                            }
                        }
                    }
                    // ModifyInfos both saves the queued records and reloads the list, so the
                    // screen shows the corrected quantities.
                    if (tempinfos.Any())
                    {
                        ModifyInfos(tempinfos);
                    }
                }
                // The flag is saved even when nothing differed, or when the statistics returned
                // nothing, so a completed pass is never repeated.
                setting.ReCalcWarehouse = true;
                setting.SaveData();   
            }
            catch (Exception)
            {
            }
        }

        //当库存信息增加或更改时，调用该主体信息的方法
        [NoReadWithCtrl]
        public void SetWarehouseInfo()
        {
            // Works on the selected row. If an opening quantity already exists, the user must
            // confirm before it is replaced.
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            //检查是否是期初，如果是期初则给出警告
            if (currentInfo.OriginalQuantity != null)
            {
                if (MessageDialogView.ShowWarning(SelfView, "该物品已设置期初库存，是否重新设置？", MessageDialogButton.YesNo) == MessageDialogResult.No) return;
            }

            //设置期初库存
            var vm = ClassFactory.GetInstance<IWarehouseInfoDetailViewModel>();
            // The callback given to the detail view model refreshes this list and the three
            // counters, so edits made in the dialog show up here.
            vm.Init(currentInfo, x =>
            {
                _infoCollectionView.Refresh();
                RefreshCounts();
            });         //注册更新关联的视图
            ViewManager.ShowDialog(vm);
        }

        //当显示查看库存详情时
        public void WarehouseProdFlowDetail()
        {
            // Opens the "WarehouseProdJournalAccount" report for the selected record's product;
            // nothing happens when the product can no longer be found.
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            var Prod = ClassFactory.GetInstance<IProdInfoService>().GetProdInfo(currentInfo.ProdNo);
            if (Prod != null)
            {
                ClassFactory.GetInstance<IReportBuilder>().OpenReportFromModule(SelfView, "WarehouseProdJournalAccount", Prod);
            }
        }
        
        ///验证删除是否合法
        public override void Delete()
        {
            // A record referenced by stock transactions cannot be removed at all. A record with
            // only opening stock can be removed after the user confirms.
            var currentInfo = GetCurrentInfo();
            if (currentInfo == null) return;
            var isexit=_billInfoService.CheckBillReferenced(currentInfo);
            if (isexit)
            {
                MessageDialogView.ShowWarning(SelfView, "该物品已发生库存业务，不可移除。", MessageDialogButton.OK);
                return;
            }
            //检查是否期初，如果是期初则提示警告
            if (currentInfo.OriginalQuantity != null)
            {
                if (MessageDialogView.ShowWarning(SelfView, "该物品已设置期初库存，是否移除？", MessageDialogButton.YesNo) == MessageDialogResult.No) return;
            }

            DeleteFromList(currentInfo);
        }

        ///从列表中删除和数据库中进行修改
        public void DeleteFromList(WarehouseInfo info)
        {
            // Removal is a soft delete: IsDeleted is set and the record is saved, rather than the
            // row being erased.
            if (info != null)
            {
                info.IsDeleted = true;
                _billInfoService.Save(info);
            }
            // The in-memory list is trimmed only once the view exists. NotifyAll then recounts
            // from the service, so deleted rows drop out of the totals.
            if (InfoCollectionView != null)
            {
                _infos.Remove(info);
                InfoCollectionView.Refresh();
                //通知主目录更新
                NotifyAll();
            }
        }

        public void PopUpMessage(string msg)
        {
            MessagePopUpPanel.Show(msg);
        }

        /// <summary>
        /// A count other than the -1 sentinel only updates the progress text and returns with
        /// IsLoading unchanged; for example, SetLoading(true, 250) shows "已加载250条". Without a
        /// count, loading=true resets the text to 0 rows, and either flag value is then written to
        /// IsLoading.
        /// </summary>
        public void SetLoading(bool loading, int count = -1)
        {
            if (count != -1)
            {
                var shell = ClassFactory.GetInstance<IShellViewModel>();
                shell.LoadingMsg = "请稍候，正在加载数据，已加载" + count + "条";
                return;
            }

            if (loading)
            {
                ClassFactory.GetInstance<IShellViewModel>().LoadingMsg = "请稍候，正在加载数据，已加载0条";
            }
            ClassFactory.GetInstance<IShellViewModel>().IsLoading = loading;
        }

        /// <summary>
        /// 加载物品信息到此处。以避免于WarehouseInfo界面中载入物品信息时出现多线程问题
        /// </summary>
        private List<WarehouseInfo> LoadProdInfo(List<WarehouseInfo> infos)
        {
            // Returns null when either the records or the product list is null; ModifyInfos then
            // ends up with an empty list.
            if (infos == null) return null;

            var prods = ListDataFactory.GetInstance().UILoadpros(LoadType.Full);
            if (prods == null) return null;
            foreach (WarehouseInfo warehouseInfo in infos)
            {
                // Records with no matching product keep their existing name, unit and category
                // fields.
                ProdInfo prodInfo = prods.FirstOrDefault(item => item.ProdNo == warehouseInfo.ProdNo);
                if (prodInfo != null)
                {
                    warehouseInfo.ProdInfo = prodInfo;
                    warehouseInfo.ProdCustomNo = prodInfo.ProdCustomNo;
                    warehouseInfo.ProdName = prodInfo.ProdName;
                    warehouseInfo.DescItem = prodInfo.DescItem;
                    warehouseInfo.Unit = prodInfo.Unit;
                    warehouseInfo.CategoryFullName = prodInfo.CategoryName;
                }
            }
            // The result is ordered by category, then by product name.
            infos = infos.OrderBy(x => x.CategoryFullName).ThenBy(x => x.ProdName).ToList();
            return infos;
        }

        /// <summary>
        /// Persists the given records, unless needSave is false, and then reloads the whole list
        /// from the factory. A null or empty input does nothing at all, so nothing is saved,
        /// reloaded or recounted.
        /// </summary>
        public void ModifyInfos(IList<WarehouseInfo> warehouseInfos, bool needSave = true)
        {
            if (warehouseInfos == null || warehouseInfos.Count == 0) return;
            if (needSave)
            {
                _billInfoService.SaveAll(warehouseInfos);
                foreach (var info in warehouseInfos)
                {
                    // After the service save, each record is also passed to the factory's
                    // SaveData.
                    ListDataFactory.GetInstance().SaveData(info);
                }
            }

            if (_infos != null)
            {
                // The full reload is enriched by LoadProdInfo, so newly added records show product
                // name, unit and category.
                var result = LoadProdInfo(ListDataFactory.GetInstance().LoadWarehouseBills(true, false, LoadType.Full));
                // The contents are replaced in place, so the same list object that InitializeData
                // gave to InitInfoCollectionView stays in use.
                _infos.Clear();
                if (result != null)
                {
                    foreach (var item in result)
                    {
                        _infos.Add(item);
                    }
                }

                UIThread.Invoke(delegate
                {
                    InfoCollectionView.Refresh();
                    // The row whose ProdNo matches the last input record becomes current, so the
                    // record just added or edited is selected; if the reload does not contain it,
                    // the selection is cleared.
                    InfoCollectionView.MoveCurrentTo(_infos.FirstOrDefault(x => x.ProdNo == warehouseInfos.Last().ProdNo));
                });

                NotifyAll();
            }
            else
            {
                InfosCount = _billInfoService.GetRowCount();
            }
        }

        //当新增物品库存时，显示物品选择子视图
        public void OpenProductSelectionChildView()
        {
            // The picker is filled through a delegate over SelectingProds, so it offers only
            // products that are Normal and do not yet have a stock record.
            var vm = ClassFactory.GetInstance<IProductMultiSelectionListManagerViewModel>();
            vm.IsShowOperation = false;
            vm.InitInfoCollectionView(() => SelectingProds.ToObservableCollection(), null, x =>
            {
                // The child window is closed before the result is checked, so cancelling also
                // closes it. A result that is not a ProdInfo list is ignored.
                CloseChildView();
                if (x == null) return;
                var y = x as IList<ProdInfo>;
                if (y == null) return;
                var warehouseInfos = y.Select(WarehouseInfo.Copy);
                ModifyInfos(warehouseInfos.ToList());
            });
            // The multi picker reports each tick through SelectedAction (the callback above follows only an edit of a
            // product): a ticked product not yet in stock becomes a new stock record through WarehouseInfo.Copy.
            vm.SelectedAction = (prod, checkedInfos) =>
            {
                // A product is ignored when it is null, is not among the ticked products, or
                // already has a stock record, matched on its UsingProdNo. Because of this check,
                // ticking an existing product twice does not create a duplicate.
                if (prod == null || !checkedInfos.Contains(prod) || (_infos != null && _infos.Any(info => info.ProdNo == prod.UsingProdNo))) return;
                ModifyInfos(new List<WarehouseInfo> { WarehouseInfo.Copy(prod) });
            };

            // _childView must already be set by ChildViewLoaded, because it is opened directly
            // here.
            ActivateItem(vm);
            //显示子视图
            _childView.WindowState = ChildViewState.Opened;
        }

        public bool FilterItem(WarehouseInfo info)
        {
            // Every active condition must pass. Values are read from UsingSearchList, the copy
            // taken by FilterInfos, not from the live SearchList.
            if (info == null) return false;
            if (GetUsingSearchValue("Prod").IsNotNullOrEmpty())
            {
                if (!info.ProdName.CompareContains(GetUsingSearchValue("Prod"))
                    && !info.ProdCustomNo.CompareContains(GetUsingSearchValue("Prod")))
                    return false;
            }
            if (GetUsingSearchValue("DescItem").IsNotNullOrEmpty())
            {
                if (!info.DescItem.CompareContains(GetUsingSearchValue("DescItem")))
                    return false;
            }
            var numFrom = GetUsingSearchValue("NowQuantityFrom");
            var numTo = GetUsingSearchValue("NowQuantityTo");
            // A lone "-" is treated as no bound, so Convert.ToDecimal never receives it. A record
            // whose NowQuantity is null fails any bound that is set.
            numFrom = numFrom == "-" ? null : numFrom;
            numTo = numTo == "-" ? null : numTo;
            if (numFrom.IsNotNullOrEmpty())
            {
                if (!(info.NowQuantity >= Convert.ToDecimal(numFrom) && info.NowQuantity != null))
                    return false;
            }
            if (numTo.IsNotNullOrEmpty())
            {
                if (!(info.NowQuantity <= Convert.ToDecimal(numTo) && info.NowQuantity != null))
                    return false;
            }
            if (GetUsingSearchValue("WarehouseStatus").IsNotNullOrEmpty())
            {
                // Under "低于库存下限" (below the lower limit), a record whose status is "负库存" (negative
                // stock) is still included when it has a LowerQuantity. For example, LowerQuantity
                // 10 means the record is shown, and a null LowerQuantity means it is not. Every
                // other status must match the selected one exactly.
                if (GetUsingSearchValue("WarehouseStatus") == "低于库存下限")
                {
                    if (info.Status == "负库存")
                    {
                        if (info.LowerQuantity == null)
                            return false;
                        else
                            return true;
                    }
                }
                if (info.Status != GetUsingSearchValue("WarehouseStatus"))
                    return false;
            }
            return true;
        }

     
        public override void FilterInfos(KeyEventArgs e = null)
        {
            // Runs on the Enter key or when called without a key event. Nothing happens until the
            // collection view exists.
            if ((e != null && e.Key != Key.Return) || InfoCollectionView == null)
                return;
            var numFrom = GetSearchValue("NowQuantityFrom");
            var numTo = GetSearchValue("NowQuantityTo");
            numFrom = numFrom == "-" ? null : numFrom;
            numTo = numTo == "-" ? null : numTo;
            // The range is checked on the live SearchList before the copy is taken. For example,
            // From 20 and To 5 shows a warning and leaves the current filter in place.
            if (numFrom.IsNotNullOrEmpty() && numTo.IsNotNullOrEmpty() && Convert.ToDecimal(numFrom) > Convert.ToDecimal(numTo))
            {
                MessageDialogView.ShowWarning(SelfView, "请输入正确的库存查询范围！", MessageDialogButton.OK);
                return;
            }
            // Guards against re-entry while a filter pass is already running.
            if (_isStartedSearchInfos) return;
            _isStartedSearchInfos = true;
            UsingSearchList = SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);
            // When every search value is empty, the filter is removed instead of installing one
            // that passes every row.
            if (UsingSearchList.Values.Any(x => x.IsNotNullOrEmpty()))
            {
                InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, WarehouseInfo>(FilterItem));
            }
            else
            {
                InfoCollectionViewFilter(null);
            }
            base.FilterInfos(e);
            _isStartedSearchInfos = false;

            ContainerViewModel.SelectMarkName = "WarehouseInfoManager";
        }

        protected override string ExportExcelTemplatePath
        {
            // The template file is read from ExcelHelper.TemplatePath.
            get { return string.Format("{0}\\库存信息导出模板.xls", ExcelHelper.TemplatePath); }
        }

        protected override string ExportExcelDefaultName
        {
            // The default name ends with the current date as yyyyMMdd. The left-panel filter key
            // changes the prefix; for example, NegativeWarehouseInfo gives "库存-负库存物品-" followed by
            // the date.
            get { var name = string.Format("库存-库存信息-{0}", DateTime.Now.ToString("yyyyMMdd")); 
                
                if (LeftFilterKey == "NegativeWarehouseInfo")
                {
                    name = string.Format("库存-负库存物品-{0}", DateTime.Now.ToString("yyyyMMdd"));
                }
                if (LeftFilterKey == "OverWarehouseInfo")
                {
                    name = string.Format("库存-库存超过上限物品-{0}", DateTime.Now.ToString("yyyyMMdd"));
                }
                if (LeftFilterKey == "UnderWarehouseInfo")
                {
                    name = string.Format("库存-库存低于下限物品-{0}", DateTime.Now.ToString("yyyyMMdd"));
                }
                return name;
            }
        }

        /// <summary>
        /// Writes the rows of InfoCollectionView, so the export follows the current filter and
        /// sort. Row index 4 is the template's data row: the first record fills it directly, and
        /// each later record first gets a copy of it at the next index. For example, the second
        /// record uses CopyRow(sheet, 4, 5).
        /// </summary>
        protected override void ExportToExcel(IWorkbook template)
        {
            // Must run before SetCellFore, because it binds the style cache to this workbook.
            InitCellStyle(template, true);
            var sheet = template.GetSheetAt(0);
            var rowIndex = 4;
            CheckRowColNum(sheet, 4);
            foreach (WarehouseInfo info in InfoCollectionView)
            {
                if (rowIndex > 4)
                {
                    CopyRow(sheet, 4, rowIndex);
                }

                sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("A")).SetCellValue(info.CategoryFullName);
                sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(info.ProdCustomNo);
                sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("C")).SetCellValue(info.ProdName);
                sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(info.Unit);
                sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("E")).SetCellValue(info.DescItem);
                // Both branches set the color because a copied row inherits row 4's style for
                // column F, which may be the warning color from the first record.
                if (info.WarningFlag)
                {
                    SetCellFore(sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("F")), (short)ColNum);
                }
                else
                {
                    SetCellFore(sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("F")), short.MaxValue);
                }
                sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(Convert.ToDouble(info.NowQuantity));
                if (info.UpperQuantity != null)
                {
                    sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(Convert.ToDouble(info.UpperQuantity));
                }
                else
                {
                    sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("G")).SetCellValue(string.Empty);
                }
                if (info.LowerQuantity != null)
                {
                    sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(Convert.ToDouble(info.LowerQuantity));
                }
                else
                {
                    sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(string.Empty);
                }
                sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("I")).SetCellValue(Convert.ToDouble(info.OriginalQuantity));
                sheet.GetRow(rowIndex).GetCell(ExcelHelper.GetColIndexByLetter("J")).SetCellValue(info.Remarks);
                rowIndex++;
            }
        }

        //将该行复制到指定行，并清空各列内容
        private void CopyRow(ISheet sheet, int rowIndex, int copyToIndex)
        {
            sheet.GetRow(rowIndex).CopyRowTo(copyToIndex);
            for (int i = 0; i < ColNum; i++)
            {
                sheet.GetRow(copyToIndex).GetCell(i).SetCellValue(String.Empty);
            }
        }

        //检查行列数是否已全部存在，如果不存在则进行创建
        private void CheckRowColNum(ISheet sheet, int rowIndex)
        {
            for (int i = 0; i < ColNum; i++)
            {
                if (sheet.GetRow(rowIndex).GetCell(i) == null)
                    sheet.GetRow(rowIndex).CreateCell(i);
            }
        }

        /// <summary>
        /// Per-export style state set by InitCellStyle: the workbook that new styles are created
        /// in, whether they copy the cell's original style, and a cache keyed by original style
        /// index and color.
        /// </summary>
        private IWorkbook _styleWorkbook;
        private bool _isCloneTemplateStyle;
        private readonly Dictionary<string, ICellStyle> _foreCellStyles = new Dictionary<string, ICellStyle>();

        //准备设置字体颜色所用的工作簿；isCloneTemplateStyle为true时新样式沿用单元格原有的样式（边框、格式、字体）
        private void InitCellStyle(IWorkbook workbook, bool isCloneTemplateStyle)
        {
            // Clearing the cache is required because cached styles belong to the previous workbook
            // and cannot be reused in a new one.
            _styleWorkbook = workbook;
            _isCloneTemplateStyle = isCloneTemplateStyle;
            _foreCellStyles.Clear();
        }

        //设置单元格字体颜色（NPOI颜色索引：10为红色，short.MaxValue为自动）；同一原样式与颜色只建一个样式
        private void SetCellFore(ICell cell, short color)
        {
            if (cell == null || _styleWorkbook == null)
                return;
            // Key example: original style index 21 with color 10 gives "21_10", so all cells
            // sharing that style and color reuse one created style instead of adding a new style
            // to the workbook per cell.
            var key = cell.CellStyle.Index + "_" + color;
            ICellStyle style;
            if (!_foreCellStyles.TryGetValue(key, out style))
            {
                style = _styleWorkbook.CreateCellStyle();
                var font = _styleWorkbook.CreateFont();
                // When cloning, the new style copies the original borders and format, and only the
                // font name, size and boldness are copied from the original font. Without cloning,
                // the style is a default one with only the font color set.
                if (_isCloneTemplateStyle)
                {
                    style.CloneStyleFrom(cell.CellStyle);
                    var templateFont = cell.CellStyle.GetFont(_styleWorkbook);
                    font.FontName = templateFont.FontName;
                    font.FontHeightInPoints = templateFont.FontHeightInPoints;
                    font.IsBold = templateFont.IsBold;
                }
                font.Color = color;
                style.SetFont(font);
                _foreCellStyles[key] = style;
            }
            cell.CellStyle = style;
        }
    }
}
