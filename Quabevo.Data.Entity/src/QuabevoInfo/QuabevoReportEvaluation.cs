/*
 * Carries a report rating in both directions: Convert builds the outgoing form from a
 * ReportEvaluation plus machine details from Computer, and ConvertBack turns a received one into a
 * ReportEvaluation. Each direction copies only some properties, and the rest keep their defaults.
 */
using System;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// Report rating sent to the online service; the client fields set in Convert come from
    /// QuabevoBasicInfo and Computer.
    /// </summary>
    public class QuabevoReportEvaluation : QuabevoBasicInfo
    {
        [JsonProperty("comments")]
        public virtual string Comments { get; set; }

        [JsonProperty("score")]
        public virtual double Score { get; set; }

        [JsonProperty("logonUserName")]
        public virtual string LogonUserName { get; set; }

        [JsonProperty("addedTime")]
        public virtual DateTime AddedTime { get; set; }

        [JsonProperty("reportKey")]
        public virtual string ReportKey { get; set; }

        [JsonProperty("reportTitle")]
        public virtual string ReportTitle { get; set; }

        [JsonProperty("memberId")]
        public virtual long MemberId { get; set; }

        [JsonProperty("contactName")]
        public virtual string ContactName { get; set; }

        [JsonProperty("gender")]
        public virtual int Gender { get; set; }

        /// <summary>
        /// Serialized as area code and number joined by a hyphen, e.g. area A and number B give
        /// "A-B", and two nulls give "-"; with no setter it cannot be filled from JSON.
        /// </summary>
        [JsonProperty("contactPhone")]
        public virtual string ContactPhone { get { return string.Format("{0}-{1}", this.ContactAreacode, this.ContactTelephone); } }

        /// <summary>
        /// ContactAreacode and ContactTelephone carry no JsonProperty, so Newtonsoft.Json writes
        /// them under their own names next to contactPhone.
        /// </summary>
        public virtual string ContactAreacode { get; set; }

        public virtual string ContactTelephone { get; set; }

        [JsonProperty("contactMobile")]
        public virtual string ContactMobile { get; set; }

        [JsonProperty("contactEmail")]
        public virtual string ContactEmail { get; set; }

        [JsonProperty("comName")]
        public virtual string ComName { get; set; }

        [JsonProperty("sourceId")]
        public string SourceId { get; set; }

        [JsonProperty("pFlag")]
        public virtual int PFlag { get; set; }

        [JsonProperty("checkedNum")]
        public virtual int CheckedNum { get; set; }

        /// <summary>
        /// info must not be null, as its properties are read without a check.
        /// </summary>
        public static QuabevoReportEvaluation Convert(Data.Entity.Report.ReportEvaluation info)
        {
            // Of the info argument only Comments and Score are read; PFlag takes the byte returned
            // by SafelyConvertTo, widened to int.
            var oRtn = new QuabevoReportEvaluation()
            {
                ClientId            = Computer.ClientId,
                MACAddress          = Computer.MacAddress,
                ClientVersion       = Computer.ClientVersionNumber,
                SourceId            = Computer.SourceMark,
                ComputerName        = Computer.ComputerName,
                Comments            = info.Comments,
                Score               = info.Score,
                PFlag               = Computer.IsAlpha.SafelyConvertTo<byte>()
            };
            return oRtn;
        }

        public static Data.Entity.Report.ReportEvaluation ConvertBack(QuabevoReportEvaluation info)
        {
            // Only Comments, Score, LogonUserName, AddedTime and CheckedNum are copied back; a
            // null info throws.
            var oRtn = new Data.Entity.Report.ReportEvaluation()
            {
                Comments            = info.Comments,
                Score               = info.Score,
                LogonUserName       = info.LogonUserName,
                AddedTime           = info.AddedTime,
                CheckedNum          = info.CheckedNum
            };
            return oRtn;
        }

    }
}
