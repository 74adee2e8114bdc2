/*
 * Carries a client machine's identity together with three custom property titles and a count, for
 * serialization with Newtonsoft.Json under the JSON names set by each JsonProperty attribute. The
 * constructor fills the six identity fields from SOACaller.Computer, so each new record describes
 * the machine it was created on.
 */
using Quabevo.Domain.Infrastructure;
using Quabevo.Core.Container;
using Quabevo.Domain.Modules.Bills;
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
	public class QuabevoCustomPropertyRecord
    {

        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        [JsonProperty("computerName")]
        public string ComputerName { get; set; }

        [JsonProperty("clientVersion")]
        public string ClientVersion { get; set; }

        [JsonProperty("operationSystemVersion")]
        public string OperationSystemVersion { get; set; }

        [JsonProperty("clientSource")]
        public string ClientSource { get; set; }

        [JsonProperty("macAddress")]
        public string MACAddress { get; set; }

        /// <summary>
        /// Here the JSON names differ from the property names: PropertyType is written as
        /// sourceType, Property1 to Property3 as title1 to title3, and PropertyCount as
        /// selfdefineNum.
        /// </summary>
        [JsonProperty("sourceType")]
        public string PropertyType { get; set; }

        [JsonProperty("title1")]
        public string Property1 { get; set; }

        [JsonProperty("title2")]
        public string Property2 { get; set; }

        [JsonProperty("title3")]
        public string Property3 { get; set; }

        [JsonProperty("selfdefineNum")]
        public int PropertyCount { get; set; }

        /// <summary>
        /// Newtonsoft.Json runs this constructor before setting the keys present in the JSON.
        /// During deserialization, an absent clientId therefore keeps the local machine's value.
        /// </summary>
        public QuabevoCustomPropertyRecord()
        {
            ClientId = Quabevo.Core.Common.SOACaller.Computer.ClientId;
            MACAddress = Quabevo.Core.Common.SOACaller.Computer.MacAddress;
            ComputerName = Quabevo.Core.Common.SOACaller.Computer.ComputerName;
            ClientVersion = Quabevo.Core.Common.SOACaller.Computer.ClientVersionNumber;
            OperationSystemVersion = Quabevo.Core.Common.SOACaller.Computer.OSProductName;
            ClientSource = Quabevo.Core.Common.SOACaller.Computer.SourceMark;
        }
    }
}
