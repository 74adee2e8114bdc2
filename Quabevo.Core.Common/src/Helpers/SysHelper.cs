using System;
using System.Threading;
using Microsoft.Win32;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// Version of the running client and the values kept under the current user's
    /// HKCU\SOFTWARE\Quabevo\Client registry key.
    /// </summary>
    public static class SysHelper
    {
        private const string QuabevoClientKey = @"SOFTWARE\Quabevo\Client";

        /// <summary>
        /// The quarter a date falls in, as the reports label it: e.g. 2026-05-10 gives "2026年第2季度";
        /// the labels sort in time order.
        /// </summary>
        public static string CalcSeason(DateTime date)
        {
            return string.Format("{0}年第{1}季度", date.Year, (date.Month - 1) / 3 + 1);
        }

        public static string VersionNumber { get; set; }

        /// <summary>
        /// Release channel of the client, e.g. "alpha".
        /// </summary>
        public static string VersionType { get; set; }

        /// <summary>
        /// False until the data caches have finished loading; editing screens wait for it.
        /// </summary>
        public static bool Canmodify { get; set; }

        /// <summary>
        /// Signalled once, when the caches have loaded, and stays open for every later waiter.
        /// </summary>
        public static EventWaitHandle canmodifyWaitHanlder = new EventWaitHandle(false, EventResetMode.ManualReset);

        public static string ComputerName
        {
            get { return Environment.MachineName; }
        }

        /// <summary>
        /// The Windows product name from the registry; elsewhere the runtime's OS description.
        /// </summary>
        public static string OSProductName
        {
            get
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    var name = key?.GetValue("ProductName") as string;
                    return string.IsNullOrEmpty(name) ? Environment.OSVersion.VersionString : name;
                }
            }
        }

        /// <summary>
        /// A missing key or value gives an empty string.
        /// </summary>
        public static string GetRegistryCurrentUserOfQuabevoClientValue(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(QuabevoClientKey))
            {
                var value = key?.GetValue(name);
                return value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// Creates the key when missing and stores the value as a string.
        /// </summary>
        public static void SetRegistryCurrentUserOfQuabevoClientValue(string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(QuabevoClientKey))
            {
                key.SetValue(name, value);
            }
        }
    }
}
