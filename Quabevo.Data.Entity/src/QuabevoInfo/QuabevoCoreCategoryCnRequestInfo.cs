using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    /// <summary>
    /// The portal's product categories changed after the given time (all of them for an empty
    /// time); the reply is a list of CoreCategoryCnInfo.
    /// </summary>
    public class QuabevoCoreCategoryCnRequestInfo : QuabevoSoaOldRequestInfoBase
    {
        private QuabevoCoreCategoryCnRequestInfo()
        { }

        public override HttpMethod HttpMethod
        {
            get { return HttpMethod.Get; }
        }

        protected override string UrlPart
        {
            get { return "/category/list"; }
        }

        public static QuabevoCoreCategoryCnRequestInfo New(string lastUpdateTime)
        {
            var request = new QuabevoCoreCategoryCnRequestInfo();

            request.AddQueryStringDataToken();
            request.QueryStringData.Set("lastUpdateTime", lastUpdateTime ?? string.Empty);

            request.AddQueryStringDataForGet();

            return request;
        }
    }
}
