using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Infrastructure.Helpers
{
    /// <summary>
    /// The identity of this client that the service calls send.
    /// </summary>
    public static class SOAHelper
    {
        public static string ClientId
        {
            get { return Computer.ClientId; }
        }

        public static string ClientVersionNumber
        {
            get { return Computer.ClientVersionNumber; }
        }

        public static string ComputerName
        {
            get { return Computer.ComputerName; }
        }

        public static string OSProductName
        {
            get { return Computer.OSProductName; }
        }
    }
}
