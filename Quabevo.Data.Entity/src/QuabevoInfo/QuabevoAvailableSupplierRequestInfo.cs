/*
 * Builds a supplier keyword search request. Its Url is composed in full here instead of from
 * UrlPart, and its Get downloads and deserializes the reply itself. New is the only way to create
 * an instance and the only place KeyWord is set. Request passes a fixed timeout of 10000 to
 * base.Request.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoAvailableSupplierRequestInfo : Quabevo.Core.Common.SOACaller.QuabevoSoaOldRequestInfoBase
    {
        public string KeyWord { get; private set; }

        private QuabevoAvailableSupplierRequestInfo()
        {

        }

        public override Quabevo.Core.Common.SOACaller.HttpMethod HttpMethod
        {
            get 
            {
                return Quabevo.Core.Common.SOACaller.HttpMethod.Get;
            }
        }

        public override string Url
        {
            get 
            {
                // The keyword is URL-encoded as GB2312, not UTF-8, and then appended as the word
                // parameter. The other query values are fixed.
                return Quabevo.Core.Common.SOACaller.QuabevoWebApiUrl.TradeVOHostSite + "abizclient/supplyResource/supplier/search/fix?subaction=hunt"
                                                        + "&style=b&mode=and&code=0&order=0&comProvince=nolimit&word=" 
                                                        + HttpUtility.Helper.UrlEncodeHelper.UrlEncode(KeyWord, System.Text.Encoding.GetEncoding("GB2312"));
                
            }
        }

        public static QuabevoAvailableSupplierRequestInfo New(string keyWord)
        {
            QuabevoAvailableSupplierRequestInfo requestInfo = new QuabevoAvailableSupplierRequestInfo();
            requestInfo.KeyWord = keyWord;

            return requestInfo;
        }

        protected override TResult Get<TResult>(int timeout = 0)
        {
            try
            {
                string jsonStr = Quabevo.Core.Common.SOACaller.SOACaller20.DownloadString(this.Url, timeout);
                TResult response = Quabevo.Core.Common.SOACaller.JsonConvertHelper.DeserializeObject<TResult>(jsonStr);

                return response;
            }
            catch (System.Exception)
            {
                
                // Any failure in the download or in deserialization is swallowed and returns
                // default(TResult), which is null for reference types, so callers must test the
                // result.
                return default(TResult);
            }
        }

        protected override string UrlPart
        {
            get 
            {
                return "";
            }
        }


        public override TResult Request<TResult>()
        {
            return base.Request<TResult>(timeout:10000);
        }
    }
}
