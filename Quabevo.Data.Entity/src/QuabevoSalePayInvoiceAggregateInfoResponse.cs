/*
 * Response wrapper reading the "data" array into per-customer payment and invoice summaries; a
 * missing "data" leaves Infos null.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoSalePayInvoiceAggregateInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<QuabevoSalePayInvoiceAggregateInfo> Infos {
            get;
            set;
        }
    }
}
