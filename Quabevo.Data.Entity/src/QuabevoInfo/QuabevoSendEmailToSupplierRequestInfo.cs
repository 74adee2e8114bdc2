/*
 * Builds a POST that sends a QuabevoSoaToSupplierInfo, an Excel order upload according to its
 * path, to the inquiry endpoint. It is the only request here that overrides BaseUrl, pointing it
 * at QuabevoWebApiUrl.InquireUri. New adds the login name's query data first and the supplier info
 * through AddFomDataCollJson_ second.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoSendEmailToSupplierRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        private QuabevoSendEmailToSupplierRequestInfo()
        {

        }

        public override Quabevo.Core.Common.SOACaller.HttpMethod HttpMethod
        {
            get 
            {
                return Quabevo.Core.Common.SOACaller.HttpMethod.Post;
            }
        }

        protected override string BaseUrl
        {
            get 
            {
                return Quabevo.Core.Common.SOACaller.QuabevoWebApiUrl.InquireUri;
            }
        }

        protected override string UrlPart
        {
            get 
            {
                return "inquiry/client_upload_order_excel";
            }
        }

        public static QuabevoSendEmailToSupplierRequestInfo New(string loginName, QuabevoSendToSupplierInfo supplierInfo)
        {
            QuabevoSendEmailToSupplierRequestInfo requestInfo = new QuabevoSendEmailToSupplierRequestInfo();
            requestInfo.AddQueryStringDataForPost(loginName);
            requestInfo.AddFomDataCollJson_<QuabevoSendToSupplierInfo>(supplierInfo);

            return requestInfo;
        }
    }
}
