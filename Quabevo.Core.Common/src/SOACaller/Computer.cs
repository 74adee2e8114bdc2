using System;
using System.Linq;
using System.Net.NetworkInformation;
using Quabevo.Core.Common.Helpers;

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

        /// <summary>
        /// The physical address of the first working network card that is no loopback, as
        /// "00-1A-2B-3C-4D-5E"; empty when there is none.
        /// </summary>
        public static string MacAddress
        {
            get
            {
                try
                {
                    var nic = NetworkInterface.GetAllNetworkInterfaces()
                        .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        .Select(n => n.GetPhysicalAddress().GetAddressBytes())
                        .FirstOrDefault(b => b.Length > 0);
                    return nic == null ? string.Empty : BitConverter.ToString(nic);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The OEM (distribution) mark the installer stores beside the client settings; empty when
        /// none was written.
        /// </summary>
        public static string OEMInfo
        {
            get { return SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("OEMInfo"); }
        }

        public static string ComputerName
        {
            get { return SysHelper.ComputerName; }
        }

        public static string ClientVersionNumber
        {
            get { return SysHelper.VersionNumber; }
        }

        public static string OSProductName
        {
            get { return SysHelper.OSProductName; }
        }
    }
}
