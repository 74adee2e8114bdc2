/*
 * Builds a GET to /client_evaluate. It adds token data with a null name, then num, then
 * AddQueryStringDataForGet.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
	public class QuabevoClientGetEvaluateRequestInfo : QuabevoSoaOldRequestInfoBase
	{
		private QuabevoClientGetEvaluateRequestInfo()
		{ }

		public override HttpMethod HttpMethod { get { return HttpMethod.Get; } }

		protected override string UrlPart { get { return "/client_evaluate"; } }

		public static QuabevoClientGetEvaluateRequestInfo New(int num)
		{
			var request = new QuabevoClientGetEvaluateRequestInfo();
			request.AddQueryStringDataToken(null);
            request.QueryStringData.Set("num", num.ToString());

			// Runs after the token and num entries are already in QueryStringData.
			request.AddQueryStringDataForGet();

			return request;
		}
	}
}
