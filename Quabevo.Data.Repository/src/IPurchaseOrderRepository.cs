/*
 * Declares a repository for PurchaseOrderBillInfo that extends IRespository. It covers paged and
 * full lists, lookups by bill number and custom bill number, parameterless counts and totals,
 * per-order amounts and status strings, per-product price queries, and insert, update and delete.
 * Implementers must supply all of these plus the members inherited from IRespository.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface IPurchaseOrderRepository : IRespository
    {
        List<PurchaseOrderBillInfo> GetPurchaseOrderBillInfosByPage(int page, int resultsPerPage);

        List<PurchaseOrderBillInfo> GetPurchaseOrderBillInfos();

        PurchaseOrderBillInfo GetPurchaseOrderBillInfo(string strBillNo);

        // Get the orderbillinfo by custombillno
        List<PurchaseOrderBillInfo> GetPurchaseOrderBillInfosbyCustomBillNo(string customBillNo);

        // Get latest orderbillinfo
        PurchaseOrderBillInfo GetLatestBillInfo();

        long CountNonDelivery();

        long CountNonPayment();

        long CountNonInvoice();

        /// <summary>
        /// Takes no argument, unlike GetPayAmount and GetInvoiceAmount below, which are each given
        /// one order bill number.
        /// </summary>
        decimal GetOrderAmount();

        decimal GetPayAmount(string orderBillNo);

        decimal GetInvoiceAmount(string orderBillNo);

        string GetPayStatus(PurchaseOrderBillInfo info);

        string GetInvoiceStatus(PurchaseOrderBillInfo info);

        /// <summary>
        /// Returns three nullable decimals; the signature does not name them, so callers read Item1
        /// to Item3 and must handle null in each.
        /// </summary>
        Tuple<decimal?, decimal?, decimal?> GetPriceInfoByProd(string prodNo);

        decimal? GetProdLatestPrice(string prodNo);

        /// <summary>
        /// Returns object rather than a typed key, so callers must cast the result.
        /// </summary>
        object InsertPurchaseOrder(PurchaseOrderBillInfo billInfo);

        void UpdatePurchaseOrder(PurchaseOrderBillInfo currentInfo);

        void DeletePurchaseOrder(PurchaseOrderBillInfo currentInfo);
    }
}
