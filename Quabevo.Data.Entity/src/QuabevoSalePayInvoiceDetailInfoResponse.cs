/*
 * Response wrapper reading the "data" array into sales payment and invoice detail lines; Infos is
 * null when "data" is missing.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoSalePayInvoiceDetailInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<QuabevoSalePayInvoiceDetailInfo> Infos {
            get;
            set;
        }
    }
}
