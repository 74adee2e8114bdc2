using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class QuabevoOutCheckNegativeResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public IList<CheckNegativeResult> Data { get; set; }

        /// <summary>
        /// One product row in the negative-stock check. Both quantities are decimals, as the bill's
        /// line quantities are.
        /// </summary>
        public class CheckNegativeResult
        {
            [JsonProperty("currentQuantity")]
            public decimal CurrentQuantity { get; set; }

            [JsonProperty("prodNo")]
            public string ProdNo { get; set; }

            [JsonProperty("prodCustomNo")]
            public string ProdCustomNo { get; set; }

            [JsonProperty("prodName")]
            public string ProdName { get; set; }

            [JsonProperty("quantity")]
            public decimal Quantity { get; set; }
        }
    }
}
