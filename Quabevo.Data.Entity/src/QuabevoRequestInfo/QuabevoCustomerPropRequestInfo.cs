/*
 * Calls the datatags endpoints that list, read, check, rename and remove custom properties, one
 * static method per call with no shared state. Each method builds its request on
 * QuabevoAppSeverRequestBuilder and returns what Execute yields for the named response type.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoCustomerPropRequestInfo
    {
        public static QuabevoCustomPropListResponse GetList(string moduleName = null)
        {
            // moduleName defaults to null and is passed with ParamOptional rather than Param,
            // unlike the required parameters elsewhere in these files, so callers may leave it
            // out.
            var response = QuabevoAppSeverRequestBuilder
                .Get("/datatags")
                .ParamOptional("moduleName", moduleName)
                .Execute<QuabevoCustomPropListResponse>();

            return response;
        }

        public static QuabevoCustomPropDetailResponse GetDetail(long id)
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/datatags/{0}", id)
                .Execute<QuabevoCustomPropDetailResponse>();

            return response;
        }

        public static QuabevoDataResultResponse GetWebJudge()
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/datatags/judge/plus")
                .Execute<QuabevoDataResultResponse>();

            return response;
        }

        /// <summary>
        /// 编辑自定义属性接口
        /// </summary>
        public static QuabevoResponseInfoBase SaveEdit(long id, string propName)
        {
            // Only the new name is sent, as a plain propName param rather than a serialized json
            // object, and the id in the path picks the property.
            var response = QuabevoAppSeverRequestBuilder
                .Put("/datatags/{0}", id)
                .Param("propName", propName)
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }

        /// <summary>
        /// Unlike the other Delete methods in these files, this one deserializes into the plain
        /// QuabevoResponseInfoBase, not QuabevoDeleteResponse.
        /// </summary>
        public static QuabevoResponseInfoBase Delete(long id)
        {
            var response = QuabevoAppSeverRequestBuilder
                .Delete("/datatags/{0}", id)
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }
    }
}
