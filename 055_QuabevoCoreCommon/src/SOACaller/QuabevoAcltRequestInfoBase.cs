namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Base of the requests to the client (Aclt) service. A subclass that talks to another
    /// service overrides BaseUrl.
    /// </summary>
    public abstract class QuabevoAcltRequestInfoBase
    {
        protected QuabevoAcltRequestInfoBase()
        {
        }

        protected virtual string BaseUrl
        {
            get { return QuabevoWebApiUrl.AcltUri; }
        }
    }
}
