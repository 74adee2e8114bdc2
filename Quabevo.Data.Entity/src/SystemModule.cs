/*
 * Numbers the application's modules from 0 to 13 with explicit values. Each alias below shares its
 * target's number, so ProdInfo, 物品 and Product are one value and compare equal.
 */
namespace Quabevo.Data.Entity
{
    public enum SystemModule
    {
        Home = 0,
        Product = 1,
        Supplier = 2,
        PurchaseOrder = 3,
        EnterWarehouse = 4,
        OutWarehouse = 5,
        CheckWarehouse = 6,
        Payment = 7,
        Invoice = 8,
        Inquiry = 9,
        Quotation = 10,
        Customer = 11,
        SaleOrder = 12,
        // Other names the callers use for the same modules.
        ProdInfo = Product, 物品 = Product, 商品管理 = Product,
        SupplierInfo = Supplier, 供应商 = Supplier, 供应商管理 = Supplier,
        /// <summary>
        /// When a value has several names, Enum.ToString returns one of them, and not necessarily
        /// the one written in the code, so text from ToString cannot tell the aliases apart.
        /// </summary>
        PurchaseOrderBill = PurchaseOrder, ProdPurchaseOrderBill = PurchaseOrder, Order = PurchaseOrder, 采购订单 = PurchaseOrder, 采购订单管理 = PurchaseOrder,
        ProdEnterWarehouseBill = EnterWarehouse, 入库单管理 = EnterWarehouse,
        OutWarehouseBillInfo = OutWarehouse, ProdOutWarehouseBill = OutWarehouse, 出库单管理 = OutWarehouse,
        Check = CheckWarehouse, 盘点单管理 = CheckWarehouse,
        PurchasePayment = Payment, 采购付款单管理 = Payment,
        PurchaseInvoice = Invoice, 采购发票单管理 = Invoice,
        询价单管理 = Inquiry,
        报价单管理 = Quotation,
        CustomerInfo = Customer, 客户 = Customer, 客户管理 = Customer,
        SaleManagement = SaleOrder, ProdSaleOrderBill = SaleOrder, SaleBill = SaleOrder, Sale = SaleOrder, 销售订单 = SaleOrder, 销售订单管理 = SaleOrder,
        // Contract lines (BillProdInfoOfContract); no other module stands for contracts.
        SaleContract = 13,
    }
}
