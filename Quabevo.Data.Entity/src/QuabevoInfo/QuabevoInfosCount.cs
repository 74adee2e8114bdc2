/*
 * Builds a usage statistics payload that pairs the machine identity with record counts for the
 * basic modules and for purchase, stock and sales documents. Each count is a long sent under a
 * numbered key, from "code_20001" for Prod_Num up to "code_20023" for CheckWarehouse_Prod_Num, 23
 * in all. The identity keys match QuabevoBasicInfo, but the class does not derive from it. The
 * constructor fills only the identity, and every count stays 0 until the caller assigns it, so an
 * unset counter is reported as zero rather than omitted.
 */
using Quabevo.Core.Common;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// 统计基本模块记录数
    /// </summary>
    public class QuabevoInfosCount {
        /// <summary>
        /// 机器码
        /// </summary>
        [JsonProperty("macAddress")]
        public string MACAddress { get; set; }

        /// <summary>
        /// 电脑社保号
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// 电脑名称
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName { get; set; }

        /// <summary>
        /// 客户端版本号
        /// </summary>
        [JsonProperty("clientVersion")]
        public string ClientVersion { get; set; }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        [JsonProperty("operationSystemVersion")]
        public string OperationSystemName { get; set; }

        /// <summary>
        /// 客户端信息来源
        /// </summary>
        [JsonProperty("clientSource")]
        public string ClientSource { get; set; }

        #region 基础模块统计

        /// <summary>
        /// 商品数量
        /// </summary>
        [JsonProperty("code_20001")]
        public long Prod_Num { get; set; }

        /// <summary>
        /// 商品一级分类数量
        /// </summary>
        [JsonProperty("code_20002")]
        public long Prod_Category_First_Num { get; set; }

        /// <summary>
        /// 商品二级分类数量
        /// </summary>
        [JsonProperty("code_20003")]
        public long Prod_Category_Second_Num { get; set; }

        /// <summary>
        /// 商品三级分类数量
        /// </summary>
        [JsonProperty("code_20004")]
        public long Prod_Category_Third_Num { get; set; }

        /// <summary>
        /// 供应商数量
        /// </summary>
        [JsonProperty("code_20005")]
        public long Supplier_Num { get; set; }
        #endregion

        #region 进销存记录数统计

        /// <summary>
        /// 采购订单数量
        /// </summary>
        [JsonProperty("code_20006")]
        public long PurchaseOrder_Num { get; set; }

        /// <summary>
        /// 采购入库—来自采购订单数量
        /// </summary>
        [JsonProperty("code_20007")]
        public long EnterWarehouse_FromPurchaseOrder_Num { get; set; }

        /// <summary>
        /// 采购入库—无线订单（采购入库）数量
        /// </summary>
        [JsonProperty("code_20008")]
        public long EnterWarehouse_Purchase_Num { get; set; }

        /// <summary>
        /// 采购入库—库存盘点数量
        /// </summary>
        [JsonProperty("code_20009")]
        public long EnterWarehouse_Check_Num { get; set; }

        /// <summary>
        /// 采购入库—其他（包括样品、赠品等）数量
        /// </summary>
        [JsonProperty("code_20010")]
        public long EnterWarehouse_Other_Num { get; set; }

        /// <summary>
        /// 销售出库—来自采购入库数量
        /// </summary>
        [JsonProperty("code_20011")]
        public long OutWarehouse_FromEnterWarehouse_Num { get; set; }

        /// <summary>
        /// 销售出库—无线订单（损毁）数量
        /// </summary>
        [JsonProperty("code_20012")]
        public long OutWarehouse_Used_Num { get; set; }

        /// <summary>
        /// 销售出库—销售出库数量
        /// </summary>
        [JsonProperty("code_20013")]
        public long OutWarehouse_Sale_Num { get; set; }

        /// <summary>
        /// 销售出库—采购退货出库数量
        /// </summary>
        [JsonProperty("code_20014")]
        public long OutWarehouse_Returned_Num { get; set; }

        /// <summary>
        /// 销售出库—库存盘点数量
        /// </summary>
        [JsonProperty("code_20015")]
        public long OutWarehouse_Check_Num { get; set; }

        /// <summary>
        /// 销售出库—其他（包括样品、赠品等）数量
        /// </summary>
        [JsonProperty("code_20016")]
        public long OutWarehouse_Other_Num { get; set; }

        /// <summary>
        /// 业务安排信息数量
        /// </summary>
        [JsonProperty("code_20017")]
        public long ScheduleInfo_Num { get; set; }

        /// <summary>
        /// 项目数量
        /// </summary>
        [JsonProperty("code_20018")]
        public long Project_Num { get; set; }

        /// <summary>
        /// 盘盈盘亏单数量
        /// </summary>
        [JsonProperty("code_20019")]
        public long CheckWarehouseBill_Num { get; set; }

        /// <summary>
        /// 采购订单-商品数量
        /// </summary>
        [JsonProperty("code_20020")]
        public long PurchaseOrder_Prod_Num { get; set; }

        /// <summary>
        /// 采购入库-商品数量
        /// </summary>
        [JsonProperty("code_20021")]
        public long EnterWarehouse_Prod_Num { get; set; }

        /// <summary>
        /// 未完成发货的销售订单-商品数量
        /// </summary>
        [JsonProperty("code_20022")]
        public long OutWarehouse_Prod_Num { get; set; }

        /// <summary>
        /// 未确认的库存横盘单-商品数量
        /// </summary>
        [JsonProperty("code_20023")]
        public long CheckWarehouse_Prod_Num { get; set; }
        #endregion

        /// <summary>
        /// Reads SOACaller.Computer once, at construction, so a record built early carries the
        /// identity values of that moment.
        /// </summary>
        public QuabevoInfosCount() {
            ClientId = SOACaller.Computer.ClientId;
            MACAddress = SOACaller.Computer.MacAddress;
            ComputerName = SOACaller.Computer.ComputerName;
            ClientVersion = SOACaller.Computer.ClientVersionNumber;
            // The OS product name is stored in OperationSystemName but serialized under
            // "operationSystemVersion", the same key QuabevoBasicInfo uses.
            OperationSystemName = SOACaller.Computer.OSProductName;
            ClientSource = SOACaller.Computer.SourceMark;
        }
    }
}
