/*
 * Deserializes a JSON payload that pairs one warehouse-entry bill, read from data, with the lookup
 * lists around it: delivery addresses, projects, suppliers, customers, units, custom tags,
 * warehouses, the warehouse VIP info, and the departments and employees of the bill's creator.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class QuabevoEnterWillNewResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// Newtonsoft leaves this null when the payload has no data field; the lists below likewise
        /// stay null when their field is absent.
        /// </summary>
        [JsonProperty("data")]
        public EnterWarehouseBillInfo Info { get; set; }

        /// <summary>
        /// 送货地址
        /// </summary>
        [JsonProperty(PropertyName = "addresses")]
        public IList<DeliveryAddress> Addresses { get; set; }

        /// <summary>
        /// 项目列表
        /// </summary>
        [JsonProperty("projects")]
        public IList<Project> Projects { get; set; }

        /// <summary>
        /// 供应商列表
        /// </summary>
        [JsonProperty("suppliers")]
        public IList<SupplierInfo> Suppliers { get; set; }

        /// <summary>
        /// 客户列表
        /// </summary>
        [JsonProperty("customers")]
        public IList<CustomerInfo> Customers { get; set; }

        [JsonProperty("units")]
        public IList<UnitParam> UnitInfos { get; set; }

        [JsonProperty("tags")]
        public IList<CustomPropInfo> CustomProps { get; set; }

        [JsonProperty("warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }

        /// <summary>
        /// A single object rather than a list, unlike the other lookup fields.
        /// </summary>
        [JsonProperty("warehouseVipInfo")]
        public StoreRoomVipInfo StoreRoomVipInfo { get; set; }

        /// <summary>
        /// 制单人部门
        /// </summary>
        [JsonProperty("useDepartments")]
        public IList<Department> Departments { get; set; }

        /// <summary>
        /// 制单人
        /// </summary>
        [JsonProperty("usePersons")]
        public IList<Employee> Employees { get; set; }
    }
}
