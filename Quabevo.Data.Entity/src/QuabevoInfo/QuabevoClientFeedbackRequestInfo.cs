/*
 * Builds a POST to /client_feedback. Query data is added through AddQueryStringDataForPost with
 * "admin", then the given entity is added through AddFomDataCollJson_.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
	public class QuabevoClientFeedbackRequestInfo : QuabevoSoaOldRequestInfoBase
	{
		private QuabevoClientFeedbackRequestInfo()
		{ }

		public override HttpMethod HttpMethod
		{
			get { return HttpMethod.Post; }
		}

		protected override string UrlPart
		{
			get { return "/client_feedback"; }
		}

		public static QuabevoClientFeedbackRequestInfo New<T>(T entity)
		{
			var request = new QuabevoClientFeedbackRequestInfo();

			request.AddQueryStringDataForPost("admin");
			request.AddFomDataCollJson_(entity);

			return request;
		}
	}
}
