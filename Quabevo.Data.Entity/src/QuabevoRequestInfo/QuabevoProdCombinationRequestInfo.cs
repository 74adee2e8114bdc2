/*
 * Wraps the server's VIP combination endpoints under /prod-combinations as static calls. Each call
 * builds one request on QuabevoAppSeverRequestBuilder, adds any parameters and executes it into a
 * typed response. A combination is addressed by a main product number in the path, and saves send
 * the ProdCombinationInfo serialized to JSON in a "json" field. The class keeps no state between
 * calls.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Core.Common;
    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Core.Common.SOACaller.Builder;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

    public class QuabevoProdCombinationRequestInfo
    {
        /// <summary>
        /// 获取vip组合列表
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoProdCombinationInfoListResponse GetList(string key = null)
        {
            // key goes through ParamOptional, so calling GetList() with no argument passes null
            // for it.
            var r = QuabevoAppSeverRequestBuilder.Get("/prod-combinations")
                .ParamOptional("key", key).Execute<QuabevoProdCombinationInfoListResponse>();

            return r;
        }

        /// <summary>
        /// 查询是否需要创建VIP组合的弹出信息
        /// </summary>
        /// <returns></returns>
        public static QuabevoResponseInfoBase CreateVipMess(string type)
        {
            // type may be null and goes through ParamOptional on a POST to the confirm endpoint.
            // Only the base response comes back.
            return QuabevoAppSeverRequestBuilder.Post("/prod-combinations/confirm").ParamOptional("type", type).Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 主体搜索建议
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static QuabevoListSearchTipResponse GetSearchTip(string key)
        {
            return QuabevoAppSeverRequestBuilder.Get("/prod-combinations/search/tips?key={0}", key).Execute<QuabevoListSearchTipResponse>();
        }

        /// <summary>
        /// 获取vip组合详情
        /// </summary>
        /// <returns></returns>
        public static QuabevoProdCombinationInfoDetailResponse GetDetail(string mainProdNo, bool? containsPrice = null)
        {
            // containsPrice becomes "1" for true and "0" for false, and stays null when it is not
            // given. Example: GetDetail("P1", false) sends containsPrice "0".
            var request = QuabevoAppSeverRequestBuilder.Get("/prod-combinations/{0}", mainProdNo);
            return request.ParamOptional("containsPrice", containsPrice == null ? null :(bool)containsPrice ? "1": "0").Execute<QuabevoProdCombinationInfoDetailResponse>();
        }

 
        /// <summary>
        /// 新增VIP组合
        /// </summary>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(ProdCombinationInfo info)
        {
            return QuabevoAppSeverRequestBuilder.Post("/prod-combinations")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 编辑VIP组合
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(string oldMainProdNo, ProdCombinationInfo info)
        {
           // The path uses oldMainProdNo, which is passed separately from info. The record is
           // therefore located by that number even when info holds a different main product
           // number.
           return QuabevoAppSeverRequestBuilder.Put("/prod-combinations/{0}", oldMainProdNo)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        ///删除VIP组合
        /// </summary>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(string mainProdNo)
        {
            // Deletes a single combination, addressed by its main product number.
            return QuabevoAppSeverRequestBuilder.Delete("/prod-combinations/{0}", mainProdNo).Execute<QuabevoDeleteResponse>();
        }
    }
}
