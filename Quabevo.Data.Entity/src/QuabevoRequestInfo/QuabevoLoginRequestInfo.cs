/*
 * Static calls for logout, clearing the last device and checking a target account, all through one
 * builder that keeps the user id out of the URL path. Instead, the encoded id travels as a
 * userIdEnc form value, and token and signature headers are still added.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 登录请求体
    /// </summary>
    public class QuabevoLoginRequestInfo
    {
        private static readonly QuabevoAppSeverRequestBuilderWithOption Builder =
            QuabevoAppSeverRequestBuilderWithOption.New().WithoutUserIdEnc();
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="userIdEnc"></param>
        /// <param name="macAddress"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase Logout(string userIdEnc, string macAddress, QuabevoLogoutInfo info)
        {
            // The userIdEnc here comes from the caller rather than the shared static, so logout
            // can name an account other than the current one.
            return Builder
                .Post("/account/logout")
                .Param("userIdEnc", userIdEnc)
                .Param("macAddress", macAddress)
                .Param("json", JsonConvertHelper.SerializeObject(info))
                .Execute<QuabevoResponseInfoBase>();
        }


        /// <summary>
        /// 清空最后登入机器
        /// </summary>
        /// <param name="userIdEnc"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase ClearLastDevice(string userIdEnc)
        {
            return Builder
                .Post("/account/lastdevice/clear")
                .Param("userIdEnc", userIdEnc)
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 检查客户端账户是否存在
        /// </summary>
        /// <param name="quabevoLoginName"></param>
        /// <param name="type"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse CheckQuabevoAccount(string quabevoLoginName, int type, string code = null)
        {
            // This call reads the shared static UserIdEnc instead. checkType is bindCustomer for
            // type 0 and bindSupplier for every other value, and excludeCode goes through
            // ParamOptional.
            return Builder.Post("/account/check")
                .Param("userIdEnc", QuabevoAppSeverRequestBuilderWithOption.UserIdEnc)
                .Param("targetLoginName", quabevoLoginName)
                .Param("checkType", type == 0 ? "bindCustomer" : "bindSupplier")
                .ParamOptional("excludeCode", code)
                .Execute<QuabevoDataResultResponse>();
        }

    }
}
