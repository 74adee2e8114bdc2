/*
 * Two static calls on the saftyManage endpoints: a parameterless POST to confirm and a GET that
 * reads the detail.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoSaftyManageRequestInfo
    {
        public static Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase CreateVipMess()
        {
            return QuabevoAppSeverRequestBuilder.Post("/saftyManage/confirm", new object[0]).Execute<Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// No parameters are sent; the result is deserialized as QuabevoSaftyManageResultResponse.
        /// </summary>
        public static Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoSaftyManageResultResponse GetDetail()
        {
            return QuabevoAppSeverRequestBuilder.Get("/saftyManage/detail", new object[0]).Execute<Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoSaftyManageResultResponse>();
        }
    }
}
