/*
 * Static calls for sub-accounts on the app server: list, create, and read or replace one
 * sub-account's module authorities. All go through QuabevoAppSeverRequestBuilder, so the signed-in
 * account's encoded id sits in the URL path. The sub-account is named by its own encoded id in the
 * path after /authorities/.
 */
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 子账户管理请求体
    /// </summary>
    public class QuabevoChildAccountRequestInfo
    {
        /// <summary>
        /// 获取搜索列表
        /// </summary>
        /// <returns></returns>
        public static QuabevoChildAccountInfoListResponse GetList()
        {
            // POST with no parameters; the only input is the user id segment that GetUrl puts in
            // the URL.
            var result = QuabevoAppSeverRequestBuilder.Post("/sub-accounts/list").Execute<QuabevoChildAccountInfoListResponse>();
            return result;
        }

        /// <summary>
        /// 保存新建子账户
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse SaveNew(ChildAccountInfo info)
        {
            return QuabevoAppSeverRequestBuilder.Post("/sub-accounts")
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 获取权限
        /// </summary>
        /// <param name="subUserIdEnc"></param>
        /// <returns></returns>
        public static QuabevoAuthorityResponse GetAuthority(string subUserIdEnc)
        {
            // subUserIdEnc is formatted into the path without encoding, except that GetUrl turns
            // '+' into %2B.
            return QuabevoAppSeverRequestBuilder.Get("/sub-accounts/authorities/{0}", subUserIdEnc)
                .Execute<QuabevoAuthorityResponse>();
        }

        /// <summary>
        /// 保存权限
        /// </summary>
        /// <param name="subUserIdEnc"></param>
        /// <param name="userName"></param>
        /// <param name="userNameSub"></param>
        /// <param name="authoritys"></param>
        /// <returns></returns>
        public static QuabevoAuthorityResponse SaveAuth(string subUserIdEnc, string userName, string userNameSub, List<ModuleAuthorityInfo> authoritys)
        {
            // A PUT that sends both user names and the full authority list, serialized as one JSON
            // value under authoritys; the reply type matches GetAuthority.
            return QuabevoAppSeverRequestBuilder.Put("/sub-accounts/authorities/{0}", subUserIdEnc)
                .Param("userName", userName)
                .Param("userNameSub", userNameSub)
                .Param("authoritys", JsonConvertHelper.SerializeObject(authoritys))
                .Execute<QuabevoAuthorityResponse>();
        }

    }
}
