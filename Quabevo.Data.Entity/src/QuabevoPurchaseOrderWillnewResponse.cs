/*
 * Carries the data for starting a purchase order: an order under data plus lists of delivery
 * addresses, projects, suppliers, units and custom property tags from their JSON fields. Each list
 * is null when its field is absent from the JSON.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class QuabevoPurchaseOrderWillNewResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public PurchaseOrderBillInfo Info { get; set; }

        [JsonProperty("addresses")]
        public IList<DeliveryAddress> Addresses { get; set; }

        [JsonProperty("projects")]
        public IList<Project> Projects { get; set; }

        [JsonProperty("suppliers")]
        public IList<SupplierInfo> Suppliers { get; set; }

        [JsonProperty("units")]
        public IList<UnitParam> UnitInfos { get; set; }

        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }
    }
}
