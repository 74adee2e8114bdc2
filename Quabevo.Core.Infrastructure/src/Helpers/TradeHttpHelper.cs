/*
 * Calls a trade web API under the abizclient/ path of a configured host, appending a login query
 * string to each request and reading JSON replies into result objects. SetUserInfo must be called
 * first, because Request and Post return default(TResult) while the stored login name is empty.
 * Each call makes a fresh GUID random number and passes it, with the login name, to GetLoginToke.
 * Any failure, including a reply with recFlag "1", is swallowed, and callers see it only as
 * default(TResult).
 */
using System;
using System.Collections.Generic;
using System.Net;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Infrastructure.Helpers
{
    public static class TradeHttpHelper
    {
        static TradeHttpHelper()
        {
            // The static constructor runs once before first use, and this connection limit applies
            // to all HTTP calls in the application domain, not only to this class.
            ServicePointManager.DefaultConnectionLimit = 10;

            _abizclient = QuabevoWebApiUrl.TradeHostSite + "abizclient/";

            // GetLoginToke has a public setter, so callers may replace it. This default's output
            // starts with '?', so the URLs it is appended to must not already carry a query
            // string.
            GetLoginToke += (acLogUserName, acRandomNum) =>
            {
                return string.Format("?acLogUserName={0}&acRandomNum={1}&acToken={2}", acLogUserName, acRandomNum, HttpHelper.CreateToken(acLogUserName, acRandomNum));
            };
        }
        

        private static string _abizclient;
        private static string _loginName;

        public static Func<string, string, string> GetLoginToke { get; set; }


        /// <summary>
        /// Returns the same '?'-prefixed string that Request and Post append, using whatever
        /// GetLoginToke holds, and does not check that a login name is set.
        /// </summary>
        public static string Gettoken()
        {
            var acRandomNum = Guid.NewGuid().ToString();

            string param = GetLoginToke(_loginName, acRandomNum);

            return param;
        }

        public static void SetUserInfo(string loginName)
        {
            _loginName = loginName;
        }

        public static bool checkUserInfo()
        {
            if (!string.IsNullOrEmpty(_loginName))
            {
                return true;
            }
            return false;
        }

        public static void ClearUserInfo()
        {
            // Empty rather than null, but both make checkUserInfo return false.
            _loginName = "";
        }

        /// <summary>
        /// 测试示例
        /// </summary>
        public static TResult TestGet<TResult>()
            where TResult :TradeResultBase
        {
            var url = _abizclient + "product/";
            return Request<TResult>(url, 0);
        }

        /// <summary>
        /// 测试示例
        /// </summary>
        public static TResult TestPost<T, TResult>(T infos)
            where TResult :TradeResultBase
        {
            var url = _abizclient + "product/";
            return Post<T, TResult>(infos, url, 0);
        }

        /// <summary>
        /// 获取所有未读消息
        /// </summary>
        public static TResult GetNoReadMessages<TResult>()
            where TResult : TradeResultBase
        {
            var url = _abizclient + "supplyResource/messagebox/getnoreadmessages/";
            return Request<TResult>(url, 0);
        }

        /// <summary>
        /// 获取登陆Token参数
        /// </summary>
        /// <returns></returns>

        public static string GetUrlParam()
        {
            var acRandomNum = Guid.NewGuid().ToString();

            // Unlike Gettoken, this bypasses GetLoginToke and has no leading '?', so it fits after
            // '&' or an existing '?'.
            string param = string.Format("acLogUserName={0}&acRandomNum={1}&acToken={2}", _loginName, acRandomNum, HttpHelper.CreateToken(_loginName, acRandomNum));

            return param;
        }

        /// <summary>
        /// post请求(UTF-8)
        /// </summary>
        /// <returns></returns>
        private static TResult Post<T, TResult>(T info, string url, int timeOut = 0)
            where TResult : TradeResultBase
        {
            try
            {
                if (!checkUserInfo()) return default(TResult);

                var acRandomNum = Guid.NewGuid().ToString();

                // For example, .../savesubscription.json/ becomes
                // .../savesubscription.json/?acLogUserName=...&acRandomNum=...&acToken=...
                url += GetLoginToke(_loginName, acRandomNum);
                var jsonstr = Newtonsoft.Json.JsonConvert.SerializeObject(info);

                string ret = HttpHelper.UpLoadDataString(url, jsonstr, timeOut);

                TResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<TResult>(ret);

                // recFlag "1" marks a server-side failure. Throwing here sends control to the
                // catch below, so recMsg is dropped and the caller gets only default(TResult).
                if (result.recFlag == "1")
                {
                    throw new Exception(result.recMsg);
                }

                return result;

            }
            catch (Exception)
            {
                return default(TResult);
            }



        }

        private static TResult Request<TResult>(string url, int timeout = 0)
            where TResult : TradeResultBase
        {
            try
            {
                if (!checkUserInfo()) return default(TResult);

                var acRandomNum = Guid.NewGuid().ToString();

                url += GetLoginToke(_loginName, acRandomNum);
                string ret= HttpHelper.DownloadDataString(url, timeout);

                TResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<TResult>(ret);

                if (result.recFlag == "1")
                {
                    throw new Exception(result.recMsg);
                }

                return result;

            }
            catch (Exception)
            {
                return default(TResult);
            }
        }


        #region 공급 관련

        public static bool JudgeSubscriptioninfo()
        {
            var url = _abizclient + "supplyResource/judgesubscriptioninfo/";
            var res = Request<TradeResultJudgeSubscriptioninfo>(url);
            // Only the literal "Y" counts as subscribed, and a failed call gives false.
            return res != null && res.Data == "Y";  
        }

        public static List<T> GetSubscription<T>()
        {
            var url = _abizclient + "supplyResource/getsubscription/";
            var res = Request<TradeResultGetSubscription>(url);
            // Data holds JSON text that is deserialized a second time into List<T>. A failed
            // request gives null, not an empty list.
            return res == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(res.Data);            
        }

        public static bool SaveSubscription(object infos)
        {
            var url = _abizclient + "supplyResource/savesubscription.json/";
            var res = Post<object, TradeResultSaveSubscription>(infos, url);
            // Post already turns recFlag "1" into null, so this also requires the explicit flag
            // "0".
            return res != null && res.recFlag == "0";
        }

        #endregion
    }
}
