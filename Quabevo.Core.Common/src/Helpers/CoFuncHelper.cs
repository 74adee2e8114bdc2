using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// Values shared by the calls to the client's services.
    /// </summary>
    public static class CoFuncHelper
    {
        /// <summary>
        /// The key the client shares with its services: the HMAC-SHA1 key of the X-SIGN request
        /// header and the seed of the login tokens. It is read with the service addresses
        /// (SoaPrivateKey in SiteSetting.xml); without it the key is empty.
        /// </summary>
        public static string SOAPrivateKey
        {
            get { return QuabevoWebApiUrl.SoaPrivateKey; }
        }
    }
}
