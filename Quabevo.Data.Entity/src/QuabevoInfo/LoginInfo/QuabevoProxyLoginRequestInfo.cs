/*
 * Builds the signed POST for the password-based proxy login. New fills the form with client id,
 * previous token, credentials, an optional userType, the buyer flag and the client version, then
 * hands the request to SetDefault. SetDefault adds headers for client version, client type and the
 * old token, then a timestamp, nonce and HMAC-SHA1 signature, then a language tag. The signature
 * is computed over the path of request.Url, so SetDefault can only run once the request exists and
 * its Url resolves.
 */
using System;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.WPF.Common.LanguageEx;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
    public class QuabevoProxyLoginRequestInfo : QuabevoAcltRequestInfoBase
    {
        /// <summary>
        /// Private, so instances come only from New, which always runs SetDefault before returning.
        /// </summary>
        private QuabevoProxyLoginRequestInfo()
        {
        }

        public override HttpMethod HttpMethod{get{return HttpMethod.Post;}}
        protected override string UrlPart {get{return "proxy/login";}}


        public static QuabevoProxyLoginRequestInfo New(string clientId, string oldToken, string logonUserName, string logonPassword, bool isHuangYeUser,string hasBuyerInfo)
        {
            var request = new QuabevoProxyLoginRequestInfo();
            request.FormData.Set("client_id", clientId);
            request.FormData.Set("token", oldToken);
            request.FormData.Set("logonUserName", logonUserName);
            request.FormData.Set("logonPassword", logonPassword);

            // userType is added only for these users; for everyone else the field is left out, not
            // sent empty.
            if (isHuangYeUser)
            {
                request.FormData.Set("userType", "yp");
            }
            request.FormData.Set("hasBuyerInfo", hasBuyerInfo);
            request.FormData.Set("clientVersion", SysHelper.VersionNumber);

            SetDefault(request, oldToken);
            return request;
        }      
        
        private static void SetDefault(QuabevoProxyLoginRequestInfo request, string oldToken)
        {
            request.HeaderData.Set("X-ClientVersion", SysHelper.VersionNumber);
            request.HeaderData.Set("X-ClientType", "win");
            request.HeaderData.Set("X-Token", oldToken);
            
            #region 验证签名码
            // UTC time with milliseconds and a literal Z. The same string is signed and also sent
            // in X-TIMESTAMP, so it is computed once and reused.
            var timeTamp = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
            var nonce = Guid.NewGuid().ToString();
            // AbsolutePath drops scheme, host, port and query, so only the path is signed. new Uri
            // throws if Url is not absolute.
            var requestUrl = new Uri(request.Url);
            var path = requestUrl.AbsolutePath;//获取不带域名端口号的地址
            //得到加密后的数据
            //验签字段=timestamp + nonce +请求的URL指定的路径
            var data = System.Text.Encoding.UTF8.GetBytes(timeTamp + nonce + path);
            var result = System.Text.Encoding.UTF8.GetBytes(CoFuncHelper.SOAPrivateKey);
            var my = new System.Security.Cryptography.HMACSHA1();
            my.Key = result;
            //取得二进制无符号8位整数数组
            var output = my.ComputeHash(data);
            //并将其转换为十六进制字符串
            var sign = string.Empty;
            // Each byte becomes two hex digits, for example 10 gives "a", padded to "0a". SHA-1's
            // 20 bytes give 40 characters, which are upper-cased below.
            for (var i = 0; i < output.Length; i++)
            {
                String hex = System.Convert.ToString(output[i], 16);
                if (hex.Length == 1)
                {
                    hex = "0" + hex;
                }
                sign += hex;
            }
            sign = sign.ToUpper();

            request.HeaderData.Set("X-TIMESTAMP", timeTamp);
            request.HeaderData.Set("X-NONCE", nonce);
            request.HeaderData.Set("X-SIGN", sign);
            #endregion

            // Japanese environment sends ja_JP; every other environment sends zh_CN.
            request.HeaderData.Set("accept-language", LanguageReader.Enviroment == LanguageEnvironment.JaJP ? "ja_JP" : "zh_CN");
        }
    }
}
