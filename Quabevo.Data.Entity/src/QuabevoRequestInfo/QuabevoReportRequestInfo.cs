/*
 * Static wrappers over report queries for purchase, warehouse and sale order data, one endpoint
 * per method and all sent as POST. Every method except GetProdWareInventoryDetail sends the
 * startTime and endTime range through Param, while the remaining filters go through ParamOptional.
 * The date bounds are passed on as the caller's strings, unchanged, so their format is whatever
 * the server accepts. Several arguments are renamed on the wire, such as projectName to projName
 * and storeRoom to warehouseName, so the C# parameter name is not always the server key. Each call
 * returns the matching response type directly from Execute.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Quabevo.Data.Entity.ReportInfo;

    public class QuabevoReportRequestInfo
    {
        /// <summary>
        /// Purchase invoice and payment detail: supplierNos is sent under supplierName and orderNos
        /// under orderNo, despite the plural argument names, and type passes through as given; all
        /// three go through ParamOptional.
        /// </summary>
        public static QuabevoPurchasePayInvoiceDetailInfoResponse GetPurchasePayInvoiceDetailBasic(string dateStart, string dateEnd, string supplierNos, string orderNos, string type)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/purchase/invoiceAndPayment/detail", new object[0])
                .Param("startTime", dateStart)
                .Param("endTime", dateEnd)
                .ParamOptional("supplierName", supplierNos)
                .ParamOptional("orderNo", orderNos)
                .ParamOptional("type", type)
                .Execute<QuabevoPurchasePayInvoiceDetailInfoResponse>();
        }

        /// <summary>
        /// Purchase detail by product with nine inputs: projectName goes out as projName, while
        /// subTotalFlag, propMappingName and propValue go through ParamOptional under their own
        /// names.
        /// </summary>
        public static QuabevoProductOrderJournalAccountDetailInfoResponse GetProductOrderJournalOfDefault(string dateStart, string dateEnd, string catCode, string prodNo, string supplierName, string projectName, string subTotalFlag, string propMappingName, string propValue)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/purchase/detail/by/prod", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("supplierName", supplierName).ParamOptional("projName", projectName).ParamOptional("subTotalFlag", subTotalFlag).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).Execute<QuabevoProductOrderJournalAccountDetailInfoResponse>();
        }

        /// <summary>
        /// Purchase summary by product, narrowed only by the date range plus category code and
        /// product number.
        /// </summary>
        public static QuabevoReportSummaryInfoResponse GetProductPurchaseAggregate(string dateStart, string dateEnd, string catCode, string prodNo)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/purchase/summary/by/prod", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).Execute<QuabevoReportSummaryInfoResponse>();
        }

        /// <summary>
        /// Purchase summary by supplier; besides the dates the only filter is supplierName.
        /// </summary>
        public static QuabevoPurchaseOrderAggregateBySupplierBasicInfoResponse GetPurchaseOrderAggregateBySupplierBasic(string dateStart, string dateEnd, string supplierName)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/purchase/summary/by/supplier", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("supplierName", supplierName).Execute<QuabevoPurchaseOrderAggregateBySupplierBasicInfoResponse>();
        }

        /// <summary>
        /// Purchase order tracing detail; billNo selects by bill, projectName is sent as projName,
        /// and the property name and value pair go out as propMappingName and propValue.
        /// </summary>
        public static QuabevoPurchaseOrderTraceInfoResponse GetPurchaseOrderTraceBasic(string dateStart, string dateEnd, string supplierName, string billNo, string projectName, string propMappingName, string propValue)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/purchase/detail/tracing", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("supplierName", supplierName).ParamOptional("billNo", billNo).ParamOptional("projName", projectName).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).Execute<QuabevoPurchaseOrderTraceInfoResponse>();
        }

        /// <summary>
        /// Purchase warehouse-entry summary; takes the same seven inputs with the same key mapping
        /// as GetPurchaseOrderTraceBasic but posts to the summary by enter path.
        /// </summary>
        public static QuabevoPurchaseEnterwarehouseAggregateInfoResponse GetPurchaseEnterwarehouseAggregateBasic(string dateStart, string dateEnd, string supplierName, string billNo, string projectName, string propMappingName, string propValue)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/purchase/summary/by/enter", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("supplierName", supplierName).ParamOptional("billNo", billNo).ParamOptional("projName", projectName).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).Execute<QuabevoPurchaseEnterwarehouseAggregateInfoResponse>();
        }

        /// <summary>
        /// Purchase price trend: serviceType is a plain int wrapped in int?, so the optional
        /// parameter always receives a value, and tendProdCustomNo goes out under prodCode,
        /// separately from prodNo.
        /// </summary>
        public static QuabevoPurchaseProdPriceTrendAnalysisInfoResponse GetProdPriceTrendAnalysis(string dateStart, string dateEnd, string catCode, string prodNo, string supplierName, int serviceType, string tendProdCustomNo)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/purchase/price/trend", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("supplierName", supplierName).ParamOptional("serviceType", new int?(serviceType)).ParamOptional("prodCode", tendProdCustomNo).Execute<QuabevoPurchaseProdPriceTrendAnalysisInfoResponse>();
        }

        /// <summary>
        /// Purchase invoice and payment summary by supplier, narrowed by the dates and
        /// supplierName.
        /// </summary>
        public static QuabevoPurchasePayInvoiceAggregateInfoResponse GetPurchasePayInvoiceAggregateBasic(string dateStart, string dateEnd, string supplierName)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/purchase/summary/by/invoiceAndPayment", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("supplierName", supplierName).Execute<QuabevoPurchasePayInvoiceAggregateInfoResponse>();
        }

        /// <summary>
        /// Warehouse summary by product: enterOutStatus is sent as inventoryState, quantityStatus
        /// as originalQuantityState and storeRoom as warehouseName, so callers must pass values the
        /// server expects under those keys.
        /// </summary>
        public static QuabevoWarehouseProdAggregateInfoResponse GetWarehouseAggregate(string dateStart, string dateEnd, string catCode, string prodNo, string enterOutStatus, string quantityStatus, string storeRoom)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/summary/by/prod", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("inventoryState", enterOutStatus).ParamOptional("originalQuantityState", quantityStatus).ParamOptional("warehouseName", storeRoom).Execute<QuabevoWarehouseProdAggregateInfoResponse>();
        }

        /// <summary>
        /// Stock in and out flow by product within the date range; storeRoom is sent as
        /// warehouseName.
        /// </summary>
        public static QuabevoEnterOutWarehouseDetailInfoResponse GetEnterOutWarehouseDetail(string dateStart, string dateEnd, string prodNo, string storeRoom)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/flow/by/prod", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("prodNo", prodNo).ParamOptional("prodNo", prodNo).ParamOptional("warehouseName", storeRoom).Execute<QuabevoEnterOutWarehouseDetailInfoResponse>();
        }

        /// <summary>
        /// Warehouse journal detail, the widest query here with fifteen inputs: besides the shared
        /// keys it adds type, departmentName and customerName, and a second property pair sent as
        /// propMappingNameOut and propValueOut next to propMappingName and propValue.
        /// </summary>
        public static QuabevoWarehouseFlowDetailInfoResponse GetWarehouseProdJournal(string dateStart, string dateEnd, string catCode, string prodNo, string type, string supplierName, string projectName, string departmentName, string customerName, string subTotalFlag, string storeRoom, string propMappingName, string propValue, string propMappingNameOut, string propValueOut)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/detail/by/prod", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("type", type).ParamOptional("supplierName", supplierName).ParamOptional("projName", projectName).ParamOptional("departmentName", departmentName).ParamOptional("customerName", customerName).ParamOptional("subTotalFlag", subTotalFlag).ParamOptional("warehouseName", storeRoom).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).ParamOptional("propMappingNameOut", propMappingNameOut).ParamOptional("propValueOut", propValueOut).Execute<QuabevoWarehouseFlowDetailInfoResponse>();
        }

        /// <summary>
        /// Sale outbound detail: customerName and storeRoom (sent as warehouseName) narrow the
        /// rows, and projectName goes out as projName.
        /// </summary>
        public static QuabevoSaleOutwareDetailDetailInfoResponse GetSaleOutwareDetailDetail(string dateStart, string dateEnd, string catCode, string prodNo, string customerName, string projectName, string storeRoom, string propMappingName, string propValue)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/out/detail/by/sale", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("customerName", customerName).ParamOptional("projName", projectName).ParamOptional("warehouseName", storeRoom).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).Execute<QuabevoSaleOutwareDetailDetailInfoResponse>();
        }

        /// <summary>
        /// Outbound summary by department; departmentName is the only filter besides the dates.
        /// </summary>
        public static QuabevoFetchOutwareAggregateInfoResponse GetFetchOutwareAggregate(string dateStart, string dateEnd, string departmentName)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/out/summary/by/department", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("departmentName", departmentName).Execute<QuabevoFetchOutwareAggregateInfoResponse>();
        }

        /// <summary>
        /// Outbound detail by user: employeeName is sent under the key user, projectName as
        /// projName and storeRoom as warehouseName.
        /// </summary>
        public static QuabevoFetchOutwareDetailDetailInfoResponse GetFetchOutwareDetail(string dateStart, string dateEnd, string catCode, string prodNo, string departmentName, string employeeName, string projectName, string subTotalFlag, string storeRoom, string propMappingName, string propValue)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/out/detail/by/user", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("departmentName", departmentName).ParamOptional("user", employeeName).ParamOptional("projName", projectName).ParamOptional("subTotalFlag", subTotalFlag).ParamOptional("warehouseName", storeRoom).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).Execute<QuabevoFetchOutwareDetailDetailInfoResponse>();
        }

        /// <summary>
        /// Inventory value summary by product; finalQuantityState is sent under its own name,
        /// whereas GetWarehouseAggregate maps its quantity filter to originalQuantityState.
        /// </summary>
        public static QuabevoWarehouseAmountAggregateInfoResponse GetWarehouseAmountAggregateBasic(string dateStart, string dateEnd, string catCode, string prodNo, string finalQuantityState)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/InventoryPrice/by/prod", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("finalQuantityState", finalQuantityState).Execute<QuabevoWarehouseAmountAggregateInfoResponse>();
        }

        /// <summary>
        /// Posts to the prodFit path with category, product and inventoryState filters and returns
        /// QuabevoSaleProfitInfoResponse.
        /// </summary>
        public static QuabevoSaleProfitInfoResponse GetSaleProfitInfo(string dateStart, string dateEnd, string catCode, string prodNo, string inventoryState)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/prodFit", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("inventoryState", inventoryState).Execute<QuabevoSaleProfitInfoResponse>();
        }

        /// <summary>
        /// The one report here without startTime and endTime: all three inputs go through
        /// ParamOptional, and prodNos is sent under the singular key prodNo.
        /// </summary>
        public static QuabevoProdWareInventoryDetailInfoResponse GetProdWareInventoryDetail(string catCode, string prodNos, string warehouseName)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/ware/wareHouse/inventory/detail", new object[0]).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNos).ParamOptional("warehouseName", warehouseName).Execute<QuabevoProdWareInventoryDetailInfoResponse>();
        }

        /// <summary>
        /// Sale order summary by product, with the same keys as GetProductPurchaseAggregate but
        /// posted under the saleorder path.
        /// </summary>
        public static QuabevoSaleSummaryInfoResponse GetSaleAggregateByProductBasic(string dateStart, string dateEnd, string catCode, string prodNo)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/saleorder/summary/by/prod", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).Execute<QuabevoSaleSummaryInfoResponse>();
        }

        /// <summary>
        /// Sale order summary by customer, narrowed by customerName.
        /// </summary>
        public static QuabevoSaleAggregateByCustomerBasicInfoResponse GetSaleAggregateByCustomerBasic(string dateStart, string dateEnd, string customerName)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/saleorder/summary/by/customer", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("customerName", customerName).Execute<QuabevoSaleAggregateByCustomerBasicInfoResponse>();
        }

        /// <summary>
        /// Sale order detail by product; mirrors GetProductOrderJournalOfDefault except that
        /// customerName takes the place of supplierName.
        /// </summary>
        public static QuabevoProductSaleOrderJournalAccountDetailInfoResponse GetProductSaleOrderJournalOfDefault(string dateStart, string dateEnd, string catCode, string prodNo, string customerName, string projectName, string subTotalFlag, string propMappingName, string propValue)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/saleorder/detail/by/prod", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("customerName", customerName).ParamOptional("projName", projectName).ParamOptional("subTotalFlag", subTotalFlag).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).Execute<QuabevoProductSaleOrderJournalAccountDetailInfoResponse>();
        }

        /// <summary>
        /// Sale order tracing detail; filters on billNo, customerName, projName and the property
        /// name and value pair.
        /// </summary>
        public static QuabevoSaleOrderTraceInfoResponse GetSaleOrderTraceBasic(string dateStart, string dateEnd, string billNo, string customerName, string projectName, string propMappingName, string propValue)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/saleorder/detail/tracing", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("billNo", billNo).ParamOptional("customerName", customerName).ParamOptional("projName", projectName).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).Execute<QuabevoSaleOrderTraceInfoResponse>();
        }

        /// <summary>
        /// Sale outbound summary; takes the same inputs and keys as GetSaleOrderTraceBasic but
        /// posts to the summary by out path.
        /// </summary>
        public static QuabevoSaleOutwareAggregateInfoResponse GetSaleOutwareAggregate(string dateStart, string dateEnd, string billNo, string customerName, string projectName, string propMappingName, string propValue)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/saleorder/summary/by/out", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("billNo", billNo).ParamOptional("customerName", customerName).ParamOptional("projName", projectName).ParamOptional("propMappingName", propMappingName).ParamOptional("propValue", propValue).Execute<QuabevoSaleOutwareAggregateInfoResponse>();
        }

        /// <summary>
        /// Sale price trend: as in GetProdPriceTrendAnalysis, serviceType is wrapped in int? and
        /// tendProdCustomNo is sent as prodCode, with customerName and projName used instead of
        /// supplierName.
        /// </summary>
        public static QuabevoSaleProdPriceTrendAnalysisInfoResponse GetSaleProdPriceTrend(string dateStart, string dateEnd, string catCode, string prodNo, string customerName, string projectName, int serviceType, string tendProdCustomNo)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/saleorder/price/trend", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("catCode", catCode).ParamOptional("prodNo", prodNo).ParamOptional("customerName", customerName).ParamOptional("projName", projectName).ParamOptional("serviceType", new int?(serviceType)).ParamOptional("prodCode", tendProdCustomNo).Execute<QuabevoSaleProdPriceTrendAnalysisInfoResponse>();
        }

        /// <summary>
        /// Sale invoice and payment summary by customer, the sale counterpart of
        /// GetPurchasePayInvoiceAggregateBasic.
        /// </summary>
        public static QuabevoSalePayInvoiceAggregateInfoResponse GetSalePayInvoiceAggregate(string dateStart, string dateEnd, string customerName)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/saleorder/summary/by/invoiceAndPayment", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("customerName", customerName).Execute<QuabevoSalePayInvoiceAggregateInfoResponse>();
        }

        /// <summary>
        /// Sale invoice and payment detail: customerNos is sent as customerName and orderNos as
        /// orderNo, with type passed through as given.
        /// </summary>
        public static QuabevoSalePayInvoiceDetailInfoResponse GetSalePayInvoiceDetailBasic(string dateStart, string dateEnd, string customerNos, string orderNos, string type)
        {
            return QuabevoAppSeverRequestBuilder.Post("/report/saleorder/invoiceAndPayment/detail", new object[0]).Param("startTime", dateStart).Param("endTime", dateEnd).ParamOptional("customerName", customerNos).ParamOptional("orderNo", orderNos).ParamOptional("type", type).Execute<QuabevoSalePayInvoiceDetailInfoResponse>();
        }
    }
}
