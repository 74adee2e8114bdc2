/*
 * Builds the payload for sending a purchase order to a supplier, with JSON names set by the
 * JsonProperty attributes. It carries the client machine's identity, buyer and supplier contact
 * details and a temporary attachment ID. Convert fills one from a PurchaseOrderBillInfo and the
 * static values on Computer, and leaves the remaining fields for the caller to set.
 */
using System;
using Quabevo.Domain.Infrastructure;
using Quabevo.Core.Common.SOACaller;
using Newtonsoft.Json;
using Quabevo.Domain.Modules.Bills;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    /// <summary>
    /// Every property is a plain settable value, so instances can be built by Convert, filled by
    /// hand or deserialized through Newtonsoft.Json.
    /// </summary>
    public class QuabevoSendToSupplierInfo : Entity
    {
        /// <summary>
        /// 客户端ID
        /// </summary>
        [JsonProperty("clientId")]
        public string ClientId { get; set; }
        /// <summary>
        /// Mac地址
        /// </summary>
        [JsonProperty("macAddress")]
        public string MacAddress { get; set; }
        /// <summary>
        /// 计算机名
        /// </summary>
        [JsonProperty("computerName")]
        public string ComputerName { get; set; }
        /// <summary>
        /// 采购公司名称
        /// </summary>
        [JsonProperty("buyerComName")]
        public string BuyerComName { get; set; }
        /// <summary>
        /// 采购联系人姓名
        /// </summary>
        [JsonProperty("buyerContactName")]
        public string BuyerContactName { get; set; }
        /// <summary>
        /// 座席号码
        /// </summary>
        [JsonProperty("buyerTel")]
        public string BuyerTel { get; set; }
        /// <summary>
        /// 传真
        /// </summary>
        [JsonProperty("buyerFax")]
        public string BuyerFax { get; set; }
        /// <summary>
        /// 采购email
        /// </summary>
        [JsonProperty("buyerEmail")]
        public string BuyerEmail { get; set; }
        /// <summary>
        /// 收件人卖方姓名
        /// </summary>
        [JsonProperty("supplierName")]
        public string SupplierName { get; set; }
        /// <summary>
        /// 收件人姓名
        /// </summary>
        [JsonProperty("supplierContactName")]
        public string SupplierContactName { get; set; }
        /// <summary>
        /// 座席号码
        /// </summary>
        [JsonProperty("supplierTel")]
        public string SupplierTel { get; set; }
        /// <summary>
        /// 传真
        /// </summary>
        [JsonProperty("supplierFax")]
        public string SupplierFax { get; set; }
        /// <summary>
        /// 供应商email
        /// </summary>
        [JsonProperty("supplierEmail")]
        public string SupplierEmail { get; set; }
        /// <summary>
        /// 临时附件ID
        /// </summary>
        [JsonProperty("tempAttachmentId")]
        public Int64 TempAttachmentId { get; set; }

        /// <summary>
        /// Only names and emails are copied from the bill: BuyerTel, BuyerFax, SupplierTel and
        /// SupplierFax stay null and TempAttachmentId stays 0 unless the caller sets them
        /// afterwards. A null purchaseOrderBill throws NullReferenceException on the first member
        /// access.
        /// </summary>
        public static QuabevoSendToSupplierInfo Convert(PurchaseOrderBillInfo purchaseOrderBill)
        {
            // ClientId, MacAddress and ComputerName are read from Computer when Convert runs, so
            // they describe the machine at call time rather than anything stored on the bill.
            QuabevoSendToSupplierInfo item = new QuabevoSendToSupplierInfo()
            {
                ClientId = Computer.ClientId,
                MacAddress = Computer.MacAddress,
                ComputerName = Computer.ComputerName,
                BuyerComName = purchaseOrderBill.OurName,
                BuyerContactName = purchaseOrderBill.OurContacterName,
                BuyerEmail = purchaseOrderBill.OurEmail,
                SupplierName = purchaseOrderBill.SupplierName,
                SupplierContactName = purchaseOrderBill.SupplierContacterName,
                SupplierEmail = purchaseOrderBill.SupplierEmail,
            };

            // Each call returns a new instance, so changing it does not affect the bill it came
            // from.
            return item;
        }
    }
}
