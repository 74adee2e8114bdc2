/*
 * Response body that pairs one outbound warehouse bill under "data" with the lookup lists sent
 * with it: addresses, projects, suppliers, customers, departments, employees, units, tags and
 * warehouses. Each list is deserialized by Newtonsoft from the JSON name given on its property.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class QuabevoOutWillNewResponse : QuabevoResponseInfoBase
    {
        [JsonProperty(PropertyName = "data")]
        public OutWarehouseBillInfo Info { get; set; }

        [JsonProperty(PropertyName = "addresses")]
        public IList<DeliveryAddress> Addresses { get; set; }

        [JsonProperty(PropertyName = "projects")]
        public IList<Project> Projects { get; set; }

        [JsonProperty(PropertyName = "suppliers")]
        public IList<SupplierInfo> Suppliers { get; set; }

        [JsonProperty(PropertyName = "customers")]
        public IList<CustomerInfo> Customers { get; set; }

        [JsonProperty(PropertyName = "useDepartments")]
        public IList<Department> Departments { get; set; }

        [JsonProperty(PropertyName = "usePersons")]
        public IList<Employee> Employees { get; set; }

        [JsonProperty(PropertyName = "units")]
        public IList<UnitParam> UnitInfos { get; set; }

        [JsonProperty(PropertyName = "tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

        [JsonProperty(PropertyName = "warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }

        /// <summary>
        /// A single object, unlike the lists above, read from "warehouseVipInfo".
        /// </summary>
        [JsonProperty(PropertyName = "warehouseVipInfo")]
        public StoreRoomVipInfo StoreRoomVipInfo { get; set; }
    }
}
