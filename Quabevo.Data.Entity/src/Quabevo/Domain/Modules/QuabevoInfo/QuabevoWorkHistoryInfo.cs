/*
 * Carries client identity details and a set of per-bill-type values for JSON exchange; every
 * property is a string and the class has no logic, so its JsonProperty keys alone define the wire
 * format.
 */
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoWorkHistoryInfo
    {
        //目录开始
        [JsonProperty("macAddress")]
        public string MACAddress { get; set; }

        [JsonProperty("clientId")]
        public string ClientId { get; set; }
        [JsonProperty("computerName")]
        public string ComputerName { get; set; }

        [JsonProperty("clientVersion")]
        public string ClientVersion { get; set; }

        /// <summary>
        /// The JSON key operationSystemVersion fills OperationSystemName; renaming the property
        /// keeps the wire key, while changing the attribute changes it.
        /// </summary>
        [JsonProperty("operationSystemVersion")]
        public string OperationSystemName { get; set; }

        [JsonProperty("clientSource")]
        public string ClientSource { get; set; }

        /// <summary>
        /// Billdate stays a string, so no date parsing or format check happens when it is read or
        /// written.
        /// </summary>
        [JsonProperty("billDate")]
        public string Billdate { get; set; }

        //目录结束
        [JsonProperty("contract")]
        public string Contract { get; set; }
        [JsonProperty("purchaseRequisition")]
        public string Purchaserequisition { get; set; }
        [JsonProperty("inquire")]
        public string Inquire { get; set; }
        [JsonProperty("quote")]
        public string Quote { get; set; }
        [JsonProperty("purchaseOrder")]
        public string Purchaseorder { get; set; }
        [JsonProperty("receiver")]
        public string Receiver { get; set; }
        [JsonProperty("returned")]
        public string Returned { get; set; }
        [JsonProperty("enterWarehouse")]
        public string Enterwarehouse { get; set; }
        [JsonProperty("outerWarehouse")]
        public string Outerwarehouse { get; set; }
        [JsonProperty("paymentRecord")]
        public string Paymentrecord { get; set; }
    }
}
