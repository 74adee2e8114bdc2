/*
 * Batch-converts ticked receipt slips into warehouse-entry bills, with optional out bills.
 * InitData loads the products waiting for entry, grouped by receipt slip number, and lists only
 * the receivers whose bill number has such a group. Ticking a slip's Handled flag drives
 * CanConvert. Convert checks for unfinished stocktaking, asks for confirmation, runs GenerateBill
 * under the shell's loading indicator, then reports counts and restarts the application through
 * ReStart. GenerateBill builds entry bills, out bills or stock increases, and purchase-order
 * receipt totals, and saves them in one UnitOfWork; it depends on the services and groups set in
 * InitData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Infrastructure.Views;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Receiver;
using Diagnostics=System.Diagnostics;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.Infrastructure.ViewModels
{
    public class EnterBillConverterViewModel : Quabevo.Core.ViewModelComponent.ViewModels.ScreenViewModel,
                                               Quabevo.View.Interface.Home.IEnterBillConverterViewModel
    {
        /// <summary>
        /// These two services are assigned in InitData, so they are null until the view model has
        /// been initialized.
        /// </summary>
        private IEnterWarehouseBillInfoService _enterWarehouseBillInfoService;
        private IPurchaseOrderService _purchaseOrderService;
        /// <summary>
        /// Groups of pending products keyed by receipt slip number (FK_BILL_NO). GroupBy is
        /// deferred, so the grouping is rebuilt from the fetched source each time this is
        /// enumerated.
        /// </summary>
        private IEnumerable<IGrouping<string, ProdInfoOfEnterWarehouse>> _prodInfosOfEnter;
        /// <summary>
        /// This is a public backing field, so assigning it directly raises no change notification;
        /// only the ReceiverBills setter does.
        /// </summary>
        public ObservableCollection<ReceiverBillInfo> _receiverBills;

        public ObservableCollection<ReceiverBillInfo> ReceiverBills
        {
            get { return _receiverBills; }
            set
            {
                _receiverBills = value;
                this.NotifyOfPropertyChange(() => ReceiverBills);
            }
        }
        /// <summary>
        /// Becomes true when at least one listed slip has Handled set; the Convert action is gated
        /// on it.
        /// </summary>
        private bool _canConvert;

        public bool CanConvert
        {
            get { return _canConvert; }
            set { _canConvert = value; this.NotifyOfPropertyChange(() => CanConvert); }
        }


        public override string DisplayName
        {
            get { return string.Empty; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Runs on first activation, so the data is loaded once per view model rather than on
            // every show.
            InitData();
        }

        public void InitData()
        {
            _enterWarehouseBillInfoService = ClassFactory.GetInstance<IEnterWarehouseBillInfoService>();
            _purchaseOrderService = ClassFactory.GetInstance<IPurchaseOrderService>();
            _prodInfosOfEnter = (from c in _enterWarehouseBillInfoService.GetProdsOfReceverToEnter() group c by c.FK_BILL_NO
                                 into g select g);

            // Keeps only converted receivers that still have pending products. Example: with group
            // keys "A" and "B", only receivers whose BillNo is A or B are listed.
            ReceiverBills =
                new ObservableCollection<ReceiverBillInfo>(
                    GetReceiverBills(_prodInfosOfEnter.Select(x=>x.Key).ToList()));
            foreach (var item in ReceiverBills)
            {
                // Each slip is subscribed so that ticking or unticking it re-evaluates CanConvert.
                item.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item_PropertyChanged);
            }
            CanConvert = ReceiverBills.Any(r => r.Handled);
        }

        void item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The check compares the raw property name string, so renaming Handled would silently
            // stop updates.
            if (e.PropertyName == "Handled")
                CanConvert = ReceiverBills.Any(r => r.Handled);

        }

        /// <summary>
        /// The nested from clauses form a filtered cross join. Output keeps the receivers' order,
        /// and a receiver appears once for each matching number in receiverBillNos.
        /// </summary>
        public List<ReceiverBillInfo> GetReceiverBills(IList<string> receiverBillNos)
        {
            List<ReceiverBillInfo> receivers =
                ListDataFactory.GetInstance().LoadReceivers(IsConverted: true);
            return (from c in receivers
                    from d in receiverBillNos
                    where c.BillNo == d
                    select c).ToList();
        }


        /// <summary>
        /// Only slips with Handled set are converted. Returns (entry bills created, out bills
        /// created); the second is 0 when needOutWare is false.
        /// </summary>
        public Tuple<int,int> GenerateBill(bool needOutWare)
        {
            BehaviorLogAttribute.Write("批量流转-收货至入库");

            IWarehouseInfoService wareHouseInfoService = ClassFactory.GetInstance<IWarehouseInfoService>();
            IOutWarehouseBillInfoService outWarehouseBillInfoService =
                ClassFactory.GetInstance<IOutWarehouseBillInfoService>();
            IReceiverBillInfoService receiverBillInfoService = ClassFactory.GetInstance<IReceiverBillInfoService>();
            const string remarks = "系统批量处理生成。";
            var enterWarehouseBillInfos = new List<EnterWarehouseBillInfo>();
            var outWarehouseBillInfos = new List<OutWarehouseBillInfo>();
            var purchaseOrderBillInfos = new List<PurchaseOrderBillInfo>();
            var wareHouseInfos = new List<WarehouseInfo>();

            // Counters start at the stored maximum and are post-incremented per bill, so with a
            // maximum of 41 the first bill gets serial 0042 and the next 0043.
            var maxCountOfEnter = _enterWarehouseBillInfoService.GetMaxCount() ;
            var maxCountOfOut = _enterWarehouseBillInfoService.GetMaxCount();

            foreach (ReceiverBillInfo receiverItem in ReceiverBills.Where(x => x.Handled))
            {
                 var enterWarehouseBillInfo = EnterWarehouseBillInfo.Copy(receiverItem);
                 enterWarehouseBillInfo.BillNo = string.Format("{0}-{1}-{2}", "RK", DateTime.Now.ToString("yyyyMMdd"),
                                                                GenerateSerialNo(maxCountOfEnter++,4,DateTime.Now));
                // Every slip loaded by InitData was chosen because a group with its number exists,
                // so this lookup finds one for those slips.
                enterWarehouseBillInfo.ProdInfos =
                    _prodInfosOfEnter.FirstOrDefault(x => x.Key == receiverItem.BillNo).ToList();

                 enterWarehouseBillInfo.FK_PURCHASE_ORDER_BILL_NO = receiverItem.FK_PURCHASE_ORDER_BILL_NO_BUK;

                enterWarehouseBillInfo.Remarks = remarks;
                // ProdNos starts empty and each product is prefixed with a comma, so products P1
                // and P2 give ",P1,P2".
                enterWarehouseBillInfo.ProdNos = string.Empty;
                enterWarehouseBillInfo.AggregateAmount = 0;
                foreach (ProdInfoOfEnterWarehouse prodInfo in enterWarehouseBillInfo.ProdInfos)
                {
                    // Amount is recomputed before use. Each amount is then rounded to two places
                    // away from zero before summing, so 10.005 adds 10.01.
                    SumAmount(prodInfo);
                    enterWarehouseBillInfo.ProdNos = enterWarehouseBillInfo.ProdNos + "," + prodInfo.ProdNo;
                    enterWarehouseBillInfo.AggregateAmount += decimal.Round(prodInfo.Amount, 2, MidpointRounding.AwayFromZero);
                }
                enterWarehouseBillInfos.Add(enterWarehouseBillInfo);

                if (needOutWare)
                {
                    // The out bill is copied from the finished entry bill, so it carries the same
                    // products; the total is then set explicitly to match.
                    var outWarehouseBillInfo = OutWarehouseBillInfo.Copy(enterWarehouseBillInfo);
                    outWarehouseBillInfo.Remarks = remarks;
                    outWarehouseBillInfo.BillNo = string.Format("{0}-{1}-{2}", "CK", DateTime.Now.ToString("yyyyMMdd"),
                                               GenerateSerialNo(maxCountOfOut++, 4, DateTime.Now));
                    outWarehouseBillInfo.AggregateAmount = enterWarehouseBillInfo.AggregateAmount;

                    outWarehouseBillInfos.Add(outWarehouseBillInfo);
                }
            }
            // Stock rows are raised only when no out bills are made; with out bills, stock
            // quantities are not touched here.
            if (!needOutWare)
            {
                var wheresInfos = wareHouseInfoService.GetList();

                // Quantities are summed per product across the ticked receipt slips loaded in
                // InitData. Products with no warehouse row are skipped.
                foreach (var prodUpdInfo in _prodInfosOfEnter.Where(c => ReceiverBills.Any(r => r.Handled && r.BillNo == c.Key)).SelectMany(c =>
                    c.ToList(),
                        (c, p) => new {p, c} ).Select(
                            g =>
                            new { g.p.ProdNo, Quantity = g.p.Quantity }).GroupBy(
                            g => g.ProdNo).Select(
                                g => new { g.Key, Quantity = g.Sum(x => x.Quantity) }))
                {
                    WarehouseInfo warehouseInfo =
                        wheresInfos.FirstOrDefault(x => x.ProdNo == prodUpdInfo.Key);
                    if (warehouseInfo != null)
                    {
                        // Example: P1 with 3 on slip A and 2 on slip B gives one row for P1,
                        // raised by 5.
                        warehouseInfo.NowQuantity = warehouseInfo.NowQuantity + prodUpdInfo.Quantity;
                        wareHouseInfos.Add(warehouseInfo);
                    }
                }
            }


          // Entry bills are grouped by purchase order, and their product lists are merged so that
          // each order is recalculated once with all of its new receipts.
          foreach(var orderBill in enterWarehouseBillInfos.GroupBy(c => c.FK_PURCHASE_ORDER_BILL_NO).Select(g => new { g.Key, ProdInfos = g.Select(x => x.ProdInfos) })){
              List<ProdInfoOfEnterWarehouse> prodInfoOfEnterWarehouses = new List<ProdInfoOfEnterWarehouse>();
              foreach(IList<ProdInfoOfEnterWarehouse> listProdInfos in orderBill.ProdInfos){
                  prodInfoOfEnterWarehouses.AddRange(listProdInfos);              
              }
              purchaseOrderBillInfos.Add(this.CalculateReceiverQuantity(orderBill.Key, prodInfoOfEnterWarehouses));
          }

            // Every save below shares this unit of work, and Complete is reached only if all of
            // them return without throwing.
            using (UnitOfWork unitOfWork = new UnitOfWork())
            {
                //生成入库单
                _enterWarehouseBillInfoService.Save(enterWarehouseBillInfos);
                //更新订单状态
                foreach (var purchaseOrderBillInfo in purchaseOrderBillInfos)
                {
                    _purchaseOrderService.ModifyWithNotUnitOfWork(purchaseOrderBillInfo);
                }

                //回写收货单状态
                foreach (ReceiverBillInfo receiverBillInfo in ReceiverBills)
                {
                    receiverBillInfoService.UpdateReceiverBillMainInfo(receiverBillInfo);
                }

                //新建出库单并直接完成出库
                if (needOutWare)
                {
                    outWarehouseBillInfoService.Save(outWarehouseBillInfos);
                }
                else
                {
                    foreach (var wareHouseInfo in wareHouseInfos)
                    {
                        wareHouseInfoService.Save(wareHouseInfo);
                    }
                }
                unitOfWork.Complete();
            }
            return new Tuple<int,int>(enterWarehouseBillInfos.Count,outWarehouseBillInfos.Count);
        }

        /// <summary>
        /// Kills every running QuabevoCaigouGuide process, starts a new one with argument "1",
        /// then always kills the current process in finally, even when the launch fails.
        /// </summary>
        private void ReStart()
        {
            try
            {
                // If any Kill throws, the empty catch also skips the launch, though the finally
                // still ends this process.
                foreach (Diagnostics::Process process in Diagnostics::Process.GetProcessesByName("QuabevoCaigouGuide"))
                {
                    process.Kill();
                }

                Diagnostics::Process.Start(string.Format("{0}\\QuabevoCaigouGuide.exe", UrlHelper.QuabevoInstallPath), "1");
            }
            catch (Exception)
            {

            }
            finally
            {
                var current = Diagnostics::Process.GetCurrentProcess(); //获取当前进程
                current.Kill();//终止当前进程
            }
        }

        /// <summary>
        /// Returns false and shows a warning while any stocktaking bill is unfinished, so Convert
        /// stops before generating anything.
        /// </summary>
        public bool CheckBillChkFinished()
        {
            var bllInfoService = ClassFactory.GetInstance<ICheckWarehouseBillInfoService>();
            bool result = bllInfoService.IsAllBillsFinished();
            if (!result)
            {
                Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(SelfView, "有正在进行中的盘点单，请先结束盘点再操作哦！");
            }
            return result;
        }

        /// <summary>
        /// Amount is quantity times unit price minus deduction, with missing values counted as 0.
        /// Example: 3 × 2.50 − 1 = 6.50.
        /// </summary>
        public void SumAmount(ProdInfoOfBill prodInfo)
        {
            prodInfo.Amount = (prodInfo.Quantity.HasValue ? prodInfo.Quantity.Value : 0)*
                              (prodInfo.UnitPrice.HasValue ? prodInfo.UnitPrice.Value : 0) -
                              (prodInfo.DeductAmount.HasValue ? prodInfo.DeductAmount.Value : 0);
        }

        public PurchaseOrderBillInfo CalculateReceiverQuantity(string orderBillNo,List<ProdInfoOfEnterWarehouse> newProdInfoOfEnters)
        {
            // Returns null when the purchase order cannot be loaded; otherwise the loaded order is
            // modified and returned.
            var orderBill = _purchaseOrderService.GetMirror(new PurchaseOrderBillInfo(){BillNo=orderBillNo},true);
            if (orderBill == null)
                return null;
            List<ProdInfoOfEnterWarehouse> prodInfoOfEnterWarehouses = new List<ProdInfoOfEnterWarehouse>();

            var enterWarehouseService = ClassFactory.GetInstance<IEnterWarehouseBillInfoService>();
            if (orderBill.EnterWarehouseBillInfos != null)
                foreach (
                    EnterWarehouseBillInfo enterWarehouseBillInfo in orderBill.EnterWarehouseBillInfos)
                {
                    prodInfoOfEnterWarehouses.AddRange(
                        enterWarehouseService.GetProdInfoOfEnterWarehouseBills(enterWarehouseBillInfo.BillNo));
                }
            // Quantities already entered under earlier entry bills of this order are combined with
            // the new ones, so the totals are cumulative.
            prodInfoOfEnterWarehouses.AddRange(newProdInfoOfEnters);

            //采购单里的商品,按商品分组统计收货商品个数
            var adddNum = from x in prodInfoOfEnterWarehouses
                          group x by x.ProdNo
                              into g
                              select
                                  new {g.Key, Quantity = g.Sum(x => x.Quantity.HasValue ? x.Quantity.Value : 0)};

            //将采购单中商品的收货状态反映到采购单商品列表
            foreach (
                ProdInfoOfPurchaseOrder prodInfo in
                    orderBill.ProdInfos.ToList())
            {
                var o = adddNum.FirstOrDefault(x => x.Key == prodInfo.ProdNo);
                // Example: earlier entries with P1 = 4 and new entries with P1 = 6 give
                // ReceiverQuantity 10; products with no receipts get 0.
                prodInfo.ReceiverQuantity = o == null ? 0 : o.Quantity;
            }

            //重设要货量已完成的值。
            if (
                orderBill.ProdInfos.Any(
                    info =>
                    info.DeliveryCompletedQuantity.GetValueOrDefault() > info.ReceiverQuantity.GetValueOrDefault() &&
                    info.DeliveryCompletedQuantity.HasValue && info.ReceiverQuantity.HasValue))
            {
                // If any product's completed delivery exceeds its received quantity (for example
                // 12 against 10), the completed value is cleared on every product, not only the
                // exceeding one.
                foreach (ProdInfoOfPurchaseOrder prodInfoOfPurchaseOrder in orderBill.ProdInfos)
                {
                    prodInfoOfPurchaseOrder.DeliveryCompletedQuantity = null;
                }
            }
            return orderBill;
        }

        /// <summary>
        /// Returns GetMaxCount + 1 zero-padded to minLength, whatever dateTime is. Example: (41, 4)
        /// gives "0042"; D formatting pads but never truncates, so (12345, 4) gives "12346".
        /// </summary>
        public virtual string GenerateSerialNo(long GetMaxCount, int minLength, DateTime dateTime = new DateTime())
        {
            long result;
            if (dateTime == new DateTime())
            {
                result = GetMaxCount + 1;
            }
            else
            {
                result = GetMaxCount + 1;
            }
            return result.ToString(string.Format("D{0}", minLength));
        }

        /// <summary>
        /// Works as a toggle: if any slip is unticked, all are ticked; otherwise all are unticked.
        /// Each change fires PropertyChanged and so updates CanConvert.
        /// </summary>
        public void SelectAll()
        {
            if (ReceiverBills == null) return;
            bool result = ReceiverBills.Count(info => info.Handled == false) > 0;
            foreach (var info in ReceiverBills)
            {
                info.Handled = result;
            }
        }

        public void ShowDetail(object item)
        {
            if (item == null) return;
            ViewManager.ShowDetailDialog<IOnlyReadReceiverBillDetailViewModel>(DetailViewModelMode.ReadOnly, item);
        }

        public void Convert(object sender,System.Windows.RoutedEventArgs e)
        {
            if (!CheckBillChkFinished())
                return;

            EnterBillConverterWarnView win = new EnterBillConverterWarnView(){Owner = this.SelfView};
            // ShowDialog returns null or false when the warning window is closed without
            // confirmation.
            bool? b = win.ShowDialog();
            if (b == null || !b.Value)
            {
                return;
            }
            Tuple<int, int> billCount=null;
            // The first delegate does the work and the second runs afterwards. GenerateBill is
            // marshalled onto the UI thread through UIThread.Invoke, and its result is captured in
            // billCount.
            ClassFactory.GetInstance<IShellViewModel>().Loading("正在处理中，请稍等...",
                                                                () =>
                                                                    {
                                                                        UIThread.Invoke(() => { 
                                                                            billCount = GenerateBill(win.IsOutWarehouseChecked);});
                                                                        return true; 
                                                                    },
                                                                    () =>
                                                                    {
                                                                        // billCount stays null if GenerateBill did not
                                                                        // return a result, and then no message or restart
                                                                        // follows.
                                                                        if (billCount == null)
                                                                            return;

                                                                        // The out-bill clause is added only when at least
                                                                        // one out bill was created.
                                                                        Quabevo.Special.Theme.Views.MessageDialogView.ShowSuccess(SelfView, string.Format("已成功新建{0}条入库单{1}！新数据需在重启后生效。", billCount.Item1,billCount.Item2>0?string.Format("和{0}条出库单",billCount.Item2):string.Empty));
                                                                        // ReStart ends the current process, so nothing after
                                                                        // this line runs.
                                                                        ReStart();
                                                                    });

        }

    }
}
