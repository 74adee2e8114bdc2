/*
 * Shows purchase orders and warehouse entry bills side by side and lets the user link or unlink
 * them, writing each change to SQLite together with an audit note and a recount of the order's
 * received quantities. When the view loads, the code seeds empty audit notes, loads both bill
 * lists with their product lines, and builds the filtered collections the UI binds to. Choosing an
 * order ticks the entry bills already linked to it, or else flags entry bills whose supplier, date
 * and products fit. Linking and unlinking act on the ticked bills. Afterwards the in-memory links
 * are updated and both lists are rebuilt, which clears all ticks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Tool.DataRepair.Model;
using Quabevo.Tool.DataRepair.Specific;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.WarehouseBill;
using Caliburn.Micro;

namespace Quabevo.Tool.DataRepair.ViewModels
{
    public partial class ShellViewModel : Conductor<IScreenViewModel>.Collection.OneActive, IShellViewModel
    {
        #region 字段和构造函数

        /// <summary>
        /// Resolved in OnViewLoaded, so the read-only detail windows can only open after the view
        /// has loaded.
        /// </summary>
        private IWindowManager _winManager;
        /// <summary>
        /// Settings passed to every detail window: it is owned by the shell window and still gets
        /// its own taskbar entry.
        /// </summary>
        private Dictionary<string, object> _winSettings;

        private readonly IPurchaseOrderService _purchaseOrderService;
        private readonly IEnterWarehouseBillInfoService _enterwareService;

        /// <summary>
        /// Resolves the two bill services. Both filter flags start true, so each list first shows
        /// only bills that have no link.
        /// </summary>
        public ShellViewModel()
        {
            _purchaseOrderService = ClassFactory.GetInstance<IPurchaseOrderService>();
            _enterwareService = ClassFactory.GetInstance<IEnterWarehouseBillInfoService>();

            // The backing fields are set directly. The property setters would rebuild the lists,
            // and those lists are not loaded until OnViewLoaded.
            _onlyShowNoRelatedPurchaseOrder = true;
            _onlyShowNoRelatedEnterware = true;
        }
        #endregion

        /// <summary>
        /// Runs once the view exists. It finds the owning window, seeds the audit column, then
        /// loads and filters the data. Dialogs and detail windows need SelfView, so it is set
        /// first.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // The view may be a whole Window or a control inside one. In the second case the
            // enclosing Window is found by walking up the visual tree.
            if (view is Window)
                SelfView = view as Window;
            else
                SelfView = (view as DependencyObject).FindAncestor<Window>();
            _winManager = ClassFactory.GetInstance<IWindowManager>();
            _winSettings = new Dictionary<string, object>
            {
                  {"Owner", SelfView}
                , {"ShowInTaskbar", true}
            };

            // Gives every non-deleted entry bill with an empty RepairAudit a first note holding
            // the current time and its current purchase order number, or nothing when it has none.
            // Rows that already have a note are skipped, so reloading keeps earlier bound/unbound
            // entries.
            string repairSql = "update BILL_ENTERWAREHOUSE\r\nset RepairAudit = (\r\n\t\tselect '[' || datetime ('now') || '][init][' || ifnull(FK_PURCHASE_ORDER_BILL_NO, '') || '];' as audit\r\n\t\tfrom BILL_ENTERWAREHOUSE t2\r\n\t\twhere BILL_ENTERWAREHOUSE.id = t2.id\r\n\t\t)\r\nwhere isdeleted = 0\r\n\tand ifnull(RepairAudit,'') = '';";
            SqliteHelper.Update(new List<string>
            {
                repairSql
            });

            // Loads the bills only after the audit seed has run.
            Init();

        }

        /// <summary>
        /// Fills the two master lists. Each bill needs its own GetRelativeEntity call to get its
        /// product lines, which Check and MatchRelatedEnterwares compare later.
        /// </summary>
        private void Init()
        {

            #region 入库相关
            // Entry bills load first because ResetStateAndFilterPo works out each order's
            // IsRelated flag from them.
            _allEnterwareBills = new List<EnterWarehouseBillInfoEx>();
            List<EnterWarehouseBillInfo> enterwares = _enterwareService.GetViewList(false, 0, 1000).ToList();
            foreach (EnterWarehouseBillInfo item in enterwares)
            {
                item.ProdInfos = _enterwareService.GetRelativeEntity(item).ProdInfos;
                EnterWarehouseBillInfoEx ewInfoEx = new EnterWarehouseBillInfoEx(item);
                _allEnterwareBills.Add(ewInfoEx);
            }
            #endregion

            #region 采购订单相关
            _allPurchaseBills = new List<PurchaseOrderBillInfoEx>();
            List<PurchaseOrderBillInfo> orderBills = _purchaseOrderService.GetPurchaseOrderBillInfos(false,0,1000);
            foreach (PurchaseOrderBillInfo item in orderBills)
            {
                item.ProdInfos = _purchaseOrderService.GetRelativeEntity(item).ProdInfos;
                PurchaseOrderBillInfoEx ewInfoEx = new PurchaseOrderBillInfoEx(item);
                _allPurchaseBills.Add(ewInfoEx);
            }
            #endregion

            // Builds the bound collections. Both master lists must exist by this point.
            ResetStateAndFilterPo();
            ResetStateAndFilterEw();
        }


        #region 属性

        /// <summary>
        /// The getter always returns the fixed title. A value set here reaches the base class but
        /// never changes what this getter returns.
        /// </summary>
        public override string DisplayName
        {
            get { return "云采通 - 数据关联工具"; }
            set
            {
                base.DisplayName = value;
            }
        }

        public IViewModel ShownerViewModel { get; set; }

        public Window SelfView { get; private set; }

        public IContainerManagerViewModel ContainerViewModel { get; set; }

        #region 采购订单相关

        private bool _onlyShowNoRelatedPurchaseOrder;
        /// <summary>
        /// Changing the flag rebuilds PurchaseOrderBills at once and clears the tick on the
        /// selected order.
        /// </summary>
        public bool OnlyShowNoRelatedPurchaseOrder
        {
            get { return _onlyShowNoRelatedPurchaseOrder; }
            set
            {
                _onlyShowNoRelatedPurchaseOrder = value;
                NotifyOfPropertyChange(() => OnlyShowNoRelatedPurchaseOrder);
                ResetStateAndFilterPo();
            }

        }

        private ObservableCollection<PurchaseOrderBillInfoEx> _purchaseOrderBills;
        /// <summary>
        /// Always replaced by a whole new collection when filtering or sorting changes; it is never
        /// edited in place.
        /// </summary>
        public ObservableCollection<PurchaseOrderBillInfoEx> PurchaseOrderBills
        {
            get { return _purchaseOrderBills; }
            set { 
                _purchaseOrderBills = value;
                NotifyOfPropertyChange(() => PurchaseOrderBills);
            }
        }

        /// <summary>
        /// Every loaded order. The displayed collection holds these same wrapper objects, so a flag
        /// set on a displayed item is also set here.
        /// </summary>
        private List<PurchaseOrderBillInfoEx> _allPurchaseBills;

        private PurchaseOrderBillInfoEx _selectedPurchaseOrder;
        public PurchaseOrderBillInfoEx SelectedPurchaseOrder
        {
            get { return _selectedPurchaseOrder; }
            set
            {
                _selectedPurchaseOrder = value;
                NotifyOfPropertyChange(() => SelectedPurchaseOrder);
            }
        }

        #endregion

        #region 入库单相关

        private bool _onlyShowNoRelatedEnterware;
        /// <summary>
        /// Changing the flag runs ResetStateAndFilterEw, which clears every tick and matched flag
        /// on entry bills before rebuilding the list.
        /// </summary>
        public bool OnlyShowNoRelatedEnterware
        {
            get { return _onlyShowNoRelatedEnterware; }
            set
            {
                _onlyShowNoRelatedEnterware = value;
                NotifyOfPropertyChange(() => OnlyShowNoRelatedEnterware);
                ResetStateAndFilterEw();
            }

        }

        private ObservableCollection<EnterWarehouseBillInfoEx> _enterWareBills;
        /// <summary>
        /// Rebuilt as a new collection by each filter method, so any reference held to an earlier
        /// collection goes stale.
        /// </summary>
        public ObservableCollection<EnterWarehouseBillInfoEx> EnterWareBills
        {
            get { return _enterWareBills; }
            set
            {
                _enterWareBills = value;
                NotifyOfPropertyChange(() => EnterWareBills);
            }
        }

        /// <summary>
        /// Every loaded entry bill. It is also the source for the IsRelated flags on orders, so its
        /// FK_PURCHASE_ORDER_BILL_NO values must be kept current after each link change.
        /// </summary>
        private List<EnterWarehouseBillInfoEx> _allEnterwareBills;

        private EnterWarehouseBillInfoEx _selectedEnterware;
        public EnterWarehouseBillInfoEx SelectedEnterware
        {
            get { return _selectedEnterware; }
            set {
                _selectedEnterware = value;
                NotifyOfPropertyChange(() => SelectedEnterware);
            }
        }

        #endregion

        private int _relatedOrMatchedCount;
        /// <summary>
        /// Number of entry bills either already linked to the chosen order or matched to it. It is
        /// reset to 0 whenever the order filter is rebuilt with an order selected.
        /// </summary>
        public int RelatedOrMatchedCount
        {
            get { return _relatedOrMatchedCount; }
            set { 
                _relatedOrMatchedCount = value;
                NotifyOfPropertyChange(() => RelatedOrMatchedCount);
            }
        }

        #endregion

        #region 双击事件
        /// <summary>
        /// 查看采购订单
        /// </summary>
        public void ReadPurchaseOrder()
        {
            // Opens the chosen order in a read-only, non-modal detail window owned by the shell.
            // Nothing happens when no detail view model can be resolved.
            if (SelectedPurchaseOrder == null)
                return;

            IOnlyReadPurchaseOrderBillDetailViewModel detailViewModel = ClassFactory.GetInstance<IOnlyReadPurchaseOrderBillDetailViewModel>();
            if (detailViewModel != null)
            {
                detailViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
                detailViewModel.InitRead(SelectedPurchaseOrder.RealBill);
                _winManager.ShowWindow(detailViewModel, null, _winSettings);
            }
        }

        /// <summary>
        /// 查看入库单
        /// </summary>
        public void ReadEnterware()
        {
            if (SelectedEnterware == null)
                return;

            // Same flow as ReadPurchaseOrder, for the selected entry bill.
            IOnlyReadEnterWarehouseBillDetailViewModel detailViewModel = ClassFactory.GetInstance<IOnlyReadEnterWarehouseBillDetailViewModel>();
            if (detailViewModel != null)
            {
                detailViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
                detailViewModel.InitRead(SelectedEnterware.RealBill);
                _winManager.ShowWindow(detailViewModel, null, _winSettings);
            }
        }
        #endregion

        #region 查找关联
        /// <summary>
        /// 查找关联入库单
        /// </summary>
        public void ClickRadioButton()
        {
            // Runs when an order is chosen. Entry bills already linked to it take priority.
            // Automatic matching is tried only when there are none.
            if (SelectedPurchaseOrder == null)
                return;

            // A linked order's entry bills are hidden by the "only unlinked" filter, so the filter
            // is turned off. The setter also rebuilds EnterWareBills and clears all ticks.
            if (SelectedPurchaseOrder.IsRelated)
                OnlyShowNoRelatedEnterware = false;

            // Clears state left over from the previously chosen order on the bills currently
            // shown.
            foreach (EnterWarehouseBillInfoEx ew in EnterWareBills)
            {
                ew.RealBill.IsSelected = false;
                ew.IsMatched = false;
            }
            RelatedOrMatchedCount = 0;

            //查找关联采购订单的入库单
            List<EnterWarehouseBillInfoEx> relateds = EnterWareBills.Where(r => r.RealBill.FK_PURCHASE_ORDER_BILL_NO == SelectedPurchaseOrder.RealBill.BillNo).ToList();
            // Example: if E1 and E3 store this order's BillNo, both are ticked and the count
            // becomes 2.
            RelatedOrMatchedCount = relateds.Count();
            foreach (EnterWarehouseBillInfoEx item in relateds)
            {
                item.RealBill.IsSelected = true;
            }
            // Re-sorts the list so ticked bills come first within each supplier group.
            FilterEwBySelectedSign();

            //如果有关联的入库单，自动选择第一条，显示其物品
            if (RelatedOrMatchedCount > 0)
            {
                // With linked bills present the method stops here, so matching never runs for an
                // order that already has links.
                SelectedEnterware = relateds.FirstOrDefault();
                return;
            }

            //查找匹配采购订单的入库单
            List<EnterWarehouseBillInfoEx> matcheds = MatchRelatedEnterwares(SelectedPurchaseOrder);
            // Null means no candidate passed the match rules. In that case the first shown bill
            // from the same supplier is only selected, with nothing ticked or flagged.
            if (matcheds == null)
            {
                //选择第一条供应商匹配的入库单
                EnterWarehouseBillInfoEx firstSupplierRelated = EnterWareBills.FirstOrDefault(r => r.RealBill.FK_SUPPLIER_NO == SelectedPurchaseOrder.RealBill.FK_SUPPLIER_NO);
                if (firstSupplierRelated != null)
                {
                    SelectedEnterware = firstSupplierRelated;
                }
                return;
            }

            // Matches are flagged, not ticked. BoundRelation acts only on ticked bills, so the
            // user still has to tick the matches.
            foreach (EnterWarehouseBillInfoEx item in matcheds)
            {
                item.IsMatched = true;
            }
            FilterEwByMatchedSign();
            RelatedOrMatchedCount = matcheds.Count;

            if (RelatedOrMatchedCount > 0)
            {
                SelectedEnterware = matcheds.FirstOrDefault();
            }
        }
        #endregion

        #region 数据关联、取消
        /// <summary>
        /// 关联
        /// </summary>
        public void BoundRelation()
        {
            // Uses the first displayed order whose tick is set, not SelectedPurchaseOrder.
            PurchaseOrderBillInfoEx purchaseOrder = PurchaseOrderBills.FirstOrDefault(r => r.RealBill.IsSelected);
            if (purchaseOrder == null)
            {
                MessageDialogView.ShowWarning(this.SelfView, "请选择采购订单");
                return;
            }

            PurchaseOrderBillInfo porder = purchaseOrder.RealBill;
            //选中的入库单
            List<EnterWarehouseBillInfo> enterwares = EnterWareBills.Where(r => r.RealBill.IsSelected).Select(r => r.RealBill).ToList();
            if (!enterwares.Any())
            {
                MessageDialogView.ShowWarning(this.SelfView, "请选择入库单");
                return;
            }

            //检查1
            List<CheckContent> firstChecked = Check(porder, enterwares);

            //检查2
            List<string> existRelatedPOs = new List<string>();
            // Bills already linked to another order get a warning. That order's number is kept so
            // its received quantities can be recounted once the bill moves.
            foreach (EnterWarehouseBillInfo item in enterwares)
            {
                // Bills already linked to this order, or linked to none, need no warning.
                if (item.FK_PURCHASE_ORDER_BILL_NO == porder.BillNo || string.IsNullOrWhiteSpace(item.FK_PURCHASE_ORDER_BILL_NO))
                    continue;
                existRelatedPOs.Add(item.FK_PURCHASE_ORDER_BILL_NO);
                firstChecked.Add(new CheckContent
                {
                    Level = CheckLevel.Warning,
                    Content = string.Format("已存在关联：入库单 {0} 已与采购订单 {1} 关联，继续执行将断开两者关联，并重新计算采购订单 {1} 的已交付数量，同时将建立入库单 {0} 已与采购订单 {2} 的关联。", item.BillNo, item.FK_PURCHASE_ORDER_BILL_NO, porder.BillNo)
                });
            }

            //错误检查
            if (firstChecked.Any(r => r.Level == CheckLevel.Error))
            {
                // Any error stops the link after listing every error message. Warnings are shown
                // only when there are no errors.
                string errorInfo = string.Join(Environment.NewLine, firstChecked.Where(r => r.Level == CheckLevel.Error).Select(r => r.ToString()));
                MessageLogBox box = new MessageLogBox(this.SelfView, CheckLevel.Error, errorInfo);
                box.ShowDialog();
                return;
            }

            //警告显示
            if (firstChecked.Any(r => r.Level == CheckLevel.Warning))
            {
                string warningInfo = string.Join(Environment.NewLine, firstChecked.Where(r => r.Level == CheckLevel.Warning).Select(r => r.ToString()));
                MessageLogBox box = new MessageLogBox(this.SelfView, CheckLevel.Warning, warningInfo);
                box.ShowDialog();

                // Only an explicit confirm in the warning box lets the link go ahead. Closing the
                // box or declining cancels it.
                if (box.DialogResult == null || box.DialogResult == false)
                    return;
            }

            //SQL
            List<string> updateSqls = new List<string>();
            // One timestamp is shared by every audit note written in this call.
            string nowStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            List<EnterWarehouseBillInfo> useBills = new List<EnterWarehouseBillInfo>();
            foreach (EnterWarehouseBillInfo item in enterwares)
            {
                // Bills already linked to this order get no UPDATE statement and no audit note.
                if (item.FK_PURCHASE_ORDER_BILL_NO == porder.BillNo)
                    continue;
                string json = string.Format("[{0}][bound][{1}];", nowStr, porder.BillNo);
                // Sets the link and appends an audit note such as "[2024-01-01
                // 10:00:00][bound][P2];". Every value is escaped because it is placed inside a
                // quoted SQL literal.
                updateSqls.Add(string.Format("update BILL_ENTERWAREHOUSE set FK_PURCHASE_ORDER_BILL_NO = '{0}', RepairAudit = ifnull(RepairAudit,'') || '{1}' where billNo = '{2}';", EscapeSql(porder.BillNo), EscapeSql(json), EscapeSql(item.BillNo)));
                useBills.Add(item);
            }
            // Recounts the target order, then each order that lost a bill. Example: linking E1
            // (was on P1) and E3 (no link) to P2 recounts P2 and then P1.
            updateSqls.AddRange(GetUpdateRecevierQuanitiySql(porder.BillNo));
            foreach (string item in existRelatedPOs)
            {
                updateSqls.AddRange(GetUpdateRecevierQuanitiySql(item));
            }

            //执行
            SqliteHelper.Update(updateSqls);

            //执行后处理
            MessageDialogView.ShowSuccess(this.SelfView, "关联关系已建立");
            // Copies the new link into memory so the rebuilt filters and IsRelated flags reflect
            // it without reloading from the database.
            foreach (EnterWarehouseBillInfo item in useBills)
            {
                item.FK_PURCHASE_ORDER_BILL_NO = porder.BillNo;
            }

            // Reloads the order's product lines so they show the recounted received quantities.
            porder.ProdInfos = _purchaseOrderService.GetRelativeEntity(porder).ProdInfos;
            ResetStateAndFilterPo();
            ResetStateAndFilterEw();
        }

        /// <summary>
        /// 取消关联
        /// </summary>
        public void UnboundRelation()
        {
            // Same selection rules as BoundRelation: the first ticked order, plus at least one
            // ticked entry bill.
            PurchaseOrderBillInfoEx purchaseOrder = PurchaseOrderBills.FirstOrDefault(r => r.RealBill.IsSelected);
            if (purchaseOrder == null)
            {
                MessageDialogView.ShowWarning(this.SelfView, "请选择采购订单");
                return;
            }

            PurchaseOrderBillInfo porder = purchaseOrder.RealBill;
            List<EnterWarehouseBillInfo> enterwares = EnterWareBills.Where(r => r.RealBill.IsSelected).Select(r => r.RealBill).ToList();
            if (!enterwares.Any())
            {
                MessageDialogView.ShowWarning(this.SelfView, "请选择入库单");
                return;
            }

            // Only an explicit No cancels here.
            if (MessageDialogView.ShowWarning(this.SelfView, "将取消关联关系, 是否继续?", MessageDialogButton.YesNo) == MessageDialogResult.No)
                return;

            List<string> sqls = new List<string>();

            string nowStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            List<EnterWarehouseBillInfo> useBills = new List<EnterWarehouseBillInfo>();
            foreach (EnterWarehouseBillInfo item in enterwares)
            {
                // Only ticked bills linked to this order are unlinked. Any other ticked bill is
                // skipped without a message.
                if (item.FK_PURCHASE_ORDER_BILL_NO != porder.BillNo)
                    continue;
                string json = string.Format("[{0}][unbound][];", nowStr);
                // Clears the link and appends an "[time][unbound][];" audit note, keeping the
                // earlier notes in front of it.
                sqls.Add(string.Format("update BILL_ENTERWAREHOUSE set FK_PURCHASE_ORDER_BILL_NO = null, RepairAudit = ifnull(RepairAudit,'') || '{0}' where billNo = '{1}';", EscapeSql(json), EscapeSql(item.BillNo)));
                useBills.Add(item);
            }
            // Recounts this order only. The unlinked bills no longer count toward it.
            sqls.AddRange(GetUpdateRecevierQuanitiySql(porder.BillNo));

            SqliteHelper.Update(sqls);

            //执行后处理
            MessageDialogView.ShowSuccess(this.SelfView, "关联关系已取消");
            // Clears the in-memory links so the filters treat these bills as unlinked again.
            foreach (EnterWarehouseBillInfo item in useBills)
            {
                item.FK_PURCHASE_ORDER_BILL_NO = null;
            }

            porder.ProdInfos = _purchaseOrderService.GetRelativeEntity(porder).ProdInfos;
            ResetStateAndFilterPo();
            ResetStateAndFilterEw();
        }
        #endregion
        #region 方法

        #region 立即检查(外部Bill和界面物品)

        /// <summary>
        /// Returns Error entries that block linking and Warning entries that need confirmation.
        /// Errors cover an entry date before the order date and a supplier that differs.
        /// </summary>
        private List<CheckContent> Check(PurchaseOrderBillInfo purchaseOrder, List<EnterWarehouseBillInfo> enterwares)
        {
            List<CheckContent> result = new List<CheckContent>();
            //入库时间晚于采购单
            List<EnterWarehouseBillInfo> dateProblems = enterwares.Where(r => r.EnterDate < purchaseOrder.PurchaseOrderDate).ToList();
            if (dateProblems.Count != 0)
            {
                foreach (EnterWarehouseBillInfo item in dateProblems)
                {
                    result.Add(new CheckContent
                    {
                        Level = CheckLevel.Error,
                        Content = string.Format("时间不匹配：入库单 {0} 入库时间必须大于采购订单订购时间。", item.BillNo)
                    });
                }
            }

            // The list variable is reused here for supplier mismatches. Each bill with a different
            // FK_SUPPLIER_NO adds one error.
            dateProblems = enterwares.Where(r => r.FK_SUPPLIER_NO != purchaseOrder.FK_SUPPLIER_NO).ToList();
            if (dateProblems.Count != 0)
            {
                foreach (EnterWarehouseBillInfo item in dateProblems)
                {
                    result.Add(new CheckContent
                    {
                        Level = CheckLevel.Error,
                        Content = string.Format("供应商不匹配： 订购单 {0} 供应商必须与采购订单供应商一致。", item.BillNo)
                    });
                }
            }

            // Product lines from all selected bills are pooled and grouped by UsingProdNo, so each
            // product number appears once however many bills hold it.
            List<ProdInfoOfEnterWarehouse> ewProdInfos = enterwares.SelectMany(r => r.ProdInfos).ToList();
            var groupEwProdInfos = ewProdInfos.GroupBy(r => r.UsingProdNo).Select(r => new { ProdNo = r.Key, Quantity = r.Sum(s => s.Quantity) }).ToList();

            List<string> poProdInfos = purchaseOrder.ProdInfos.Select(r => r.ProdNo).ToList();
            List<string> ewNos = groupEwProdInfos.Select(r => r.ProdNo).ToList();

            // Only product numbers are compared here. Quantities play no part.
            List<string> interProds = poProdInfos.Intersect(ewNos).ToList();
            List<string> poExcept = poProdInfos.Except(interProds).ToList();
            List<string> ewExpect = ewNos.Except(interProds).ToList();
            // A per-product warning is raised only when each side has products the other lacks.
            // Example: order {A,B,C} against bills {A,B,D} warns about C.
            if (poExcept.Count != 0 && ewExpect.Count != 0)
            {
                foreach (string poProdNo in poExcept)
                {
                    ProdInfoOfPurchaseOrder prod = purchaseOrder.ProdInfos.FirstOrDefault(r => r.ProdNo == poProdNo);
                    if (prod != null)
                    {
                        result.Add(new CheckContent
                        {
                            Level = CheckLevel.Warning,
                            Content = string.Format("物品不匹配：未在入库单中找到物品 {0}({1})。", prod.ProdName, prod.ProdCustomNo)
                        });
                    }
                }
            }
            else if (poProdInfos.Count != ewNos.Count)
            {
                // Otherwise a single count warning is raised. Example: order {A,B} against bills
                // {A} gives 2 versus 1. The order side counts lines, while the entry side counts
                // distinct products.
                result.Add(new CheckContent
                {
                    Level = CheckLevel.Warning,
                    Content = string.Format("物品数量不匹配：采购订单物品数量 {0}，入库单物品数量{1}。", poProdInfos.Count, ewNos.Count)
                });
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Clears the tick on the chosen order, recomputes IsRelated for every order from all entry
        /// bills, not only the shown ones, and rebuilds the list newest BillNo first.
        /// </summary>
        private void ResetStateAndFilterPo()
        {
            if (SelectedPurchaseOrder != null)
            {
                SelectedPurchaseOrder.RealBill.IsSelected = false;
                RelatedOrMatchedCount = 0;
            }
            //过滤采购订单
            List<string> billNos = _allEnterwareBills.Where(r => !string.IsNullOrWhiteSpace(r.RealBill.FK_PURCHASE_ORDER_BILL_NO)).Select(r => r.RealBill.FK_PURCHASE_ORDER_BILL_NO).ToList();
            foreach (PurchaseOrderBillInfoEx item in _allPurchaseBills)
            {
                // An order counts as related when any loaded entry bill stores its BillNo.
                item.IsRelated = billNos.Contains(item.RealBill.BillNo);
            }

            IEnumerable<PurchaseOrderBillInfoEx> orders = _allPurchaseBills;
            if(_onlyShowNoRelatedPurchaseOrder)
            {
                orders = orders.Where(r => !r.IsRelated);
            }
            // BillNo is sorted as a string, in descending order.
            this.PurchaseOrderBills = new ObservableCollection<PurchaseOrderBillInfoEx>(orders.OrderByDescending(r => r.RealBill.BillNo));
        }

        private void ResetStateAndFilterEw()
        {
            //初始化入库单
            foreach (EnterWarehouseBillInfoEx item in _allEnterwareBills)
            {
                // Resets every loaded bill, including hidden ones, so no tick carries over into
                // BoundRelation or UnboundRelation.
                item.IsMatched = false;
                item.RealBill.IsSelected = false;
            }

            //过滤入库单
            var ewbills = BaseFilterEw();
            EnterWareBills = new ObservableCollection<EnterWarehouseBillInfoEx>(ewbills.OrderByDescending(r => r.RealBill.BillNo));
        }

        private void FilterEwByMatchedSign()
        {
            //过滤入库单
            var ewbills = BaseFilterEw();
            // Groups by supplier name, puts matched bills at the top of each group, then sorts by
            // BillNo descending. Example: supplier A's matched E5 comes before its unmatched E9.
            var orderBills = ewbills.OrderBy(r => r.RealBill.SupplierName).ThenByDescending(r => r.IsMatched).ThenByDescending(r => r.RealBill.BillNo);
            EnterWareBills = new ObservableCollection<EnterWarehouseBillInfoEx>(orderBills);
        }

        private void FilterEwBySelectedSign()
        {
            //过滤入库单
            var ewbills = BaseFilterEw();
            // Same ordering as FilterEwByMatchedSign, keyed on the tick instead of the matched
            // flag.
            var orderBills = ewbills.OrderBy(r => r.RealBill.SupplierName).ThenByDescending(r => r.RealBill.IsSelected).ThenByDescending(r => r.RealBill.BillNo);
            EnterWareBills = new ObservableCollection<EnterWarehouseBillInfoEx>(orderBills);
        }

        /// <summary>
        /// Returns a deferred query over the master list. It runs when the caller builds the new
        /// collection, so it sees the current flag and links.
        /// </summary>
        private IEnumerable<EnterWarehouseBillInfoEx> BaseFilterEw()
        {
            IEnumerable<EnterWarehouseBillInfoEx> ewbills = _allEnterwareBills;
            if (_onlyShowNoRelatedEnterware)
            {
                ewbills = _allEnterwareBills.Where(r => string.IsNullOrWhiteSpace(r.RealBill.FK_PURCHASE_ORDER_BILL_NO));
            }
            return ewbills;
        }

        /// <summary>
        /// 计算匹配采购订单的入库单
        /// </summary>
        /// <param name="purchaseOrderBillInfo"></param>
        /// <returns></returns>
        private List<EnterWarehouseBillInfoEx> MatchRelatedEnterwares(PurchaseOrderBillInfoEx purchaseOrderBillInfo)
        {
            // Candidates are unlinked bills from the shown list, dated on or after the order, with
            // the same number of product lines.
            IList<ProdInfoOfPurchaseOrder> poProdInfos = purchaseOrderBillInfo.RealBill.ProdInfos;
            string poSupplierNo = GetSupplierNo(purchaseOrderBillInfo.RealBill);

            IEnumerable<EnterWarehouseBillInfoEx> query = EnterWareBills.Where(r => string.IsNullOrWhiteSpace(r.RealBill.FK_PURCHASE_ORDER_BILL_NO));
            List<EnterWarehouseBillInfoEx> matchDataQuery = query
                .Where(r => r.RealBill.EnterDate >= purchaseOrderBillInfo.RealBill.PurchaseOrderDate)
                .Where(r => r.RealBill.ProdInfos != null && r.RealBill.ProdInfos.Count == poProdInfos.Count)
                .ToList();
            // Returns null rather than an empty list. ClickRadioButton relies on null to fall back
            // to picking a bill by supplier.
            if (matchDataQuery.Count == 0)
                return null;
            List<EnterWarehouseBillInfoEx> lastResult = new List<EnterWarehouseBillInfoEx>();
            List<string> purchaseProds = poProdInfos.Select(r=>r.ProdNo).ToList();
            foreach (EnterWarehouseBillInfoEx item in matchDataQuery)
            {
                List<string> ewprods = item.RealBill.ProdInfos.Select(r => r.UsingProdNo).ToList();
                string ewSupplierNo = GetSupplierNo(item.RealBill);

                // The supplier must be non-null and equal on both sides, and the product numbers
                // must cover each other both ways. Example: order A,B matches bill B,A, but bill
                // A,A fails because B is missing.
                if (poSupplierNo != null && ewSupplierNo != null && poSupplierNo == ewSupplierNo
                    && ewprods.All(purchaseProds.Contains) && purchaseProds.All(ewprods.Contains))
                {
                    lastResult.Add(item);
                }
            }

            if (lastResult.Count == 0)
                return null;
            return lastResult;
        }

        /// <summary>
        /// Returns null for a null bill, so the match rule above treats it as no supplier.
        /// </summary>
        private string GetSupplierNo(BillInfo billInfo)
        {
            if (billInfo == null)
                return null;
            return billInfo.FK_SUPPLIER_NO;
        }

        /// <summary>
        /// Doubles single quotes so a value cannot end a quoted SQLite literal early. Null passes
        /// through, and string.Format writes it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds two statements that must run in this order. The first zeroes every line of the
        /// order, and the second writes back totals only for products that have linked entry lines.
        /// </summary>
        private List<string> GetUpdateRecevierQuanitiySql(string purchaseBillNO)
        {
            // Zeroes ReceiverQuantity on every non-deleted line of this order, so a product whose
            // entry lines were all unlinked ends at 0.
            string setZero = string.Format(@"update BILL_PROD_INFO_OF_PURCHASE_ORDER
set ReceiverQuantity = 0
where id in (
		select t3.[ID]
		from BILL_PURCHASE_ORDER t1
			,BILL_PROD_INFO t2
			,BILL_PROD_INFO_OF_PURCHASE_ORDER t3
		where t1.[BillNo] = t2.[FK_BILL_NO]
			and t2.[ID] = t3.[ID]
			and t1.[IsDeleted] = 0
			and t2.[IsDeleted] = 0
			and t1.[BillNo] = '{0}'
		);", EscapeSql(purchaseBillNO));

            // Sums the quantities on non-deleted entry bills linked to the order by product, and
            // writes each sum into the order line with the same ProdNo. Example: E1 with A:3 and
            // E2 with A:2 give line A a total of 5.
            string recalculateSql = string.Format(@"REPLACE
INTO BILL_PROD_INFO_OF_PURCHASE_ORDER(ID, ReceiverQuantity)
select a.ID
	,b.Quantity ReceiverQuantity
from (
	select a.Id ID
		,a.ProdNo
		,a.FK_BILL_NO
	from BILL_PROD_INFO a
	where a.PROD_TYPE = 'ProdInfoOfPurchaseOrder'
		AND a.IsDeleted = 0
	) a
INNER JOIN (
	select b.FK_PURCHASE_ORDER_BILL_NO OrderBillNo
		,a.ProdNo
		,total(a.Quantity) Quantity
	from BILL_PROD_INFO a
	INNER JOIN BILL_ENTERWAREHOUSE b on a.FK_BILL_NO = b.BillNo
		and b.IsDeleted = 0
		and b.FK_PURCHASE_ORDER_BILL_NO = '{0}'
	where a.IsDeleted = 0
	group by a.ProdNo
	) b on a.FK_BILL_NO = b.OrderBillNo
	and a.ProdNo = b.ProdNo
INNER JOIN BILL_PROD_INFO_OF_PURCHASE_ORDER c on a.ID = c.ID;", EscapeSql(purchaseBillNO));
            // Callers add both statements to their own batch, so they run in the same
            // SqliteHelper.Update call as the link changes.
            return new List<string>
                            {
                                 setZero,recalculateSql
                            };
        }

        #endregion
    }
}
