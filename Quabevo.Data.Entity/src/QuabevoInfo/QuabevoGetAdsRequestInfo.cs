/*
 * Builds a GET to /client_ads that takes no caller input. Query data comes only from
 * AddQueryStringDataCw, followed by AddQueryStringDataForGet.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
	public class QuabevoGetAdsRequestInfo : QuabevoSoaOldRequestInfoBase
	{
		private QuabevoGetAdsRequestInfo()
		{ }

		public override HttpMethod HttpMethod
		{
			get { return HttpMethod.Get; }
		}

		protected override string UrlPart
		{
			get { return "/client_ads"; }
		}

		public static QuabevoGetAdsRequestInfo New()
		{
			var request = new QuabevoGetAdsRequestInfo();

			request.AddQueryStringDataCw();
			request.AddQueryStringDataForGet();

			return request;
		}
	}
}
