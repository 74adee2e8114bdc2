/*
 * Wraps the server's unit-of-measure endpoints under /units as static calls, each building one
 * request on QuabevoAppSeverRequestBuilder and executing it into a typed response. Saves send a
 * CommonParam serialized to JSON in a "json" field, while edits and deletes address a unit by its
 * Id in the path.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Core.Common;
    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Core.Common.SOACaller.Builder;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using System.Text;

    public class QuabevoUnitRequestInfo
    {
        /// <summary>
        /// 获取计量单位列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoUnitListResponse GetList()
        {
            // The StringBuilder holds only the fixed path, so the request goes to /units with
            // nothing appended.
            var sb = new StringBuilder("/units");

            var r = QuabevoAppSeverRequestBuilder.Get(sb.ToString()).Execute<QuabevoUnitListResponse>();

            return r;
        }

        /// <summary>
        /// 查询新增计量单位前置接口
        /// </summary>
        public static QuabevoUnitWillNewResponse WillNew()
        {
            // Reads the pre-create data with a GET that carries no parameters.
            return QuabevoAppSeverRequestBuilder.Get("/units/pre/create").Execute<QuabevoUnitWillNewResponse>();
        }

        /// <summary>
        /// 新增计量单位
        /// </summary>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveNew(CommonParam info)
        {
            // Unlike SaveEdit, no id is placed in the path; the whole object is sent in json.
            return QuabevoAppSeverRequestBuilder.Post("/units").Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 编辑计量单位
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(CommonParam info)
        {
            // info.Id selects the unit in the path. info must not be null, because Id is read
            // before the request is built.
            return QuabevoAppSeverRequestBuilder.Put("/units/{0}", info.Id)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除计量单位信息
        /// </summary>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(long id)
        {
            // Deletes a single unit, addressed by its id.
            return QuabevoAppSeverRequestBuilder.Delete("/units/{0}", id).Execute<QuabevoDeleteResponse>();
        }
    }
}
