/*
 * Builds the POST to quabevo_clt/validate_crc_security, sent through the string-returning base
 * Request. New turns its eleven arguments plus a fixed simp "1" into form fields. Numbers become
 * decimal strings.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoValidateCrcRequestInfo : QuabevoUpLoadDownLoadRequestInfoBase
    {
        private QuabevoValidateCrcRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Post; }
        }

        protected override string UrlPart
        {
            get { return "quabevo_clt/validate_crc_security"; }
        }

        /// <summary>
        /// Field names differ from parameter names: crc goes out as crcCode and fileRemark as
        /// remark. clientVersion is taken from the caller here, not read from SysHelper as the
        /// login requests do.
        /// </summary>
        public static QuabevoValidateCrcRequestInfo New(
            long crc,
            int fileVersion,
            string fileName,
            string fileRemark,
            long memberId,
            long userId,
            string token,
            string clientVersion,
            string clientId,
            string computerName,
            string macAddress)
        {
            var request = new QuabevoValidateCrcRequestInfo();
            request.FormData.Set("crcCode", crc.ToString());
            request.FormData.Set("fileVersion", fileVersion.ToString());
            request.FormData.Set("fileName", fileName);
            request.FormData.Set("remark", fileRemark);
            request.FormData.Set("memberId", memberId.ToString());
            request.FormData.Set("userId", userId.ToString());
            request.FormData.Set("token", token);
            request.FormData.Set("clientVersion", clientVersion);
            request.FormData.Set("simp", "1");
            request.FormData.Set("clientId", clientId);
            request.FormData.Set("computerName", computerName);
            request.FormData.Set("macAddress", macAddress);

            return request;
        }
    }
}
