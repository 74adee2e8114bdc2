/*
 * Checks that PurchaseOrderBillInfo.Copy turns a purchase requisition, and a contract passed
 * through two copies, into an order whose line items, dates, contract number and terms match the
 * source. The bills are built in memory with New and plain property setters, so nothing is loaded
 * or saved.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// Converting a bill to a purchase order, as PurchaseOrderBillDetailViewModel.LoadNewInfo copies the bill the
    /// requisition, quote and contract screens hand it (the contract screens hand over an order already made from the
    /// contract, which LoadNewInfo copies again).
    /// </summary>
    public class PurchaseOrderConversionTests
    {
        [Fact]
        public void RequisitionToOrder_CarriesTheLinesAndLinksTheRequisition()
        {
            var requisition = PurchaseRequisitionBillInfo.New();
            requisition.BillNo = "QG-20240305-0001";
            requisition.DeliveryDeadlineDate = new DateTime(2024, 3, 9);
            requisition.ProdInfos = new List<ProdInfoOfPurchaseRequisition>
            {
                new ProdInfoOfPurchaseRequisition { ProdNo = "P1", ProdName = "Bolt", Unit = "pcs", Quantity = 3 },
                new ProdInfoOfPurchaseRequisition { ProdNo = "P2", ProdName = "Nut", Unit = "box", Quantity = 5 },
            };

            // Copy maps the requisition's ProdInfos into the order's UIProdInfos and keeps their
            // order, so index 1 is the Nut line.
            var order = PurchaseOrderBillInfo.Copy(requisition);

            Assert.Equal(new[] { "Bolt", "Nut" }, new[] { order.UIProdInfos[0].ProdName, order.UIProdInfos[1].ProdName });
            Assert.Equal(5, order.UIProdInfos[1].Quantity);
            Assert.Equal("box", order.UIProdInfos[1].Unit);
            Assert.Equal(requisition.DeliveryDeadlineDate, order.DeliveryDeadlineDate);
            // Assert.Same asserts that the order references the requisition object itself as
            // SuperiorInfo, rather than a copy of it.
            Assert.Same(requisition, order.SuperiorInfo);
        }

        [Fact]
        public void ContractToOrder_KeepsCustomContractNoAndTermsThroughTheDetailsCopy()
        {
            var contract = ContractInfo.New();
            contract.CustomNo = "HT-7";
            contract.DeliveryMode = "Truck";
            contract.PaymentMode = "Transfer";
            contract.PaymentConvention = "30 days";
            contract.ProdInfos = new List<ProdInfoOfContract> { new ProdInfoOfContract { ProdName = "Bolt", Quantity = 2 } };

            // The inner Copy makes an order from the contract, and the outer Copy makes an order
            // from that order. The asserts check that the custom contract number, the three terms
            // and the single line survive the second copy.
            var order = PurchaseOrderBillInfo.Copy(PurchaseOrderBillInfo.Copy(contract));

            Assert.Equal("HT-7", order.CustomContractNo);
            Assert.Equal("Truck", order.DeliveryMode);
            Assert.Equal("Transfer", order.PaymentMode);
            Assert.Equal("30 days", order.PaymentConvention);
            Assert.Equal("Bolt", Assert.Single(order.UIProdInfos).ProdName);
        }
    }
}
