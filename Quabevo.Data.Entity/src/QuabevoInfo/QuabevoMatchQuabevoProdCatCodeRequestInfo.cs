/*
 * Builds a GET to /category from a logon name, product name, member id and user id. Token data is
 * added first, keyed by loginName. The four values then go into the query string, followed by
 * AddQueryStringDataForGet. Request is overridden so every call passes a fixed timeout.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoMatchQuabevoProdCatCodeRequestInfo : QuabevoSoaOldRequestInfoBase
    {
        private QuabevoMatchQuabevoProdCatCodeRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Get; }
        }

        protected override string UrlPart
        {
            get { return "/category"; }
        }

        public static QuabevoMatchQuabevoProdCatCodeRequestInfo New(string loginName, string prodName
            , long memberId, long userId)
        {
            var request = new QuabevoMatchQuabevoProdCatCodeRequestInfo();

            // loginName is used twice: here to add the token, and again below as logonUserName.
            request.AddQueryStringDataToken(loginName);

            request.QueryStringData.Set("logonUserName", loginName);
            request.QueryStringData.Set("keyword", prodName);
            request.QueryStringData.Set("memberId", memberId.ToString());
            request.QueryStringData.Set("userId", userId.ToString());

            request.AddQueryStringDataForGet();

            return request;
        }
        
        /// <summary>
        /// Forwards to the base Request, passing 10000 as the timeout argument.
        /// </summary>
        public override TResult Request<TResult>()
        {
            return base.Request<TResult>(10000);
        }
    }
}
