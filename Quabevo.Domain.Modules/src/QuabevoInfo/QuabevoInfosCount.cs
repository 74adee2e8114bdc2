/*
 * Collects, for one client machine, counts of catalogue data, suppliers, purchasing and warehouse
 * documents, and links between workflow stages, for JSON serialization. The constructor stamps the
 * same identity fields as QuabevoBehaviorsLog, with the same wire keys, and leaves every count at
 * zero for the caller to assign afterwards. Each property is a plain get/set over its own backing
 * field with no validation. Each count's JSON name is its C# name in camel case with the
 * underscores removed.
 */
using Newtonsoft.Json;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoInfosCount
    {
        #region 私有变量

        /// <summary>
        /// These identity fields are filled by the constructor from SOACaller.Computer.
        /// </summary>
        private string _macAddress;
        private string _clientId;
        private string _computerName;
        private string _clientVersion;
        private string _operationSystemName;
        private string _clientSource;

        /// <summary>
        /// These are the catalogue counts. Every count is a long that starts at 0, so a count the
        /// caller never assigns is serialized as 0 and cannot be told apart from a real zero.
        /// </summary>
        private long _infra_Info_Num;
        private long _prod_Num;
        private long _prod_Category_First_Num;
        private long _prod_Category_Second_Num;
        private long _prod_Category_Third_Num;

        /// <summary>
        /// Supplier and supplier group totals are stored independently, and this class neither
        /// computes nor checks any relation between them.
        /// </summary>
        private long _supplier_Num;
        private long _supplier_Group_Num;

        /// <summary>
        /// Product line counts, one field per stage from contract to return. Each pairs with the
        /// document count of the same stage in the next group, e.g. _inquire_Prod_Num with
        /// _inquire_Num.
        /// </summary>
        private long _contract_Prod_Num;
        private long _purchaseRequisition_Prod_Num;
        private long _inquire_Prod_Num;
        private long _quote_Prod_Num;
        private long _purchaseOrder_Prod_Num;
        private long _received_Prod_Num;
        private long _returned_Prod_Num;

        /// <summary>
        /// Document counts per stage. Payment records, warehouse entry and exit documents and
        /// schedule entries also appear here, and these four have no product line counterpart
        /// above.
        /// </summary>
        private long _contract_Num;
        private long _purchaseRequisition_Num;
        private long _inquire_Num;
        private long _quote_Num;
        private long _purchaseOrder_Num;
        private long _received_Num;
        private long _returned_Num;
        private long _paymentRecord_Num;
        private long _enterWarehouse_Num;
        private long _outWarehouse_Num;
        private long _scheduleInfo_Num;

        /// <summary>
        /// Counts of links between stages, kept separate from the per-stage totals and not derived
        /// from them here.
        /// </summary>
        private long _purchaseOrderToReceiver_Num;
        private long _purchaseOrderToEnterWarehouse_Num;
        private long _receiverToEnterWarehouse_Num;
        private long _enterToOutWarehouse_Num;

        #endregion

        #region 公共属性

        /// <summary>
        /// 获取或设置终端mac地址
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress
        {
            // The wire key is macAddress, so the capitalised MAC in the property name does not
            // appear in the JSON.
            set { _macAddress = value; }
            get { return _macAddress; }
        }

        /// <summary>
        /// 获取或设置终端标识
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId
        {
            set { _clientId = value; }
            get { return _clientId; }
        }

        /// <summary>
        /// 获取或设置计算机名
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName
        {
            set { _computerName = value; }
            get { return _computerName; }
        }

        /// <summary>
        /// 获取或设置客户版本号
        /// </summary>
        [JsonProperty("clientVersion")]
        public string ClientVersion
        {
            set { _clientVersion = value; }
            get { return _clientVersion; }
        }

        /// <summary>
        /// 获取或设置终端操作系统名称
        /// </summary>
        [JsonProperty("operationSystemVersion")]
        public string OperationSystemName
        {
            // Uses the same wire key as QuabevoBehaviorsLog, operationSystemVersion, so consumers
            // of either type read the OS name from that key.
            set { _operationSystemName = value; }
            get { return _operationSystemName; }
        }

        /// <summary>
        /// 获取或设置终端来源
        /// </summary>
        [JsonProperty("clientSource")]
        public string ClientSource
        {
            // The wire key clientSource matches QuabevoBehaviorsLog, but QuabevoExcelImportLogInfo
            // and QuabevoQuestionnaire use source instead.
            set { _clientSource = value; }
            get { return _clientSource; }
        }

        /// <summary>
        /// 获取或设置基础数据数量
        /// </summary>
        [JsonProperty("infraInfoNum")]
        public long Infra_Info_Num
        {
            // Setters store any long, including negative values, so the range of every count is up
            // to the caller.
            set { _infra_Info_Num = value; }
            get { return _infra_Info_Num; }
        }

        /// <summary>
        /// 获取或设置产品数量
        /// </summary>
        [JsonProperty("prodNum")]
        public long Prod_Num
        {
            set { _prod_Num = value; }
            get { return _prod_Num; }
        }

        /// <summary>
        /// 获取或设置一级产品类型数量
        /// </summary>
        [JsonProperty("prodCategoryFirstNum")]
        public long Prod_Category_First_Num
        {
            // This is the first of three category levels, and each level is a separate count. For
            // example, 5 first-level, 20 second-level and 60 third-level categories are stored as
            // 5, 20 and 60, not as a combined total.
            set { _prod_Category_First_Num = value; }
            get { return _prod_Category_First_Num; }
        }

        /// <summary>
        /// 获取或设置二级产品类型数量
        /// </summary>
        [JsonProperty("prodCategorySecondNum")]
        public long Prod_Category_Second_Num
        {
            set { _prod_Category_Second_Num = value; }
            get { return _prod_Category_Second_Num; }
        }

        /// <summary>
        /// 获取或设置三级产品类型数量
        /// </summary>
        [JsonProperty("prodCategoryThirdNum")]
        public long Prod_Category_Third_Num
        {
            set { _prod_Category_Third_Num = value; }
            get { return _prod_Category_Third_Num; }
        }

        /// <summary>
        /// 获取或设置供应商数量
        /// </summary>
        [JsonProperty("supplierNum")]
        public long Supplier_Num
        {
            set { _supplier_Num = value; }
            get { return _supplier_Num; }
        }

        /// <summary>
        /// 获取或设置供应商组数量
        /// </summary>
        [JsonProperty("supplierGroupNum")]
        public long Supplier_Group_Num
        {
            set { _supplier_Group_Num = value; }
            get { return _supplier_Group_Num; }
        }
        
        /// <summary>
        /// 获取或设置合同产品数量
        /// </summary>
        [JsonProperty("contractProdNum")]
        public long Contract_Prod_Num
        {
            // The wire form follows the C# name: Contract_Prod_Num = 12 serializes as
            // "contractProdNum": 12.
            set { _contract_Prod_Num = value; }
            get { return _contract_Prod_Num; }
        }

        /// <summary>
        /// 获取或设置采购申请产品数量
        /// </summary>
        [JsonProperty("purchaseRequisitionProdNum")]
        public long PurchaseRequisition_Prod_Num
        {
            set { _purchaseRequisition_Prod_Num = value; }
            get { return _purchaseRequisition_Prod_Num; }
        }

        /// <summary>
        /// 获取或设置询价单产品数量
        /// </summary>
        [JsonProperty("inquireProdNum")]
        public long Inquire_Prod_Num
        {
            // Counts product lines on inquiries. Quote_Prod_Num holds the matching figure for
            // quotes, and the two values are assigned independently.
            set { _inquire_Prod_Num = value; }
            get { return _inquire_Prod_Num; }
        }

        /// <summary>
        /// 获取或设置报价单产品数量
        /// </summary>
        [JsonProperty("quoteProdNum")]
        public long Quote_Prod_Num
        {
            set { _quote_Prod_Num = value; }
            get { return _quote_Prod_Num; }
        }

        /// <summary>
        /// 获取或设置订单产品数量
        /// </summary>
        [JsonProperty("purchaseOrderProdNum")]
        public long PurchaseOrder_Prod_Num
        {
            // This is the product-level counterpart of PurchaseOrder_Num, and the two are assigned
            // independently.
            set { _purchaseOrder_Prod_Num = value; }
            get { return _purchaseOrder_Prod_Num; }
        }

        /// <summary>
        /// 获取或设置收货产品数量
        /// </summary>
        [JsonProperty("receivedProdNum")]
        public long Received_Prod_Num
        {
            set { _received_Prod_Num = value; }
            get { return _received_Prod_Num; }
        }

        /// <summary>
        /// 获取或设置退货产品数量
        /// </summary>
        [JsonProperty("returnedProdNum")]
        public long Returned_Prod_Num
        {
            // Returned product lines are stored alongside Received_Prod_Num, and no net received
            // figure is computed here.
            set { _returned_Prod_Num = value; }
            get { return _returned_Prod_Num; }
        }

        /// <summary>
        /// 获取或设置合同数量
        /// </summary>
        [JsonProperty("contractNum")]
        public long Contract_Num
        {
            set { _contract_Num = value; }
            get { return _contract_Num; }
        }

        /// <summary>
        /// 获取或设置采购申请数量
        /// </summary>
        [JsonProperty("purchaseRequisitionNum")]
        public long PurchaseRequisition_Num
        {
            // This counts requisition documents; the per-product figure is
            // PurchaseRequisition_Prod_Num.
            set { _purchaseRequisition_Num = value; }
            get { return _purchaseRequisition_Num; }
        }

        /// <summary>
        /// 获取或设置询价单数量
        /// </summary>
        [JsonProperty("inquireNum")]
        public long Inquire_Num
        {
            set { _inquire_Num = value; }
            get { return _inquire_Num; }
        }

        /// <summary>
        /// 获取或设置报价单数量
        /// </summary>
        [JsonProperty("quoteNum")]
        public long Quote_Num
        {
            set { _quote_Num = value; }
            get { return _quote_Num; }
        }

        /// <summary>
        /// 获取或设置订单数量
        /// </summary>
        [JsonProperty("purchaseOrderNum")]
        public long PurchaseOrder_Num
        {
            set { _purchaseOrder_Num = value; }
            get { return _purchaseOrder_Num; }
        }

        /// <summary>
        /// 获取或设置收货数量
        /// </summary>
        [JsonProperty("receivedNum")]
        public long Received_Num
        {
            set { _received_Num = value; }
            get { return _received_Num; }
        }

        /// <summary>
        /// 获取或设置退货数量
        /// </summary>
        [JsonProperty("returnedNum")]
        public long Returned_Num
        {
            set { _returned_Num = value; }
            get { return _returned_Num; }
        }

        /// <summary>
        /// 获取或设置付款记录数量
        /// </summary>
        [JsonProperty("paymentRecordNum")]
        public long PaymentRecord_Num
        {
            set { _paymentRecord_Num = value; }
            get { return _paymentRecord_Num; }
        }

        /// <summary>
        /// 获取或设置入库单数量
        /// </summary>
        [JsonProperty("enterWarehouseNum")]
        public long EnterWarehouse_Num
        {
            // This counts warehouse entry documents, whereas EnterToOutWarehouse_Num counts links
            // from entry to exit product lines.
            set { _enterWarehouse_Num = value; }
            get { return _enterWarehouse_Num; }
        }

        /// <summary>
        /// 获取或设置出库单数量
        /// </summary>
        [JsonProperty("outWarehouseNum")]
        public long OutWarehouse_Num
        {
            set { _outWarehouse_Num = value; }
            get { return _outWarehouse_Num; }
        }

        /// <summary>
        /// 获取或设置工作进度计划数量
        /// </summary>
        [JsonProperty("scheduleInfoNum")]
        public long ScheduleInfo_Num
        {
            // Like every count, this schedule entry count is left at 0 by the constructor.
            set { _scheduleInfo_Num = value; }
            get { return _scheduleInfo_Num; }
        }

        /// <summary>
        /// 获取或设置采购订单产品到下级收货产品对应关系
        /// </summary>
        [JsonProperty("purchaseOrderToReceiverNum")]
        public long PurchaseOrderToReceiver_Num
        {
            // This is a relation count, not a document count. It sits next to
            // PurchaseOrder_Prod_Num and Received_Prod_Num but is assigned separately and need not
            // equal either.
            set { _purchaseOrderToReceiver_Num = value; }
            get { return _purchaseOrderToReceiver_Num; }
        }

        /// <summary>
        /// 获取或设置采购订单产品到下级入库单产品对应关系
        /// </summary>
        [JsonProperty("purchaseOrderToEnterWarehouseNum")]
        public long PurchaseOrderToEnterWarehouse_Num
        {
            set { _purchaseOrderToEnterWarehouse_Num = value; }
            get { return _purchaseOrderToEnterWarehouse_Num; }
        }

        /// <summary>
        /// 获取或设置收货产品到入库单产品对应关系
        /// </summary>
        [JsonProperty("receiverToEnterWarehouseNum")]
        public long ReceiverToEnterWarehouse_Num
        {
            // The wire key receiverToEnterWarehouseNum follows the C# name, though the matching
            // stage count is Received_Prod_Num.
            set { _receiverToEnterWarehouse_Num = value; }
            get { return _receiverToEnterWarehouse_Num; }
        }

        /// <summary>
        /// 获取或设置入库单产品到出库单产品对应关系
        /// </summary>
        [JsonProperty("enterToOutWarehouseNum")]
        public long EnterToOutWarehouse_Num
        {
            // Together the four relation counts cover order to receipt, order to warehouse entry,
            // receipt to warehouse entry, and warehouse entry to exit.
            set { _enterToOutWarehouse_Num = value; }
            get { return _enterToOutWarehouse_Num; }
        }

        #endregion

        /// <summary>
        /// Sets only the identity properties, reading SOACaller.Computer once per instance. Every
        /// long count keeps its default of 0 until assigned.
        /// </summary>
        public QuabevoInfosCount()
        {
            this.ClientId = SOACaller.Computer.ClientId;
            this.MACAddress = SOACaller.Computer.MacAddress;
            this.ComputerName = SOACaller.Computer.ComputerName;
            this.ClientVersion = SOACaller.Computer.ClientVersionNumber;
            this.OperationSystemName = SOACaller.Computer.OSProductName;
            this.ClientSource = SOACaller.Computer.SourceMark;
        }

    }
}
