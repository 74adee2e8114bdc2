/*
 * Contract for the dashboard figures: two methods count bills from a start date, and three return
 * monthly amount rows for the current month and the two months before it.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity.Home;
using System;
using System.Collections.Generic;

namespace Quabevo.Data.Repository.Interface
{
    public interface ILastReportRepository
    {
        int GetPurchaseOrderCoutOfLastThreeMonth(DateTime date);
        int GetEnterOutWarehouseCoutOfLastThreeMonth(DateTime date);
        List<LastReportInfo> GetPurchaseOrderAmountOfLastThreeMonth(bool hasDemoDate);
        List<LastReportInfo> GetEnterWarehouseAmountOfLastThreeMonth(bool hasDemoDate);
        List<LastReportInfo> GetOutWarehouseAmountOfLastThreeMonth(bool hasDemoDate);
    }
}
