/*
 * Builds the POST to /supplyresouce/subscription/topn on QuabevoSoaRequestInfoBase, not the
 * QuabevoSoaOldRequestInfoBase the other requests here use. Instead of calling helper methods, New
 * writes token and userId straight into FormData. The userId goes in as its decimal text, so 42
 * becomes "42".
 */
namespace Quabevo.Data.Entity.QuabevoInfo.Soa
{
    public class QuabevoRecommendedSupplierRequestInfo : Quabevo.Core.Common.SOACaller.RequestInfoBase.QuabevoSoaRequestInfoBase
    {
        private QuabevoRecommendedSupplierRequestInfo()
        {

        }

        public override Quabevo.Core.Common.SOACaller.HttpMethod HttpMethod
        {
            get 
            {
                return Quabevo.Core.Common.SOACaller.HttpMethod.Post;
            }
        }

        protected override string UrlPart
        {
            get 
            {
                return "/supplyresouce/subscription/topn";
            }
        }

        public static QuabevoRecommendedSupplierRequestInfo New(string token, long userId)
        {
            QuabevoRecommendedSupplierRequestInfo res = new QuabevoRecommendedSupplierRequestInfo();
            res.FormData.Set("token", token);
            res.FormData.Set("userId", userId.ToString());

            return res;
        }
    }
}
