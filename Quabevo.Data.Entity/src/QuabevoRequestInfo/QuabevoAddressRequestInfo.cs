/*
 * Wraps the address endpoints as static methods, each building one call on
 * QuabevoAppSeverRequestBuilder and returning the typed result of Execute with no further checks.
 * Reads go through GET, creation through POST, edits and the main-address switch through PUT, and
 * removal through DELETE. No state is kept between calls, so they can be made in any order.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoAddressRequestInfo
    {
        public static QuabevoAddressListResponse GetList()
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/addresses")
                .Execute<QuabevoAddressListResponse>();
            return response;
        }

        public static QuabevoAddressDetailResponse GetDetail(long id)
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/addresses/{0}", id)
                .Execute<QuabevoAddressDetailResponse>();
            return response;
        }

        public static QuabevoDataResultResponse SaveNew(DeliveryAddress info)
        {
            var response = QuabevoAppSeverRequestBuilder
                .Post("/addresses")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoDataResultResponse>();
            return response;
        }

        public static QuabevoResponseInfoBase SaveEdit(DeliveryAddress info)
        {
            // The path takes its id from info.Id while the whole object also travels as the json
            // param, so Id must already be set; for example, a loaded address with Id 42 goes to
            // /addresses/42.
            var response = QuabevoAppSeverRequestBuilder
                .Put("/addresses/{0}", info.Id)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }

        public static QuabevoDeleteResponse Delete(long id)
        {
            var response = QuabevoAppSeverRequestBuilder
                .Delete("/addresses/{0}", id)
                .Execute<QuabevoDeleteResponse>();
            return response;
        }

        /// <summary>
        /// 设置为主地址
        /// </summary>
        public static QuabevoResponseInfoBase IsMain(long id)
        {
            var response = QuabevoAppSeverRequestBuilder
                .Put("/addresses/{0}/main", id)
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }
    }
}
