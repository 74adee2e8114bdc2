/*
 * Counts purchase orders, and warehouse entry plus exit bills, dated on or after the first day of
 * the month two months back. Each count comes from the in-memory Cache when it is loaded, or
 * otherwise from the last-report repository, which is given the same cutoff date.
 */
using System;
using System.Linq;
using Quabevo.Core.Common;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Service
{
    public class HomeService : IHomeService
    {
        /// <summary>
        /// Queried only when the needed cache is not loaded.
        /// </summary>
        readonly ILastReportRepository _lastReportRepository;

        public HomeService(ILastReportRepository lastReportRepository)
        {
            _lastReportRepository = lastReportRepository;
        }

        public int GetPurchaseOrderCoutOfLastThreeMonth()
        {
            // First day of the month two months back, at midnight. For example, on 15 May minus 14
            // days gives 1 May, then two months back gives 1 March.
            var dateTimeLastThreeMonth = DateTime.Now.Date.AddDays(1 - DateTime.Now.Day).AddMonths(-2);
            
            var count = 0;
            // Cached items are filtered with an inclusive cutoff, so a bill dated exactly at the
            // cutoff counts.
            if (Cache<PurchaseOrderBillInfo>.IsCacheLoaded)
            {
                var items = Cache<PurchaseOrderBillInfo>.GetAll();
                count = items.Count(x => x.PurchaseOrderDate >= dateTimeLastThreeMonth);
            }
            else
            {
                count = _lastReportRepository.GetPurchaseOrderCoutOfLastThreeMonth(dateTimeLastThreeMonth);
            }
            return count;
        }

        public int GetEnterOutWarehouseCoutOfLastThreeMonth()
        {
            // Same cutoff as for purchase orders: on 15 May it is 1 March, so March, April and May
            // bills count.
            var dateTimeLastThreeMonth = DateTime.Now.Date.AddDays(1 - DateTime.Now.Day).AddMonths(-2);

            var count = 0;
            // Both caches must be loaded. If either is not, the repository supplies the whole
            // combined count.
            if (Cache<EnterWarehouseBillInfo>.IsCacheLoaded && Cache<OutWarehouseBillInfo>.IsCacheLoaded)
            {
                var items = Cache<EnterWarehouseBillInfo>.GetAll();
                count = items.Count(x => x.EnterDate >= dateTimeLastThreeMonth);

                var itemsOut = Cache<OutWarehouseBillInfo>.GetAll();
                // Entry and exit counts are added into one total.
                count += itemsOut.Count(x => x.OutDate >= dateTimeLastThreeMonth);
            }
            else
            {
                count = _lastReportRepository.GetEnterOutWarehouseCoutOfLastThreeMonth(dateTimeLastThreeMonth);
            }
            return count;
        }
    }
}
