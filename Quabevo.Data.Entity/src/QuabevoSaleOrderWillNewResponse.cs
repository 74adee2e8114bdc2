/*
 * Holds what JSON supplies for preparing a new sale order: a template order under "data", plus
 * delivery addresses, projects, customers, unit parameters and tag definitions. A list stays null
 * when its key is absent from the input.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoSaleOrderWillNewResponse: QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public SaleOrderBillInfo Info { get; set; }
        
        [JsonProperty("addresses")]
        public IList<DeliveryAddress> Addresses { get; set; }

        [JsonProperty("projects")]
        public IList<Project> Projects { get; set; }

        [JsonProperty("customers")]
        public IList<CustomerInfo> Customers { get; set; }

        [JsonProperty("units")]
        public IList<UnitParam> UnitInfos { get; set; }
        
        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

    }
}
