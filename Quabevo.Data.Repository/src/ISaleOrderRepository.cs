/*
 * Declares a repository for SaleOrderBillInfo that extends IRespository. It mirrors the purchase
 * order contract but has only one count, CountNonDelivery, and no payment or invoice amount and
 * status methods.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface ISaleOrderRepository : IRespository
    {
        List<SaleOrderBillInfo> GetSaleOrderBillInfosByPage(int page, int resultsPerPage);

        List<SaleOrderBillInfo> GetSaleOrderBillInfos();

        SaleOrderBillInfo GetSaleOrderBillInfo(string strBillNo);

        // Get the orderbillinfo by custombillno
        List<SaleOrderBillInfo> GetSaleOrderBillInfosbyCustomBillNo(string customBillNo);

        // Get latest orderbillinfo
        SaleOrderBillInfo GetLatestBillInfo();

        long CountNonDelivery();

        decimal GetOrderAmount();

        /// <summary>
        /// Returns three unnamed nullable decimals, read as Item1 to Item3; each may be null.
        /// </summary>
        Tuple<decimal?, decimal?, decimal?> GetPriceInfoByProd(string prodNo);

        decimal? GetProdLatestPrice(string prodNo);

        /// <summary>
        /// Returns object, so callers must cast any value they take from it.
        /// </summary>
        object InsertSaleOrder(SaleOrderBillInfo billInfo);

        void UpdateSaleOrder(SaleOrderBillInfo currentInfo);

        void DeleteSaleOrder(SaleOrderBillInfo currentInfo);
    }
}
