
/*
 * Request base for SOA calls whose BaseUrl comes from QuabevoWebApiUrl.SoaClientV2, with
 * everything else inherited from QuabevoAcltRequestInfoBase.
 */
namespace Quabevo.Core.Common.SOACaller.RequestInfoBase
{
    public abstract class QuabevoSoaRequestInfoBase : QuabevoAcltRequestInfoBase
    {
        protected QuabevoSoaRequestInfoBase()
        {
        }

        protected override string BaseUrl
        {
            get
            {
                return QuabevoWebApiUrl.SoaClientV2;
            }
        }
    }
}
