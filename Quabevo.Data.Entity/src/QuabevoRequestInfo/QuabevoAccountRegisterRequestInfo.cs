/*
 * Static calls for account registration against the app server, sent through a builder that leaves
 * the encoded user id out of the URL. Each call adds the client id from
 * RegistryHelper.RegistryInfo under guid. GetIdentityCode fetches from /register/captcha,
 * GeVerificationCode sends identityCode under the name captcha together with the mobile number,
 * and Register sends the code with the account serialized as JSON.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 账户注册请求体
    /// </summary>
    public class QuabevoAccountRegisterRequestInfo
    {
        /// <summary>
        /// Built once and shared by every call in this class; only WithoutUserIdEnc is set, so
        /// token and signature headers are still added.
        /// </summary>
        private static readonly QuabevoAppSeverRequestBuilderWithOption Builder =
            QuabevoAppSeverRequestBuilderWithOption.New().WithoutUserIdEnc();

        /// <summary>
        /// 获取短信验证码
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="identityCode"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase GeVerificationCode(string mobile, string identityCode)
        {
            return Builder.Get("/register/verification-code")
                .Param("guid", RegistryHelper.RegistryInfo.ClientId)
                .Param("captcha", identityCode)
                .Param("mobile", mobile)
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 注册账户
        /// </summary>
        /// <param name="verificationCode"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase Register(string verificationCode, AccountInfo account)
        {
            // The account is serialized with SOACaller.JsonConvertHelper and travels as a single
            // json form value, not as separate fields.
            return
                Builder
                .Post("/register")
                .ParamOptional("channel", RegistryHelper.RegistryInfo.SourceMark)
                .Param("guid", RegistryHelper.RegistryInfo.ClientId)
                .Param("code", verificationCode)
                .Param("json", SOACaller.JsonConvertHelper.SerializeObject(account))
                .Execute<QuabevoResponseInfoBase>();
        }

        /// <summary>
        /// 获取验证码
        /// </summary>
        /// <returns></returns>
        public static QuabevoDataResultResponse GetIdentityCode()
        {
            return Builder
                    .Get("/register/captcha")
                    .Param("guid", RegistryHelper.RegistryInfo.ClientId)
                    .Execute<QuabevoDataResultResponse>();
        }
    }
}
