/*
 * Response body for the in/out warehouse detail query: the "prod" JSON object becomes the product
 * header and "data" the detail rows.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class QuabevoEnterOutWarehouseDetailInfoResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// 查询商品信息
        /// </summary>
        [JsonProperty("prod")]
        public ProdOfEnterOutWarehouse ProdInfo { get; set; }

        [JsonProperty("data")]
        public IList<EnterOutWarehouseDetailInfo> Infos { get; set; }
    }
}
