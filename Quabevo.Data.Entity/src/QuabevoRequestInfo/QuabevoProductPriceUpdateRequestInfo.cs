/*
 * Reads and sets the product price update mode on one config path: GetProductPriceUpdate issues a
 * GET there and SaveEdit a PUT carrying the new value as the updateMode param. No state is held
 * between the two calls.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoProductPriceUpdateRequestInfo
    {
        public static QuabevoDataResultResponse GetProductPriceUpdate()
        {
            var response = QuabevoAppSeverRequestBuilder.Get("/config/mixparams/prod/price/update/mode")
                .Execute<QuabevoDataResultResponse>();
            return response;
        }

        public static QuabevoResponseInfoBase SaveEdit(string updateMode)
        {
            var response = QuabevoAppSeverRequestBuilder.Put("/config/mixparams/prod/price/update/mode")
                .Param("updateMode", updateMode)
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }
    }
}
