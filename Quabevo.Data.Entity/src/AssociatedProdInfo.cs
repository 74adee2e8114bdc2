using Newtonsoft.Json;
using System;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Product seen through an association; AssociatedName shows the supplier or the buyer
    /// depending on which side the link is viewed from.
    /// </summary>
    public class AssociatedProdInfo : ProdInfo
    {
        /// <summary>
        /// 供应商编号
        /// </summary>
        [JsonProperty("supplierNo")]
        public string SupplierNo { get; set; }
        /// <summary>
        /// 采购商编号
        /// </summary>
        [JsonProperty("customerNo")]
        public string CustomerNo { get; set; }
        /// <summary>
        /// 关联名称 与用户关联显示供应商 与供应商管理层关联显示采购商
        /// </summary>
        [JsonProperty("comName")]
        public string AssociatedName { get; set; }
        /// <summary>
        /// 角色名称 类型
        /// </summary>
        [JsonProperty("userRoleStr")]
        public string AssociatedType { get; set; }
        /// <summary>
        /// 角色字段
        /// </summary>
        [JsonProperty("userRole")]
        public int AssociatedTypeFlag { get; set; }
        /// <summary>
        /// 关联时间
        /// </summary>
        [JsonProperty("bindTime")]
        public DateTime AssociateDate { get; set; }
    }
}
