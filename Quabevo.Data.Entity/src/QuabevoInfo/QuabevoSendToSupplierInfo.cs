/*
 * Gathers buyer and supplier contact details from a PurchaseOrderBillInfo together with this
 * machine's identifiers from Computer, for sending as JSON. As an Entity it also carries Id,
 * AddedTime and UpdatedTime under their JSON keys, plus IsDeleted and IsCopy.
 */
using Quabevo.Core.Common.SOACaller;
using Newtonsoft.Json;
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoSendToSupplierInfo : Entity
    {
        public static QuabevoSendToSupplierInfo Convert(PurchaseOrderBillInfo purchaseOrderBill)
        {
            // Fax, email, TempAttachmentId and Template are not filled here and keep their
            // defaults; purchaseOrderBill must not be null.
            var oRtn = new QuabevoSendToSupplierInfo
                           {
                               ClientId = Computer.ClientId,
                               MacAddress = Computer.MacAddress,
                               ComputerName = Computer.ComputerName,
                               BuyerComName = purchaseOrderBill.OurName,
                               BuyerContactName = purchaseOrderBill.OurContacterName,
                               BuyerTel = purchaseOrderBill.OurTelNo,
                               SupplierName = purchaseOrderBill.SupplierName,
                               SupplierContactName = purchaseOrderBill.SupplierContacterName,
                               SupplierTel = purchaseOrderBill.SupplierTelNo
                           };
            return oRtn;
        }

        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        [JsonProperty("macAddress")]
        public string MacAddress { get; set; }

        [JsonProperty("computerName")]
        public string ComputerName { get; set; }

        [JsonProperty("buyerComName")]
        public string BuyerComName { get; set; }

        [JsonProperty("buyerContactName")]
        public string BuyerContactName { get; set; }

        [JsonProperty("buyerTel")]
        public string BuyerTel { get; set; }

        [JsonProperty("buyerFax")]
        public string BuyerFax { get; set; }

        [JsonProperty("buyerEmail")]
        public string BuyerEmail { get; set; }

        [JsonProperty("supplierName")]
        public string SupplierName { get; set; }

        [JsonProperty("supplierContactName")]
        public string SupplierContactName { get; set; }

        [JsonProperty("supplierTel")]
        public string SupplierTel { get; set; }

        [JsonProperty("supplierFax")]
        public string SupplierFax { get; set; }

        [JsonProperty("supplierEmail")]
        public string SupplierEmail { get; set; }

        /// <summary>
        /// TempAttachmentId is a long, so unset it is sent as 0.
        /// </summary>
        [JsonProperty("tempAttachmentId")]
        public long TempAttachmentId { get; set; }

        /// <summary>
        /// Template has no JsonProperty, so Newtonsoft.Json writes it under its own name; the
        /// inherited Copy is a MemberwiseClone, so a copy shares the same Template instance.
        /// </summary>
        public PrintTemplateInfo Template { get; set; }

    }
}
