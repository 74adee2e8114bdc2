/*
 * Static wrappers over the sms_notify endpoints: CheckVip reads the state, CreateVipMess opens the
 * service, and GetHistory and Send address one bill through the module and bill number in the
 * path.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Core.Common.SOACaller;
    using System.Runtime.CompilerServices;

    public class QuabevoSendMessageRequestInfo
    {
        public static QuabevoSMSVipInfoResponse CheckVip()
        {
            return QuabevoAppSeverRequestBuilder.Get("/sms_notify/state", new object[0]).Execute<QuabevoSMSVipInfoResponse>();
        }

        public static Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoSMSListResponse GetHistory(string module, string billNo)
        {
            // Module and billNo fill the two path placeholders, e.g. module "sale" with bill "S1"
            // targets /sms_notify/sale/S1.
            return QuabevoAppSeverRequestBuilder.Get("/sms_notify/{0}/{1}", new object[] { module, billNo }).Execute<Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoSMSListResponse>();
        }

        public static Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase CreateVipMess()
        {
            return QuabevoAppSeverRequestBuilder.Post("/sms_notify/open", new object[0]).Execute<Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase>();
        }

        public static Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoDataResultResponse Send(string module, OrderSendMessageInfo info)
        {
            // Uses the same path shape as GetHistory but with POST; the bill number comes from
            // info.OrderBillNo, and info.TypeContent is sent as sendType.
            return QuabevoAppSeverRequestBuilder.Post("/sms_notify/{0}/{1}", new object[] { module, info.OrderBillNo }).Param("sendType", info.TypeContent).Execute<Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoDataResultResponse>();
        }
    }
}
