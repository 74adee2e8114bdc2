/*
 * Declares the sale order service on top of the common handler and cache service: paged listing,
 * lookups by bill and custom numbers, lines, undelivered count, amounts, price lookups, import and
 * save paths.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface ISaleOrderService : Interface.ICommonHandler<SaleOrderBillInfo>, Interface.ICacheService<SaleOrderBillInfo>
    {
        List<SaleOrderBillInfo> GetSaleOrderBillInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000);

        SaleOrderBillInfo GetSaleOrderBillInfo(string strBillNo);
        List<SaleOrderBillInfo> GetSaleOrderByCustomNo(string customBillNo);
        SaleOrderBillInfo GetLatestBillInfo();
        List<ProdInfoOfSaleOrder> GetProdInfoOfOrders(string billNo);

        long CountNonDelivery();

        decimal GetOrderAmount();

        /// <summary>
        /// Three nullable price figures for a product arrive in one tuple, as in the purchase order
        /// service.
        /// </summary>
        System.Tuple<decimal?, decimal?, decimal?> GetPriceInfoByProd(string prodNo);

        decimal? GetProdLatestPrice(string prodNo);

        void ImportSaleOrder(System.Collections.Generic.IList<Quabevo.Data.Entity.SaleOrderBillInfo> SaleOrderBillInfos);
        void ModifyWithNotUnitOfWork(Quabevo.Data.Entity.SaleOrderBillInfo billInfo);

        void SaveWithCache(Quabevo.Data.Entity.SaleOrderBillInfo item);
    }
}
