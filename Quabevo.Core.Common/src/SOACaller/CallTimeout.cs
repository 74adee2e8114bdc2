namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Timeouts (milliseconds) that service calls pass to QuabevoWebClient.
    /// </summary>
    public static class CallTimeout
    {
        /// <summary>
        /// The timeout a request gets when it sets none (Builder.Request's default).
        /// </summary>
        public const int NormalTimeout = 300000;
    }
}
