/*
 * Two calls for when access frequency is exceeded: fetch an image captcha for a URL, and post a
 * captcha answer to reset the count for that URL.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;


namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// POST客户访问频率过高异常通知
    /// </summary>
    public class QuabevoOutOfVisitingFrequencyRequestInfo
    {
        /// <summary>
        /// WithoutPcV1 sets a base with no {0}, so no user id appears in the path, yet token and
        /// signature headers are still sent; each template carries the v1 segment itself.
        /// </summary>
        private static readonly QuabevoAppSeverRequestBuilderWithOption Builder =
            QuabevoAppSeverRequestBuilderWithOption.New().WithoutPcV1();

        /// <summary>
        /// 获取图像验证码
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse GetIdentityCode(string url)
        {
            return Builder
            .Get("v1/access/captcha")
            .Param("url", url)
            .Execute<QuabevoDataResultResponse>();
        }

        /// <summary>
        /// 重置访问频率
        /// </summary>
        /// <param name="url"></param>
        /// <param name="identityCode"></param>
        /// <returns></returns>
        public static QuabevoDataResultResponse ResetFrequency(string url, string identityCode)
        {
            return Builder
            .Post("v1/access/reset")
            .Param("url", url)
            .Param("captcha", identityCode)
            .Execute<QuabevoDataResultResponse>();

        }
    }
}
