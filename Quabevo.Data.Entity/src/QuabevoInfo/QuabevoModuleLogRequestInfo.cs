/*
 * Builds a POST to /client_module_log. Query data is added through AddQueryStringDataForPost with
 * "admin", then the entity is added through AddFomDataCollJson_.
 */
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo
{
	public class QuabevoModuleLogRequestInfo : QuabevoSoaOldRequestInfoBase
	{
		private QuabevoModuleLogRequestInfo()
		{ }

		public override HttpMethod HttpMethod
		{
			get { return HttpMethod.Post; }
		}

		protected override string UrlPart
		{
			get { return "/client_module_log"; }
		}

		public static QuabevoModuleLogRequestInfo New<T>(T entity)
		{
			var request = new QuabevoModuleLogRequestInfo();

			request.AddQueryStringDataForPost("admin");
			request.AddFomDataCollJson_(entity);

			return request;
		}
	}
}
