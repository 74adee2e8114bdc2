/*
 * Declares the purchase order service on top of the common handler and cache service: lookups by
 * bill, custom and contract numbers, line lists, receipt quantities, counts of undelivered, unpaid
 * and uninvoiced orders, amounts and statuses, price lookups, import, and several save paths.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface IPurchaseOrderService : Interface.ICommonHandler<PurchaseOrderBillInfo>, Interface.ICacheService<PurchaseOrderBillInfo>
    {
        #region Find&Get
        List<PurchaseOrderBillInfo> GetPurchaseOrderBillInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        PurchaseOrderBillInfo GetPurchaseOrderBillInfo(string strBillNo);
        List<PurchaseOrderBillInfo> GetPurchaseOrderByCustomNo(string customBillNo);
        /// <summary>
        /// The orders made from the contract with this custom number.
        /// </summary>
        List<PurchaseOrderBillInfo> GetPurchaseOrderByCustomContractNo(string customContractNo);
        /// <summary>
        /// The orders with this bill number, empty when there is none.
        /// </summary>
        List<PurchaseOrderBillInfo> GetPurchaseOrderByBillNo(string billNo);
        PurchaseOrderBillInfo GetLatestBillInfo();
        List<ProdInfoOfPurchaseOrder> GetProdInfoOfOrders(string billNo);
        /// <summary>
        /// Sets each line's ReceiverQuantity from the order's receipts less their returns.
        /// </summary>
        void CalculateReceiverQuantity(string billNo);
        #endregion

        /// <summary>
        /// The three counts track delivery, payment and invoicing separately.
        /// </summary>
        long CountNonDelivery();
        long CountNonPayment();
        long CountNonInvoice();
        decimal GetOrderAmount();
        decimal GetPayAmount(string orderBillNo);
        decimal GetInvoiceAmount(string orderBillNo);
        /// <summary>
        /// Pay and invoice status come back as strings taken from a whole bill, while the amounts
        /// above are taken by order bill number.
        /// </summary>
        string GetPayStatus(PurchaseOrderBillInfo info);
        string GetInvoiceStatus(PurchaseOrderBillInfo info);


        /// <summary>
        /// Three nullable price figures for a product come back in one tuple.
        /// </summary>
        System.Tuple<decimal?, decimal?, decimal?> GetPriceInfoByProd(string prodNo);

        decimal? GetProdLatestPrice(string prodNo);

        void ImportPurchaseOrder(System.Collections.Generic.IList<Quabevo.Data.Entity.PurchaseOrderBillInfo> purchaseOrderBillInfos);

        /// <summary>
        /// Besides the common save, bills can be modified outside a unit of work, saved without
        /// their product lines, or saved with the cache.
        /// </summary>
        void ModifyWithNotUnitOfWork(Quabevo.Data.Entity.PurchaseOrderBillInfo billInfo);

        void SaveWithoutProds(Quabevo.Data.Entity.PurchaseOrderBillInfo billInfo);

        void SaveWithCache(Quabevo.Data.Entity.PurchaseOrderBillInfo item);
    }
}
