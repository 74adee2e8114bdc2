/*
 * Declares the customer service: common handling and caching of CustomerInfo, paged listing,
 * lookups by customer number, name and reference checks, and a cache-aware save.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface ICustomerInfoService : Interface.ICommonHandler<CustomerInfo>, Interface.ICacheService<CustomerInfo>
    {
        #region Find&Get
        List<CustomerInfo> GetCustomerInfos(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        CustomerInfo GetCustomerInfo(string customerNo);
        CustomerContacterInfo GetContacterInfo(string customerNo);
        #endregion

        bool IsNameSame(CustomerInfo info);
        bool CheckCustomerExsit(string customerName);
        bool CheckBillCoreReferenced(CustomerInfo info);
        /// <summary>
        /// Unlike the single-item check above it, this takes a list of customers and returns a
        /// list.
        /// </summary>
        List<CustomerInfo> CheckBillCoreNoReferenced(List<CustomerInfo> infos);

        void SaveWithCache(CustomerInfo item);
    }
}
