/*
 * Records a login by POSTing the login name with a fixed source of WIN through the default signed
 * builder.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 登录日志接口
    /// </summary>
    public class QuabevoLoginLogRequestInfo
    {
        /// <summary>
        /// 记录登录日志
        /// </summary>
        /// <param name="loginName"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase Log(string loginName)
        {
            // Executes as QuabevoDataResultResponse but returns it as the base type, so callers
            // must cast to reach its data.
            return QuabevoAppSeverRequestBuilder.Post("/log/login/record")
                .Param("loginName", loginName)
                .Param("loginSource", "WIN")
                .Execute<QuabevoDataResultResponse>();
        }
    }
}
