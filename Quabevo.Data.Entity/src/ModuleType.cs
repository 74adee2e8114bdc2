namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Module and report identifiers. Members have implicit values, so adding or moving one
    /// renumbers every member after it and changes stored or exchanged values. Append new members
    /// at the end.
    /// </summary>
    public enum ModuleType
    {
        /// <summary>
        /// The out-warehouse kinds are grouped together. By the trailing labels, these are other
        /// issue, material return, sales issue and material requisition.
        /// </summary>
        OutWarehouseBill, //其他出库
        OutWarehouseBill_Returned, //退料
        OutWarehouseBill_Saled, //销售出库
        OutWarehouseBill_Other, //领料

        PurchaseOrderBill, //采购单
        EnterWarehouseBill, //采购入库
        EnterWarehouseBill_Saled, //销售退单
        EnterWarehouseBill_Other, //其他入库

        SaleOrderBill, //销售单
        Report_ProductPurchaseAggregate,
        Report_PurchaseOrderAggregateBySupplierBasic,
        Report_WarehouseAggregate,
        Report_FetchOutwareAggregate,
        Report_ProdPriceTrendAnalysis,
        Report_PurchaseOrderTraceBasic,
        Report_PurchasePayInvoiceAggregateBasic,
        Report_PurchasePayInvoiceDetailBasic,

        /// <summary>
        /// The suffixes Of Prod, Project, Month and similar name grouped views of the same base
        /// report.
        /// </summary>
        Report_WarehouseProdJournal, //库存变动记录表
        Report_WarehouseProdJournalOfProd, //库存变动记录表
        Report_WarehouseProdJournalOfProject, //库存变动记录表
        Report_WarehouseProdJournalOfMonth, //库存变动记录表

        Report_EnterOutWarehouseDetail, //出入库明细
        Report_PurchaseEnterwarehousePriceTrendBasic, //采购入库价格趋势
        Report_FetchOutwareDetail, //领用出库明细
        Report_FetchOutwareDetailOfProd, //领用出库明细
        Report_FetchOutwareDetailOfDepartment, //领用出库明细
        Report_FetchOutwareDetailOfEmployee, //领用出库明细
        Report_ProductOrderJournalOfDefault, //货品采购单与入库明细表
        Report_ProductOrderJournalOfProd, //货品采购单与入库明细表
        Report_ProductOrderJournalOfSupplier, //货品采购单与入库明细表
        Report_ProductOrderJournalOfProject, //货品采购单与入库明细表
        Report_SaleOutwareDetailBasicOfDefault, //销售出库明细
        Report_SaleOutwareDetailBasicOfProd, //销售出库明细
        Report_SaleOutwareDetailBasicOfCustomer, //销售出库明细
        Report_PurchaseEnterwarehouseTraceBasic, //采购入库跟进表
        Report_PurchaseEnterwarehouseAggregateBasic, //采购入库汇总表
        Report_WarehouseAmountAggregateBasic,
        Report_SaleProfitBasic, //销售毛利表
        Report_SaleAggregateByCustomerBasic, //销售客户对账
        Report_SaleAggregateByProductBasic, //销售货品对账
        Report_PurchaseAggregateByProdChart, //采购物品统计图
        Report_PurchaseAggregateBySupplierChart, //采购供应商统计图
        Report_RevenueAndExpenditureChart, //收支统计图
        Report_SaleOrderTraceBasic, //销售单跟进表
        Report_SaleOutwareAggregate, //销售出库汇总表
        Report_ProductSaleOrderJournalOfDefault, //货品销售单与出库明细表
        Report_ProductSaleOrderJournalOfProd, //货品销售单与出库明细表
        Report_ProductSaleOrderJournalOfCustomer, //货品销售单与出库明细表
        Report_ProductSaleOrderJournalOfProject, //货品销售单与出库明细表
        Report_SaleProdPriceTrendAnalysisOfSale,
        Report_SaleProdPriceTrendAnalysisOfOut,
        Report_SalePayInvoiceAggregateBasic, //收款汇总表
        Report_SalePayInvoiceDetailBasic, //收款明细表
        Report_WarehouseInventoryDetail,

        /// <summary>
        /// The print kinds of the older warehouse and order bills, as the print preview logs them:
        /// Withdrawal an enter bill, InOut, Direct and Other out bills, Order an order bill.
        /// </summary>
        Withdrawal,
        InOut,
        Direct,
        Other,
        Order,
        // Print and template modules of the view part (045); sent and stored by name
        // (ToString), so each is a member of its own rather than an alias.
        OutView,
        SalesOrderView,
        IndividualCurrentStockView,
        InView,
        MaterialView,
        CancelGetingMVoucherView,
        QXDocumentView,
        ZJDocumentView,
        入库单,
        入库抄单,
        销售退货单,
        备料单,
        退货单,
        生产领料单,
        Unknow,
        EndMaterialReturn,
        ProductOut,
        SalesOut,
        WarehouseInOther,
        WarehouseInReturn,
        WarehouseInStandard,
        WareHouseOut,
    }
}
