/*
 * Checks that saves through the purchase-requisition service join an outer UnitOfWork, and that a
 * list save which fails partway undoes every bill in the list. A unit that is disposed without
 * Complete discards what was done inside it, and a completed one keeps it.
 */
using System;
using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    public class RuleTests : DataTest
    {
        private readonly IPurchaseRequisitionService _service = Get<IPurchaseRequisitionService>();

        private static PurchaseRequisitionBillInfo Bill(string billNo, ProdInfoOfPurchaseRequisition line)
        {
            return new PurchaseRequisitionBillInfo { BillNo = billNo, ProdInfos = new List<ProdInfoOfPurchaseRequisition> { line } };
        }

        [Fact]
        public void SavesJoinTheOuterUnitAndAFailureRollsBackTheWholeList()
        {
            using (new UnitOfWork())
            {
                _service.Save(Bill("QG-1", new ProdInfoOfPurchaseRequisition { ProdNo = "P1" }));
            }
            Assert.Equal(0, _service.GetRowCount());
            // The second bill's line list holds null, so the list save throws partway through;
            // afterwards the first bill and its lines must both be gone.
            Assert.Throws<NullReferenceException>(() => _service.Save(new List<PurchaseRequisitionBillInfo> { Bill("QG-2", new ProdInfoOfPurchaseRequisition { ProdNo = "P1" }), Bill("QG-3", null) }));
            Assert.Equal(0, _service.GetRowCount());
            Assert.Empty(_service.GetProdInfoOfBills("QG-2"));
            using (var unit = new UnitOfWork())
            {
                _service.Save(Bill("QG-4", new ProdInfoOfPurchaseRequisition { ProdNo = "P1" }));
                // Calling Complete before the dispose is what keeps the save; the first block
                // skipped it and left the row count at 0.
                unit.Complete();
            }
            Assert.Equal(1, _service.GetRowCount());
        }
    }
}
