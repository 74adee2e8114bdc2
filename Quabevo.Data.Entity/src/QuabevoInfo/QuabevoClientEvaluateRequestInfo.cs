/*
 * Builds a POST to /client_evaluate. Query data is added through AddQueryStringDataForPost with
 * "admin", then the entity is added through AddFomDataCollJson_.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
	public class QuabevoClientEvaluateRequestInfo : QuabevoSoaOldRequestInfoBase
	{
		private QuabevoClientEvaluateRequestInfo()
		{ }

		public override HttpMethod HttpMethod
		{
			get { return HttpMethod.Post; }
		}

		protected override string UrlPart
		{
			get { return "/client_evaluate"; }
		}

		public static QuabevoClientEvaluateRequestInfo New<T>(T entity)
		{
			var request = new QuabevoClientEvaluateRequestInfo();

			request.AddQueryStringDataForPost("admin");
			request.AddFomDataCollJson_(entity);

			return request;
		}
	}
}
