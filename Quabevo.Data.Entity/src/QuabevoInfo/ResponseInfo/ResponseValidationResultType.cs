/*
 * String constants for response handling: the keys of validation messages and the return codes
 * that a response's ReturnCode is compared with.
 */
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;
using System;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public static class ResponseValidationResultType
    {
        public static string Msg = "msg";

        public static string RowMag = "rowMsg";
    }

    public static class ResponseReturnCode
    {
        /// <summary>
        /// Set locally by QuabevoDownloadResponse.From when a download fails.
        /// </summary>
        public static string Exception = "-1";

        public static string Exception2 = "1111";

        /// <summary>
        /// Codes are strings, so checks must compare text: a ReturnCode of "0" matches Success, but
        /// a number 0 or "00" does not.
        /// </summary>
        public static string Success = "0";

        public static string TokenFail = "1002";

        public static string TokenLogout = "1003";

        public static string MainAccountExpired = "1005";

        public static string BizFail = "2001";

        public static string ValidationError = "2002";

        public static string OutOfVisitingFrequency = "1021";

        public static string VipChildAccountTimeOut = "2010";
    }
}
