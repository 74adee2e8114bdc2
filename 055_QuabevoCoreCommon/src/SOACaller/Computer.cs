namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Identity of this client installation, filled from the stored client settings at start.
    /// </summary>
    public static class Computer
    {
        public static string ClientId { get; set; }

        public static string SourceMark { get; set; }

        /// <summary>
        /// True for an alpha (test) build of the client.
        /// </summary>
        public static bool IsAlpha { get; set; }
    }
}
