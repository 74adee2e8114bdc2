/*
 * Response wrapper mapping the "data" array to report summary rows; Infos stays null if "data" is
 * absent.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Core.Infrastructure;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity {
    public class QuabevoReportSummaryInfoResponse : QuabevoResponseInfoBase {
        [JsonProperty("data")]
        public IList<ReportSummaryInfo> Infos { get; set; }
    }
}
