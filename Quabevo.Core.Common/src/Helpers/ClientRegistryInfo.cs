using System;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// The client's installation settings as kept in the registry and in its backup file.
    /// </summary>
    public class ClientRegistryInfo
    {
        public string QuabevoPath { get; set; }

        public string ClientId { get; set; }

        public string InstalledPersonalPath { get; set; }

        public DateTime InstalledTime { get; set; }

        public string PreviewVersion { get; set; }

        public string RootPath { get; set; }

        public string SourceMark { get; set; }

        public string Version { get; set; }

        public string VersionType { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
