/*
 * Builds REST requests to the app server: picks the base URL, fills the path template, escapes
 * '+', and adds client and signing headers. QuabevoAppSeverRequestBuilder is a static facade over
 * one default QuabevoAppSeverRequestBuilderWithOption, which puts the encoded user id in the path
 * and signs every request. Other classes create their own option instances with the With… methods
 * to drop the user id or the token, or to change the base URL. The static UserIdEnc and Token are
 * shared by all instances and read at each request, so they must be set before signed calls are
 * built.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    /// <summary>
    /// 应用服务器请求构造
    /// </summary>
    public static class QuabevoAppSeverRequestBuilder
    {
        private static readonly QuabevoAppSeverRequestBuilderWithOption Option = QuabevoAppSeverRequestBuilderWithOption.New();

        /// <summary>
        /// 安心账户储存
        /// </summary>
        public static string UserIdEnc
        {
            get { return QuabevoAppSeverRequestBuilderWithOption.UserIdEnc; }
        }

        /// <summary>
        /// 安心TOKEN储存
        /// </summary>
        public static string Token
        {
            get { return QuabevoAppSeverRequestBuilderWithOption.Token; }
        }

        /// <summary>
        /// get
        /// </summary>
        /// <param name="urlTemplate"></param>
        /// <param name="urlVariables"></param>
        /// <returns></returns>
        public static Request Get(string urlTemplate, params object[] urlVariables)
        {
            return Option.Get(urlTemplate, urlVariables);
        }

        /// <summary>
        /// POST REST
        /// </summary>
        /// <param name="urlTemplate"></param>
        /// <param name="urlVariables"></param>
        /// <returns></returns>
        public static Request Post(string urlTemplate, params object[] urlVariables)
        {
            return Option.Post(urlTemplate, urlVariables);
        }

        /// <summary>
        /// Put REST
        /// </summary>
        /// <param name="urlTemplate"></param>
        /// <param name="urlVariables"></param>
        /// <returns></returns>
        public static Request Put(string urlTemplate, params object[] urlVariables)
        {
            return Option.Put(urlTemplate, urlVariables);
        }

        /// <summary>
        /// delete REST
        /// </summary>
        /// <param name="urlTemplate"></param>
        /// <param name="urlVariables"></param>
        /// <returns></returns>
        public static Request Delete(string urlTemplate, params object[] urlVariables)
        {
            return Option.Delete(urlTemplate, urlVariables);
        }
    }

    /// <summary>
    /// 可配置的应用服务器请求构造
    /// </summary>
    public class QuabevoAppSeverRequestBuilderWithOption
    {
        private bool _withoutUserIdEnc;
        private bool _withoutToken;

        private string _baseUrlWithoutUserId = QuabevoWebApiUrl.AppServer;
        /// <summary>
        /// The {0} placeholder is filled with UserIdEnc in GetUrl; with base B and UserIdEnc abc,
        /// the prefix becomes B/abc.
        /// </summary>
        private string _baseUrl = QuabevoWebApiUrl.AppServer + "/{0}";

        /// <summary>
        /// 默认构造
        /// </summary>
        private QuabevoAppSeverRequestBuilderWithOption() { }

        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        public static QuabevoAppSeverRequestBuilderWithOption New()
        {
            return new QuabevoAppSeverRequestBuilderWithOption();
        }

        /// <summary>
        /// 无用户验证时使用
        /// </summary>
        /// <returns></returns>
        public QuabevoAppSeverRequestBuilderWithOption WithoutUserIdEnc()
        {
            // Each With… method changes this instance and returns it, so settings chain. Because
            // callers keep the result in static fields, the settings apply to every later call
            // through that field.
            _withoutUserIdEnc = true;
            return this;
        }

        /// <summary>
        /// 请求中不需要TOKEN时使用
        /// </summary>
        /// <returns></returns>
        public QuabevoAppSeverRequestBuilderWithOption WithoutToken()
        {
            _withoutToken = true;
            return this;
        }

        /// <summary>
        /// Pc前台的地址
        /// </summary>
        /// <returns></returns>
        public QuabevoAppSeverRequestBuilderWithOption WithoutPcV1()
        {
            // Both bases become AppServerOnly with no {0}, so even in user id mode GetUrl formats
            // UserIdEnc into nothing and it drops out of the URL.
            _baseUrlWithoutUserId = QuabevoWebApiUrl.AppServerOnly;
            _baseUrl = QuabevoWebApiUrl.AppServerOnly;
            return this;
        }

        /// <summary>
        /// 白竹的特殊接口
        /// </summary>
        /// <returns></returns>
        public QuabevoAppSeverRequestBuilderWithOption WithNorvalor()
        {
            // Turns token headers off and sets a fixed base without {0}, so the user id never
            // reaches the path. If WithoutUserIdEnc is also called, the AppServerOnly base is used
            // instead.
            _withoutToken = true;
            _baseUrlWithoutUserId = QuabevoWebApiUrl.AppServerOnly;
            _baseUrl = "https://appserver.service.example/v1";
            return this;
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="urlTemplate"></param>
        /// <param name="urlVariables"></param>
        /// <returns></returns>
        public Request Get(string urlTemplate, params object[] urlVariables)
        {
            // Every verb method follows the same order: build the full URL first, then call
            // SetDefault, because the signature is computed from the URL's path.
            var result = RequestBuilder.Get(GetUrl(urlTemplate, urlVariables));
            return SetDefault(result);
        }

        /// <summary>
        /// POST REST
        /// </summary>
        /// <param name="urlTemplate"></param>
        /// <param name="urlVariables"></param>
        /// <returns></returns>
        public Request Post(string urlTemplate, params object[] urlVariables)
        {
            var result = RequestBuilder.Post(GetUrl(urlTemplate, urlVariables));
            return SetDefault(result);
        }

        /// <summary>
        /// put REST
        /// </summary>
        /// <param name="urlTemplate"></param>
        /// <param name="urlVariables"></param>
        /// <returns></returns>
        public Request Put(string urlTemplate, params object[] urlVariables)
        {
            var result = RequestBuilder.Put(GetUrl(urlTemplate, urlVariables));
            return SetDefault(result);
        }

        /// <summary>
        /// delete REST
        /// </summary>
        /// <param name="urlTemplate"></param>
        /// <param name="urlVariables"></param>
        /// <returns></returns>
        public Request Delete(string urlTemplate, params object[] urlVariables)
        {
            var result = RequestBuilder.Delete(GetUrl(urlTemplate, urlVariables));
            return SetDefault(result);
        }

        /// <summary>
        /// 安心账户验证标识
        /// </summary>
        public static string UserIdEnc { get; set; }
        /// <summary>
        /// 安心账户验证码
        /// </summary>
        public static string Token { get; set; }


        private string GetUrl(string urlTemplate, params object[] urlVariables)
        {
            var sb = new StringBuilder();
            if (_withoutUserIdEnc)
            {
                sb.Append(BaseUrlWithoutUserId);
            }
            else
            {
                // BaseUrl is used as a format string taking UserIdEnc; if UserIdEnc is null,
                // nothing is inserted and B/{0} becomes B/, leaving an empty segment before the
                // template.
                sb.AppendFormat(BaseUrl, UserIdEnc);
            }
            // Template variables are formatted in without URL encoding, and a literal brace in a
            // template must be doubled or formatting throws.
            sb.AppendFormat(urlTemplate, urlVariables);

            var result = sb.ToString();
            if (result.IsNotNullOrEmpty())
            {
                // The replacement covers the whole URL, base included; for example, a code a+b
                // passed to /checks/{0} ends up as /checks/a%2Bb.
                result = result.Replace("+", "%2B"); // 特殊符号打断 ASP.NET REST 方式处理
            }
            return result;
        }

        private Request SetDefault(Request request)
        {
            // These two headers are added to every request, even when token headers are off.
            request.Header("X-ClientVersion", SysHelper.VersionNumber);
            request.Header("X-ClientType", "win");

            if (!_withoutToken)
            {
                request.Header("X-Token", Token);
                // UTC time with milliseconds and a literal Z, in ISO 8601 form.
                var timestamp = DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
                var nonce = Guid.NewGuid().ToString();
                // new Uri needs an absolute URL and throws UriFormatException otherwise.
                // AbsolutePath excludes the host and the query string, so query values and
                // parameters added after this call are not covered by the signature.
                var uri = new Uri(request.Url);
                var path = uri.AbsolutePath;
                var encoding = Encoding.UTF8;
                // The message is the timestamp, then the nonce, then the path, joined without
                // separators and encoded as UTF-8; changing the order or encoding changes every
                // signature.
                var bytes1 = encoding.GetBytes(timestamp + nonce + path);
                var bytes2 = encoding.GetBytes(CoFuncHelper.SOAPrivateKey);
                var mAC = new System.Security.Cryptography.HMACSHA1
                {
                    Key = bytes2
                };
                // HMAC-SHA1 yields 20 bytes, which the loop below turns into 40 hex digits.
                var hash = mAC.ComputeHash(bytes1);
                var sb = string.Empty;
                for (int i = 0; i < hash.Length; i++)
                {
                    var t = System.Convert.ToString(hash[i], 16);
                    // Convert.ToString(byte, 16) drops leading zeros, so single digits are padded:
                    // byte 10 gives a, padded to 0a, then upper-cased to 0A.
                    if (t.Length == 1)
                    {
                        t = "0" + t;
                    }
                    sb += t;
                }
                sb = sb.ToUpper();
                request.Header("X-TIMESTAMP", timestamp);
                request.Header("X-NONCE", nonce);
                request.Header("X-SIGN", sb);
                // The language header is sent only in this signed branch; any environment other
                // than JaJP gets zh_CN.
                request.Header("accept-language", LanguageReader.Enviroment == LanguageEnvironment.JaJP ? "ja_JP" : "zh_CN");
            }
            return request;
        }

        /// <summary>
        /// 获取安心接口地址
        /// </summary>
        public virtual string BaseUrlWithoutUserId
        {
            get { return _baseUrlWithoutUserId; }
        }

        /// <summary>
        /// 获取安心接口地址
        /// </summary>
        public virtual string BaseUrl
        {
            get { return _baseUrl; }
        }
    }
}
