/*
 * One GET reporting a completed registration, with source and uid, sent through the WithNorvalor
 * builder.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 柏竹接口
    /// </summary>
    public class QuabevoNorvalorRequestInfo
    {
        private static readonly QuabevoAppSeverRequestBuilderWithOption Builder =
            QuabevoAppSeverRequestBuilderWithOption.New().WithNorvalor();

        /// <summary>
        /// 注册成功后
        /// </summary>
        /// <param name="source"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static QuabevoResponseInfoBase AfterRegistered(string source, string uid)
        {
            // WithNorvalor turns token headers off, so this request carries only the client
            // version and type headers.
            return Builder.Get("/norvalor/registered")
                .Param("source", source)
                .Param("uid", uid)
                .Execute<QuabevoResponseInfoBase>();
        }
    }
}
