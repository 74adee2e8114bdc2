/*
 * Defines the JSON replies for stock-check requests, each built on QuabevoResponseInfoBase and
 * filled by Newtonsoft.Json from the named fields. The list reply has a total count, bills and
 * warehouses; the detail reply has one bill. The new-bill reply adds the lookup lists a blank bill
 * form needs. A field missing from the JSON leaves its property null, or 0 for Count.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    #region QuabevoCheckWarehouseListResponse

    public class QuabevoCheckWarehouseListResponse : QuabevoResponseInfoBase
    {
        #region 属性（Json序列化字段）

        /// <summary>
        /// 总数
        /// </summary>
        [JsonProperty("count")]
        public int Count { get; set; }

        /// <summary>
        /// 信息列表
        /// </summary>
        [JsonProperty("data")]
        public IList<CheckWarehouseBillInfo> Infos { get; set; }

        /// <summary>
        /// 信息列表
        /// </summary>
        [JsonProperty("warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }

        #endregion
    }

    #endregion

    #region QuabevoCheckWarehouseDetailResponse

    public class QuabevoCheckWarehouseDetailResponse : QuabevoResponseInfoBase
    {
        #region 属性（Json序列化字段）

        /// <summary>
        /// 信息
        /// </summary>
        [JsonProperty("data")]
        public CheckWarehouseBillInfo Info { get; set; }

        #endregion
    }

    #endregion

    #region QuabevoCheckWarehouseWillNewResponse

    /// <summary>
    /// Besides the bill, it carries addresses, projects, suppliers, units, warehouses and the
    /// warehouse member record in one reply.
    /// </summary>
    public class QuabevoCheckWarehouseWillNewResponse : QuabevoResponseInfoBase
    {
        #region 属性（Json序列化字段）

        /// <summary>
        /// 信息
        /// </summary>
        [JsonProperty("data")]
        public CheckWarehouseBillInfo Info { get; set; }

        /// <summary>
        /// 运送地址信息列表
        /// </summary>
        [JsonProperty("addresses")]
        public IList<DeliveryAddress> Addresses { get; set; }

        /// <summary>
        /// 项目信息列表
        /// </summary>
        [JsonProperty("projects")]
        public IList<Project> Projects { get; set; }

        /// <summary>
        /// 供应商信息列表
        /// </summary>
        [JsonProperty("suppliers")]
        public IList<SupplierInfo> Suppliers { get; set; }

        /// <summary>
        /// 物品单位类型参数
        /// </summary>
        [JsonProperty("units")]
        public IList<UnitParam> UnitInfos { get; set; }

        /// <summary>
        /// 信息列表
        /// </summary>
        [JsonProperty("warehouses")]
        public IList<StoreRoomInfo> StoreRoomInfos { get; set; }

        /// <summary>
        /// 仓库会员信息
        /// </summary>
        [JsonProperty("warehouseVipInfo")]
        public StoreRoomVipInfo StoreRoomVipInfo { get; set; }
        #endregion
    }

    #endregion
}
