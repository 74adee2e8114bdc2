/*
 * Builds the POST to qrcode_login/getresult. It sends a QR code's text as qr_code, together with
 * the client version read from SysHelper, and no other form fields.
 */
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
	public class QuabevoQrCodeScanRequestInfo : QuabevoAcltRequestInfoBase
	{
		private QuabevoQrCodeScanRequestInfo()
		{ }

		public override HttpMethod HttpMethod
		{
			get { return HttpMethod.Post; }
		}

		protected override string UrlPart
		{
			get { return "qrcode_login/getresult"; }
		}

		public static QuabevoQrCodeScanRequestInfo New(string qrCodeText)
		{
			var request = new QuabevoQrCodeScanRequestInfo();
			request.FormData.Set("qr_code", qrCodeText);
			request.FormData.Set("clientVersion", SysHelper.VersionNumber);

			return request;
		}
	}
}
