namespace Quabevo.Module.Bill.Base.Authority
{
    /// <summary>
    /// 模块权限
    /// </summary>
    public enum ModuleAuthority
    {
        /// <summary>
        /// 允许查看价格
        /// </summary>
        ReadPrice,
        /// <summary>
        /// 允许查看采购单价格
        /// </summary>
        ReadPurchaseOrderPrice,
        /// <summary>
        /// 允许查看销售单价格
        /// </summary>
        ReadSaleOrderPrice,

        /// <summary>
        /// 新增商品档案
        /// </summary>
        AddProduct,
        /// <summary>
        /// 删除商品档案
        /// </summary>
        DeleteProduct,
        /// <summary>
        /// 修改商品档案
        /// </summary>
        ModifyProduct,
        /// <summary>
        /// 查看商品档案
        /// </summary>
        ReadProduct,

        /// <summary>
        /// 新增供应商档案
        /// </summary>
        AddSupplier,
        /// <summary>
        /// 删除供应商档案
        /// </summary>
        DeleteSupplier,
        /// <summary>
        /// 修改供应商档案
        /// </summary>
        ModifySupplier,
        /// <summary>
        /// 查看供应商档案
        /// </summary>
        ReadSupplier,

        /// <summary>
        /// 新增客户档案
        /// </summary>
        AddCustomer,
        /// <summary>
        /// 删除客户档案
        /// </summary>
        DeleteCustomer,
        /// <summary>
        /// 修改客户档案
        /// </summary>
        ModifyCustomer,
        /// <summary>
        /// 查看客户档案
        /// </summary>
        ReadCustomer,

        /// <summary>
        /// 新增询价单
        /// </summary>
        AddInquireBill,
        /// <summary>
        /// 删除询价单
        /// </summary>
        DeleteInquireBill,
        /// <summary>
        /// 修改询价单
        /// </summary>
        ModifyInquireBill,
        /// <summary>
        /// 查看询价单
        /// </summary>
        ReadInquireBill,

        /// <summary>
        /// 新增订购单
        /// </summary>
        AddPurchaseOrderBill,
        /// <summary>
        /// 删除订购单
        /// </summary>
        DeletePurchaseOrderBill,
        /// <summary>
        /// 修改订购单
        /// </summary>
        ModifyPurchaseOrderBill,
        /// <summary>
        /// 查看订购单
        /// </summary>
        ReadPurchaseOrderBill,

        /// <summary>
        /// 新增销售订单
        /// </summary>
        AddSaleOrderBill,
        /// <summary>
        /// 删除销售订单
        /// </summary>
        DeleteSaleOrderBill,
        /// <summary>
        /// 修改销售订单
        /// </summary>
        ModifySaleOrderBill,
        /// <summary>
        /// 查看销售订单
        /// </summary>
        ReadSaleOrderBill,

        /// <summary>
        /// 新增入库单
        /// </summary>
        AddEnterBill,
        /// <summary>
        /// 删除入库单
        /// </summary>
        DeleteEnterBill,
        /// <summary>
        /// 修改入库单
        /// </summary>
        ModifyEnterBill,
        /// <summary>
        /// 查看入库单
        /// </summary>
        ReadEnterBill,

        /// <summary>
        /// 新增出库单
        /// </summary>
        AddOutBill,
        /// <summary>
        /// 删除出库单
        /// </summary>
        DeleteOutBill,
        /// <summary>
        /// 修改出库单
        /// </summary>
        ModifyOutBill,
        /// <summary>
        /// 查看出库单
        /// </summary>
        ReadOutBill,

        /// <summary>
        /// 新增检验单
        /// </summary>
        AddCheckBill,
        /// <summary>
        /// 删除检验单
        /// </summary>
        DeleteCheckBill,
        /// <summary>
        /// 修改检验单
        /// </summary>
        ModifyCheckBill,
        /// <summary>
        /// 查看检验单
        /// </summary>
        ReadCheckBill,

        /// <summary>
        /// 新增调拨单
        /// </summary>
        AddAllocateBill,
        /// <summary>
        /// 删除调拨单
        /// </summary>
        DeleteAllocateBill,
        /// <summary>
        /// 修改调拨单
        /// </summary>
        ModifyAllocateBill,
        /// <summary>
        /// 查看调拨单
        /// </summary>
        ReadAllocateBill,

        /// <summary>
        /// 查看报表
        /// </summary>
        ReadReport,

        /// <summary>
        /// 查看消息中心
        /// </summary>
        ReadMessageCenter,

        /// <summary>
        /// 是否是子账号
        /// </summary>
        IsSubChild,

        // 以下为界面所用的别名，与上面同值的权限相同
        NormalProduct = ReadProduct,
        NormalSupplier = ReadSupplier,
        Customer = ReadCustomer,
        Customer_New = AddCustomer,
        Customer_Modify = ModifyCustomer,
        Customer_Delete = DeleteCustomer,
        PurchaseOrderBill = ReadPurchaseOrderBill,
        SaleOrderBill = ReadSaleOrderBill,
        SaleOrderBillNew = AddSaleOrderBill,
        SaleOrderBillModify = ModifySaleOrderBill,
        EnterWarehouseBill = ReadEnterBill,
        WarehouseBillNew = AddEnterBill,
        WarehouseBillModify = ModifyEnterBill,
        OutWarehouseBill = ReadOutBill,
        OutWarehouseNew = AddOutBill,
        OutCreate = AddOutBill,
        OutUpdate = ModifyOutBill,
        CheckWarehouseBill = ReadCheckBill,
        CheckWarehouseBillNew = AddCheckBill,
        CheckWarehouseBillModify = ModifyCheckBill,
        CheckMesnAdd = AddCheckBill,
        CheckMesnEdit = ModifyCheckBill,
        CheckMesnDelete = DeleteCheckBill,
        AllocateBillNew = AddAllocateBill,
        AllocateBillModify = ModifyAllocateBill,
        CreateWarehouseAllocateBill = AddAllocateBill,
        UpdateWarehouseAllocateBill = ModifyAllocateBill,
        DeleteWarehouseAllocateBill = DeleteAllocateBill,
        BillInventoryReport = ReadReport,
        ReportCenter = ReadReport,
        PurchaseOrderReport = ReadReport,
        SaleReport = ReadReport,
        WarehouseReport = ReadReport,
        ContactReport = ReadReport,
        ReportOfPurchase = ReadReport,
        ReportOfSale = ReadReport,

        // 以下权限在 AuthorityAttribute.Execute 中与其所代表的模块权限同一分支
        Read = IsSubChild + 1,
        Write,
        Add,
        Modify,
        Delete,
        Product,
        ProductBase,
        ProductShare,
        ProductManagement,
        Supplier,
        供應商,
        Sale,
        CustomerManagement,
        VisibleCustomer_SupplierManage,
        AssignChildAccountCustomer,
        ManageContactRecord,
        Finance_SaleOrder,
        Finance_SaleOrderAdd,
        Finance_SaleOrderModify,
        Finance_SaleOrderDelete,
        SalePayment_New,
        SalePayment_Edit,
        SalePayment_Delete,
        PaymentModify,
        ManualIssueInvoiceNew,
        ManualIssueInvoiceModify,
        ManualIssueInvoiceDelete,
        BillInvoiceNew,
        BillInvoiceModify,
        BillInvoiceDelete,
        Product_WarehouseOutBill,
        Product_WarehouseOutBillDelete,
        WarehouseCheckIn,
        CheckWarehouseEdit,
        CheckWarehouseCheck,
        CheckBillManage,
        OrderBill_Query,
        OrderLogViewMenu,
        GoodSelectionMenu,
        DocLibrary_Inquery,
        TodoList_Center,
        VipParkLot,
        VIP打印模板
    }
}
