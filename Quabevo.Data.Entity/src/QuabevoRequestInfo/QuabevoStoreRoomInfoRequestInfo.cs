/*
 * Wraps the server's warehouse endpoints under /wares as static calls. Each method builds one
 * request on QuabevoAppSeverRequestBuilder, adds any parameters and executes it into a typed
 * response. Warehouses are addressed by a numeric id, and saves send only the name from
 * StoreRoomInfo, not the whole serialized object. No state is shared between calls.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using Quabevo.Core.Common;
    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Core.Common.SOACaller.Builder;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Quabevo.Data.Entity.Authority;
    using System.Collections.Generic;

    public class QuabevoStoreRoomInfoRequestInfo
    {

        /// <summary>
        /// 获取仓库信息列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoStoreRoomInfoListResponse GetList()
        {
            // The list request carries no paging or filter parameters.
            var r = QuabevoAppSeverRequestBuilder.Get("/wares").Execute<QuabevoStoreRoomInfoListResponse>();

            return r;
        }

        /// <summary>
        /// 新增仓库前置判定
        /// </summary>
        /// <returns></returns>
        public static QuabevoResponseInfoBase CreateVipMess()
        {
            // Sends a POST with no parameters to the confirm endpoint, and only the base response
            // comes back.
            return QuabevoAppSeverRequestBuilder.Post("/wares/confirm").Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 获取仓库详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoStoreRoomInfoDetailResponse GetDetail(long id)
        {
            return QuabevoAppSeverRequestBuilder.Get("/wares/{0}", id).Execute<QuabevoStoreRoomInfoDetailResponse>();
        }

        /// <summary>
        /// 新增仓库信息
        /// </summary>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(StoreRoomInfo info)
        {
          // Only StoreRoomName is taken from info. visableConfig is filled from a new, empty
          // dictionary, as in SaveEdit.
          var dictVisableConfig = new Dictionary<string, object>();
            return QuabevoAppSeverRequestBuilder.Post("/wares")
                .Param("name", info.StoreRoomName)
                .Param("visableConfig",JsonConvertHelper.SerializeObject(dictVisableConfig))
                .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 编辑仓库信息
        /// </summary>
        /// <returns></returns>
        public static QuabevoResponseInfoBase SaveEdit(StoreRoomInfo info)
        {
          var dictVisableConfig = new Dictionary<string, object>();
            // info.Id selects the warehouse in the path. info must not be null, because Id and
            // StoreRoomName are read while the request is built.
            return QuabevoAppSeverRequestBuilder.Put("/wares/{0}",info.Id)
                .Param("name", info.StoreRoomName)
                 .Param("visableConfig",JsonConvertHelper.SerializeObject(dictVisableConfig))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 删除仓库信息
        /// </summary>
        /// <returns></returns>
        public static QuabevoDeleteResponse Delete(long id)
        {
            return QuabevoAppSeverRequestBuilder.Delete("/wares/{0}", id).Execute<QuabevoDeleteResponse>();
        }

        /// <summary>
        /// Sends a PUT with no parameters to the "common" segment of the warehouse with this id,
        /// and returns only the base response.
        /// </summary>
        public static QuabevoResponseInfoBase IsMain(long id)
        {
            return QuabevoAppSeverRequestBuilder.Put("/wares/{0}/common", id).Execute<QuabevoResponseInfoBase>();
        }


        /// <summary>
        /// 分配子账户查询接口
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static QuabevoAssignAccountInfoListResponse GetAssignChildAccount(long id)
        {
            // This is the same subaccount query as in the customer and supplier classes, placed
            // under /wares.
            var r = QuabevoAppSeverRequestBuilder.Get("/wares/{0}/subaccounts", id).Execute<QuabevoAssignAccountInfoListResponse>();
    
            return r;
        }

        /// <summary>
        /// 分配子账户分配接口
        /// </summary>
        /// <param name="id"></param>
        /// <param name="childAcountUserIdEnc"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase AssignChildAccount(long id, Dictionary<string, object> childAcountUserIdEnc)
        {
            // The caller's dictionary is serialized into visableConfig, the field that SaveNew and
            // SaveEdit fill from an empty dictionary.
            var r = QuabevoAppSeverRequestBuilder.Put("/wares/{0}/subaccounts", id)
                .Param("visableConfig", JsonConvertHelper.SerializeObject(childAcountUserIdEnc))
                .Execute<QuabevoResponseInfoBase>();

            return r;
        }
    }
}
