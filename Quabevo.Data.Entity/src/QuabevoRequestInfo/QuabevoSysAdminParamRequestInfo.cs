/*
 * Queries the province and city parameter lists through one shared builder. That builder is
 * created once when the type initializes and is configured with WithoutPcV1 and WithoutUserIdEnc,
 * unlike the plain QuabevoAppSeverRequestBuilder calls.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Data.Entity.SystemAdminParam;
    using System.Runtime.CompilerServices;

    public class QuabevoSysAdminParamRequestInfo
    {
        private static readonly QuabevoAppSeverRequestBuilderWithOption BuilderWithoutPcV1UserId = QuabevoAppSeverRequestBuilderWithOption.New().WithoutPcV1().WithoutUserIdEnc();

        public static QuabevoSysAdminParameterListResponse GetProvinceList()
        {
            return BuilderWithoutPcV1UserId.Get("params/provcity", new object[0])
                .Param("type", "province")
                .Execute<QuabevoSysAdminParameterListResponse>();
        }

        public static QuabevoSysAdminParameterListResponse GetCityList(string province)
        {
            // Sends type city together with the given province as value, while GetProvinceList
            // sends only type province.
            return BuilderWithoutPcV1UserId.Get("params/provcity", new object[0])
                .Param("type", "city")
                .Param("value", province)
                .Execute<QuabevoSysAdminParameterListResponse>();
        }
    }
}
