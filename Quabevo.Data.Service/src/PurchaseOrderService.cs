/*
 * Reads purchase orders through the order repository and fills in their related data: supplier,
 * main contacts, product lines and linked enter-warehouse bills. It also recalculates how much of
 * each ordered product has been received, and writes orders together with their product lines.
 * SaveWithCache is the write entry point: it sends each item to insert, modify or delete, then
 * updates the static Cache<PurchaseOrderBillInfo> with the same object. Insert holds no unit of
 * work of its own, so InsertPurchaseOrder and ImportPurchaseOrder each supply one.
 * ModifyWithNotUnitOfWork repeats ModifyPurchaseOrder's steps without a scope, for callers that
 * already hold one. GetMirror reloads an order by BillNo and, when asked, passes it to
 * GetRelativeEntity to fill its details.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.DapperWrapper;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository;
using Quabevo.Data.Service.Interface;
namespace Quabevo.Data.Service
{
    /// <summary>
    /// Serves as the order service, the generic handler and the cache service. SaveWithCache keeps
    /// Cache&lt;PurchaseOrderBillInfo&gt; in step with each insert, update and delete.
    /// </summary>
    public class PurchaseOrderService : IPurchaseOrderService, ICommonHandler<PurchaseOrderBillInfo>, ICacheService<PurchaseOrderBillInfo>
    {
        /// <summary>
        /// Order header repository. Besides the typed order queries, CalculateReceiverQuantity uses
        /// its generic GetListByCondition to find receiver and returned bills.
        /// </summary>
        private readonly IPurchaseOrderRepository _purchaseOrderRepository = null;
        /// <summary>
        /// Product lines belong to an order when their FK_BILL_NO equals the order's BillNo; every
        /// read, insert and delete here relies on that link.
        /// </summary>
        private readonly IProdInfoOfPurchaseOrderRepository _prodInfoOfPurchaseOrderRepository = null;
        private readonly ISupplierInfoRepository _supplierInfoRepository = null;
        private readonly IContacterInfoRepository _contacterInfoRepository = null;
        /// <summary>
        /// Used only by GetRelativeEntity, to list the sub-documents linked to an order.
        /// </summary>
        private readonly ILightBillInfoService _lightBillInfoService;
        //付款
        private readonly IPurchasePaymentRepository _paymentRepository;
        //发票
        private readonly IPurchaseInvoiceRepository _invoiceRepository;
        //收货、退货明细
        private readonly Quabevo.Data.Repository.Interface.Receiver.IProdInfoOfReceiverRepository _prodInfoOfReceiverRepository;
        /// <summary>
        /// This and the receiver-line repository above are read only by CalculateReceiverQuantity.
        /// </summary>
        private readonly IProdInfoOfReturnedRepository _prodInfoOfReturnedRepository;
        //构造函数
        public  PurchaseOrderService(IPurchaseOrderRepository purchaseOrderRepository
                        , IProdInfoOfPurchaseOrderRepository prodInfoOfPurchaseOrderRepository
                        , ISupplierInfoRepository supplierInfoRepository
                        , IContacterInfoRepository contacterInfoRepository
                        , ILightBillInfoService lightBillInfoService
                        , IPurchasePaymentRepository paymentRepository
                        , IPurchaseInvoiceRepository invoiceRepository
                        , Quabevo.Data.Repository.Interface.Receiver.IProdInfoOfReceiverRepository prodInfoOfReceiverRepository
                        , IProdInfoOfReturnedRepository prodInfoOfReturnedRepository)
        {
            // Dependencies are stored as given without checks, so a missing one surfaces only when
            // a method that uses it runs.
            _prodInfoOfReceiverRepository = prodInfoOfReceiverRepository;
            _prodInfoOfReturnedRepository = prodInfoOfReturnedRepository;
            _purchaseOrderRepository = purchaseOrderRepository;
            _prodInfoOfPurchaseOrderRepository = prodInfoOfPurchaseOrderRepository;
            _supplierInfoRepository = supplierInfoRepository;
            _contacterInfoRepository = contacterInfoRepository;
            _lightBillInfoService = lightBillInfoService;
            _paymentRepository = paymentRepository;
            _invoiceRepository = invoiceRepository;
        }

        #region IPurchaseOrderService members implement

        /// <summary>
        /// When paging, the resultsPerPage argument is overwritten by the configured first-load
        /// count. The non-paged path ignores page and resultsPerPage.
        /// </summary>
        public List<PurchaseOrderBillInfo> GetPurchaseOrderBillInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000)
        {
            //分页加载，每页条数取自配置
            if (ispage)
            {
                // The configuration is loaded on every paged call. For example, page 2 with a
                // configured count of 50 asks the repository for page 2 of size 50, even when the
                // caller passed 1000.
                resultsPerPage =AppSetting.LoadData().PurchaseOrderFirstLoadCount;
                return _purchaseOrderRepository.GetPurchaseOrderBillInfosByPage(page, resultsPerPage);
                      
            }
            else
            {
                // Returns the repository's full list in one call.
                return _purchaseOrderRepository.GetPurchaseOrderBillInfos();
            }    
        }

        public PurchaseOrderBillInfo GetPurchaseOrderBillInfo(string strBillNo)
        {
            // Looks up by the system BillNo, which is distinct from the BillCustomNo that Insert
            // generates.
            return _purchaseOrderRepository.GetPurchaseOrderBillInfo(strBillNo);
        }

        public List<PurchaseOrderBillInfo> GetPurchaseOrderByCustomNo(string customBillNo)
        {
            // Looks up by the custom bill number and returns a list, so several orders may match.
            return _purchaseOrderRepository.GetPurchaseOrderBillInfosbyCustomBillNo(customBillNo);
        }

        public List<PurchaseOrderBillInfo> GetPurchaseOrderByCustomContractNo(string customContractNo)
        {
            // Filters on the CustomContractNo column, passing true as the third argument in the
            // same way as the receiver and returned bill lookups in CalculateReceiverQuantity.
            return _purchaseOrderRepository.GetListByCondition<PurchaseOrderBillInfo>("CustomContractNo", customContractNo, true).ToList();
        }

        public List<PurchaseOrderBillInfo> GetPurchaseOrderByBillNo(string billNo)
        {
            var info = _purchaseOrderRepository.GetPurchaseOrderBillInfo(billNo);
            // Wraps the single lookup so that callers get an empty list rather than null when no
            // order has that number, like the other list-returning lookups.
            return info == null ? new List<PurchaseOrderBillInfo>() : new List<PurchaseOrderBillInfo> { info };
        }

        public PurchaseOrderBillInfo GetLatestBillInfo()
        {
            // The repository alone decides which order counts as the latest.
            return _purchaseOrderRepository.GetLatestBillInfo();
        }

        public PurchaseOrderBillInfo GetMirror(PurchaseOrderBillInfo billInfo, bool IsRelatedDataInclude = true)
        {
            // A null argument returns null at once, before any repository call.
            if (billInfo == null)
            {
                return null;
            }

            var tempInfo = billInfo;
            // An item known only by Id, with no BillNo, is reloaded by Id to get its BillNo. If no
            // row matches, tempInfo is null and the next line throws.
            if (string.IsNullOrWhiteSpace(billInfo.BillNo) && billInfo.Id > 0)
            {
                tempInfo=
                _purchaseOrderRepository.GetListByCondition<PurchaseOrderBillInfo>("Id", billInfo.Id).FirstOrDefault();
            }
            // The order is always reloaded by BillNo, so the returned object is a fresh copy and
            // not the argument.
            var actualInfo = GetPurchaseOrderBillInfo(tempInfo.BillNo);

            //不需要获取相关数据，直接返回billInfo
            if (!IsRelatedDataInclude)
            {
                // Only the header is returned here; supplier, product lines and enter-warehouse
                // bills are left as the repository loaded them.
                return actualInfo;
            }

            // The freshly loaded copy, not the caller's object, is the one that gets its related
            // data filled in.
            return GetRelativeEntity(actualInfo);
        }

        //获取相关数据(主要是明细数据)
        public PurchaseOrderBillInfo GetRelativeEntity(PurchaseOrderBillInfo billInfo)
        {
            if (billInfo == null)
            {
                return null;
            }

            //采购属性信息
            //supplierInfo只是取供应商名称即可
            billInfo.SupplierInfo =
                _supplierInfoRepository.GetSupplierBySupplierNo(billInfo.FK_SUPPLIER_NO);
            // Contacts are loaded only when the supplier number matched a supplier; otherwise
            // SupplierInfo stays null.
            if (billInfo.SupplierInfo != null)
            {
                //获取供应商的联系人，GetMainContacterInfos为缓存有则取缓存，没有取数据库
                billInfo.SupplierInfo.ContacterInfos =
                    _contacterInfoRepository.GetMainContacterInfos(billInfo.SupplierInfo.SupplierNo).ToList();
            }

            //获取关联商品
            billInfo.ProdInfos = GetProdInfoOfOrders(billInfo.BillNo);

            //获取入库单
            IEnterWarehouseBillInfoService _enterWarehouseRepository = ClassFactory.GetInstance<IEnterWarehouseBillInfoService>();

            // Of the sub-documents linked to the order, only those with BillType 8 are loaded in
            // full as enter-warehouse bills.
            var list = _lightBillInfoService.GetAllSubBillByPurchaseOrder(billInfo.BillNo);
            // Walks every linked sub-document, but the loop body acts only on the type-8 entries.
            foreach (var item in list)
            {
                if (item.BillType == 8)
                {
                    // The enter-warehouse bill is found by BillNo and then handed to that
                    // service's own GetRelativeEntity, so its details are filled before it is
                    // attached.
                    EnterWarehouseBillInfo enterWarehouseBillInfo = _enterWarehouseRepository.GetListByCondition<EnterWarehouseBillInfo>("BillNo", item.BillNo).FirstOrDefault();
                    enterWarehouseBillInfo = _enterWarehouseRepository.GetRelativeEntity(enterWarehouseBillInfo);

                    // EnterWarehouseBillInfos stays null when the order has no type-8
                    // sub-documents.
                    if (billInfo.EnterWarehouseBillInfos == null)
                    {
                        billInfo.EnterWarehouseBillInfos = new List<EnterWarehouseBillInfo>();
                    }
                    // Entries are appended to whatever list the object already holds, in the order
                    // the sub-documents came back.
                    billInfo.EnterWarehouseBillInfos.Add(enterWarehouseBillInfo);
                }

            }

            // The argument itself is changed in place and returned; no copy is made.
            return billInfo;
        }

        public List<ProdInfoOfPurchaseOrder> GetProdInfoOfOrders(string billNo)
        {
           // Returns whatever the repository holds for that bill number. CalculateReceiverQuantity
           // and GetRelativeEntity depend on this.
           return _prodInfoOfPurchaseOrderRepository.GetProdInfoOfOrders(billNo);
        }

        //订单提醒
        public long CountNonDelivery()
        {
            // These reminder counts are computed entirely in the repository; this service adds no
            // filtering.
            return _purchaseOrderRepository.CountNonDelivery();
        }

        public long CountNonPayment()
        {
            return _purchaseOrderRepository.CountNonPayment();
        }

        public long CountNonInvoice()
        {
            return _purchaseOrderRepository.CountNonInvoice();
        }

        public decimal GetOrderAmount()
        {
            // Takes no order number, unlike GetPayAmount and GetInvoiceAmount below, which work on
            // one order.
            return _purchaseOrderRepository.GetOrderAmount();
        }

        public decimal GetPayAmount(string orderBillNo)
        {
            return _purchaseOrderRepository.GetPayAmount(orderBillNo);
        }

        public decimal GetInvoiceAmount(string orderBillNo)
        {
            return _purchaseOrderRepository.GetInvoiceAmount(orderBillNo);
        }

        public string GetPayStatus(PurchaseOrderBillInfo info)
        {
            // The status text is derived by the repository from the passed entity, not reloaded
            // here.
            return _purchaseOrderRepository.GetPayStatus(info);
        }

        public string GetInvoiceStatus(PurchaseOrderBillInfo info)
        {
            return _purchaseOrderRepository.GetInvoiceStatus(info);
        }

        public Tuple<decimal?, decimal?, decimal?> GetPriceInfoByProd(string prodNo)
        {
            // The three nullable values come straight from the repository; their meaning is
            // defined there.
            return _purchaseOrderRepository.GetPriceInfoByProd(prodNo);
        }

        public decimal? GetProdLatestPrice(string prodNo)
        {
            return _purchaseOrderRepository.GetProdLatestPrice(prodNo);
        }


        /// <summary>
        /// 重新计算应收数量：每个订单物品的到货数量 = 各收货单实收数量 - 其退货数量（按物品汇总），
        /// 到货少于已完成要货量时清空所有行的已完成要货量
        /// </summary>
        public void CalculateReceiverQuantity(string billNo)
        {
            // An order with no product lines returns early and writes nothing.
            var orderProds = GetProdInfoOfOrders(billNo);
            if (orderProds == null || orderProds.Count == 0)
            {
                return;
            }
            // Keyed by UsingProdNo, so quantities for the same product add up across all of this
            // order's receiver bills.
            var received = new Dictionary<string, decimal>();
            // Receiver bills belong to the order through FK_PURCHASE_ORDER_BILL_NO.
            foreach (var receiverBill in _purchaseOrderRepository.GetListByCondition<ReceiverBillInfo>("FK_PURCHASE_ORDER_BILL_NO", billNo, true))
            {
                foreach (var prod in _prodInfoOfReceiverRepository.GetProdInfoOfReceivers(receiverBill.BillNo))
                {
                    // A null ActualReceivedQuantity counts as 0. Two receiver bills carrying 10
                    // and 5 of product A give A = 15.
                    received[prod.UsingProdNo] = (received.ContainsKey(prod.UsingProdNo) ? received[prod.UsingProdNo] : 0) + (prod.ActualReceivedQuantity ?? 0);
                }
                // Returned bills are found through FK_RECEIVER_BILL_NO, so only returns against
                // this order's own receipts are subtracted.
                foreach (var returnedBill in _purchaseOrderRepository.GetListByCondition<Entity.Returned.ReturnedBillInfo>("FK_RECEIVER_BILL_NO", receiverBill.BillNo, true))
                {
                    foreach (var prod in _prodInfoOfReturnedRepository.GetProdInfoOfReturnedBills(returnedBill.BillNo))
                    {
                        // Continuing the example, returning 3 of A brings it to 12. A product
                        // returned but never received gets a negative total.
                        received[prod.UsingProdNo] = (received.ContainsKey(prod.UsingProdNo) ? received[prod.UsingProdNo] : 0) - (prod.Quantity ?? 0);
                    }
                }
            }
            foreach (var orderProd in orderProds)
            {
                // Products absent from every receipt get 0. Two order lines with the same
                // UsingProdNo each get the full net total, not a share of it.
                orderProd.ReceiverQuantity = received.ContainsKey(orderProd.UsingProdNo) ? received[orderProd.UsingProdNo] : 0;
            }
            // A null DeliveryCompletedQuantity compares as false and never triggers clearing.
            // Completed 12 against received 10 does trigger it.
            var clearCompleted = orderProds.Any(info => info.DeliveryCompletedQuantity > info.ReceiverQuantity);
            foreach (var orderProd in orderProds)
            {
                // Clearing applies to all lines as soon as any one line exceeds its received
                // quantity; line A at 12 over 10 also clears line B.
                if (clearCompleted)
                {
                    orderProd.DeliveryCompletedQuantity = null;
                }
                // Every line is written back, whether or not clearing happened, so the new
                // ReceiverQuantity is saved in each case. No unit of work is opened here.
                _prodInfoOfPurchaseOrderRepository.UpdateprodInfoOfPurchaseOrder(orderProd);
            }
        }

        #endregion

        #region ICommonSvc members implements

        public int GetRowCount(bool IsincludeDeleted = false)
        {
            // The flag is passed through unchanged, so whether deleted rows are counted depends on
            // the caller.
            return _purchaseOrderRepository.GetRowCount(IsincludeDeleted);
        }

        /// <summary>
        /// Imports all orders in one unit of work, so a failure on any order leaves the whole batch
        /// uncommitted.
        /// </summary>
        public void ImportPurchaseOrder(IList<PurchaseOrderBillInfo> purchaseOrderBillInfos)
        {
            // Each Insert also asks the serial-number service for a custom number, inside this
            // same scope.
            using (var scope = new UnitOfWork(UnitOfWorkOption.OnlySave))
            {
                foreach (var curInfo in purchaseOrderBillInfos)
                {
                    Insert(curInfo);
                }

                scope.Complete();
            }
        }

        /// <summary>
        /// 只保存单据数据，不保存明细数据
        /// </summary>
        /// <param name="billInfo"></param>
        public void SaveWithoutProds(PurchaseOrderBillInfo billInfo)
        {
            //直接进行修改，因为不存在明细数据，不用事务。
            _purchaseOrderRepository.UpdatePurchaseOrder(billInfo);
        }


        #region ICacheSvc members Implements
        /// <summary>
        /// A null item does nothing. Id &gt; 0 means an existing order that is updated, or deleted
        /// when flagged; otherwise a new order is inserted. The cache is changed only after the
        /// database call returns.
        /// </summary>
        public void SaveWithCache(PurchaseOrderBillInfo item)
        {
            if (item == null)
                return;

            //联系人或项目输入为“无”，保存为空值，方便查询统一处理
            item.ProjectName = (item.ProjectName == "无" ? "" : item.ProjectName);
            // Only the exact text "无" is replaced in these two fields; null and every other value
            // pass through unchanged.
            item.SupplierContacterName = (item.SupplierContacterName == "无" ? "" : item.SupplierContacterName);

            //更新单据
            if (item.Id > 0)
            {
                // A deleted order also loses its product lines, payments and invoices; see
                // DeletePurchaseOrder.
                if (item.IsDeleted == true)
                {
                    DeletePurchaseOrder(item);
                    // The cache is changed with the same item object that was passed to the
                    // database call.
                    Cache<PurchaseOrderBillInfo>.Remove(item);
                }
                else
                {
                    ModifyPurchaseOrder(item);
                    // The cache receives the caller's object after its product lines were replaced
                    // and UpdatedTime was set.
                    Cache<PurchaseOrderBillInfo>.Update(item);
                }
            }
            else
            {
                //保存单据
                InsertPurchaseOrder(item);
                //加入列表
                Cache<PurchaseOrderBillInfo>.Add(item);
            }
        }

        #endregion

        /// <summary>
        /// Wraps Insert in its own unit of work for a single save, whereas ImportPurchaseOrder
        /// shares one scope across many Inserts.
        /// </summary>
        private void InsertPurchaseOrder(PurchaseOrderBillInfo billInfo)
        {
            using (var scope = new UnitOfWork(UnitOfWorkOption.OnlySave))
            {
                Insert(billInfo);
                scope.Complete();
            }

        }
        /// <summary>
        /// 插入单据(无事务控制，外部已经添加)
        /// </summary>
        /// <param name="billInfo"></param>
        private void Insert(PurchaseOrderBillInfo billInfo)
        {
            //生成自定义单号
            billInfo.BillCustomNo = ClassFactory.GetInstance<ISerialNumService>().GetCustomNo(SystemModule.PurchaseOrder, billInfo.PurchaseOrderDate.Value);

            // PurchaseOrderDate must be set, because the custom-number call above reads its Value.
            // AddedTime and UpdatedTime come from two separate clock reads.
            billInfo.AddedTime = DateTime.Now;
            billInfo.UpdatedTime = DateTime.Now;

            //保存单据
            _purchaseOrderRepository.InsertPurchaseOrder(billInfo);


            //保存商品
            if (billInfo.ProdInfos != null)
            {
                foreach (var prodInfo in billInfo.ProdInfos)
                {
                    // FK_BILL_NO is overwritten with the header's BillNo after the header insert,
                    // so each line points at this order whatever it carried before.
                    prodInfo.FK_BILL_NO = billInfo.BillNo;
                    _prodInfoOfPurchaseOrderRepository.InsertprodInfoOfPurchaseOrder(prodInfo);

                }
            }


        }


        /// <summary>
        /// 编辑单据
        /// </summary>
        /// <param name="billInfo"></param>
        private void ModifyPurchaseOrder(PurchaseOrderBillInfo billInfo)
        {
            //原来的商品列表
            List<ProdInfoOfPurchaseOrder> sourceProds = _prodInfoOfPurchaseOrderRepository.GetProdInfoOfOrders(billInfo.BillNo);

            // The old product lines are read before the scope opens and are used as the list of
            // rows to delete.
            using (var scope = new UnitOfWork(UnitOfWorkOption.OnlySave))
            {
                billInfo.UpdatedTime = DateTime.Now;
                // SupplierInfo must not be null; the supplier key is always taken from it.
                billInfo.FK_SUPPLIER_NO = billInfo.SupplierInfo.SupplierNo;

                //保存单据修改
                _purchaseOrderRepository.UpdatePurchaseOrder(billInfo);

                //保存商品
                if (billInfo.ProdInfos != null)
                {
                    //先删除商品
                    foreach (var item in sourceProds)
                    {
                        // Replacement is delete-then-insert: every old line is removed and every
                        // current line inserted anew. When ProdInfos is null, the old lines stay
                        // untouched.
                        _prodInfoOfPurchaseOrderRepository.DeleteprodInfoOfPurchaseOrder(item);
                    }

                    //新增商品
                    foreach (var prodInfo in billInfo.ProdInfos)
                    {
                        prodInfo.FK_BILL_NO = billInfo.BillNo;
                        _prodInfoOfPurchaseOrderRepository.InsertprodInfoOfPurchaseOrder(prodInfo);

                    }
                }
                scope.Complete();
            }
        }
        /// <summary>
        /// 单据初始化编辑修改，不用事务控制，因为在外部已经有了事务控制
        /// </summary>
        /// <param name="billInfo"></param>
        public void ModifyWithNotUnitOfWork(PurchaseOrderBillInfo billInfo)
        {
            // A null argument returns at once. Any change here should be matched in
            // ModifyPurchaseOrder, which follows the same steps inside its own scope.
            if (billInfo == null)
                return;

            //原来的商品列表
            List<ProdInfoOfPurchaseOrder> sourceProds = _prodInfoOfPurchaseOrderRepository.GetProdInfoOfOrders(billInfo.BillNo);

            billInfo.UpdatedTime = DateTime.Now;
            // Same precondition as ModifyPurchaseOrder: SupplierInfo must be non-null.
            billInfo.FK_SUPPLIER_NO = billInfo.SupplierInfo.SupplierNo;

            //保存单据修改
            _purchaseOrderRepository.UpdatePurchaseOrder(billInfo);

            //保存商品
            if (billInfo.ProdInfos != null)
            {
                //先删除商品
                foreach (var item in sourceProds)
                {
                    // Same delete-then-insert replacement as ModifyPurchaseOrder, skipped when
                    // ProdInfos is null.
                    _prodInfoOfPurchaseOrderRepository.DeleteprodInfoOfPurchaseOrder(item);
                }

                //新增商品
                foreach (var prodInfo in billInfo.ProdInfos)
                {
                    prodInfo.FK_BILL_NO = billInfo.BillNo;
                    _prodInfoOfPurchaseOrderRepository.InsertprodInfoOfPurchaseOrder(prodInfo);

                }
            }
        }

        /// <summary>
        /// Removes the order, then its product lines, payments and invoices, all in one unit of
        /// work so that either all of them go or none do.
        /// </summary>
        private void DeletePurchaseOrder(PurchaseOrderBillInfo currentInfo)
        {
            //det_prodOfPurchaseOrder删除
            List<ProdInfoOfPurchaseOrder> delProdInfoOfPurchaseOrders = _prodInfoOfPurchaseOrderRepository.GetProdInfoOfOrders(currentInfo.BillNo);

            // The product lines to delete were read before the scope opened, as in
            // ModifyPurchaseOrder.
            using (var scope = new UnitOfWork(UnitOfWorkOption.OnlySave))
            {
                //tt_purchaseOrderBill删除
                _purchaseOrderRepository.DeletePurchaseOrder(currentInfo);

                //det_prodOfPurchaseOrder删除
                if (delProdInfoOfPurchaseOrders != null)
                {
                    // The null check guards only the product lines; the payment and invoice lists
                    // below are iterated directly.
                    foreach (ProdInfoOfPurchaseOrder prodInfoOfPurchaseOrder in delProdInfoOfPurchaseOrders)
                    {
                        _prodInfoOfPurchaseOrderRepository.DeleteprodInfoOfPurchaseOrder(prodInfoOfPurchaseOrder);
                    }
                }

                //删除付款单
                var delPayments = _paymentRepository.GetList(currentInfo.BillNo);
                // Payments are found by the order's BillNo and deleted one by one.
                foreach (PurchasePaymentBillInfo item in delPayments)
                {
                    _paymentRepository.Delete(item);
                }

                //删除发票
                var delInvocies = _invoiceRepository.GetList(currentInfo.BillNo);
                // Invoices are found by the order's BillNo in the same way and deleted one by one.
                foreach (PurchaseInvoiceBillInfo invoiceBillInfo in delInvocies)
                {
                    _invoiceRepository.Delete(invoiceBillInfo);
                }


                scope.Complete();
            }
        }




        //可搜索化后，不使用GetALL进行加载数据，最小辅助数据先加载或者从数据库获取
        public IEnumerable<PurchaseOrderBillInfo> GetAll(bool isJustPart = false)
        {
            // isJustPart maps onto ispage, so true returns page 0 sized by configuration. The 1000
            // is overwritten on that path and ignored on the other.
            return GetPurchaseOrderBillInfos(isJustPart, 0, 1000);
        }

        public int GetCount()
        {
            // Uses the default false flag of GetRowCount, so any exclusion of deleted rows is
            // decided by the repository.
            return GetRowCount();
        }


        #endregion
    }
}
