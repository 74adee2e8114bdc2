/*
 * Loads the client's configuration from two copies and keeps them in step: values under the
 * current user's registry key, and a RegistryInfo.txt file in the local app-data folder.
 * GetClientRegistryInfo reads both copies, picks one and stores it in the static RegistryInfo
 * field. It then pushes the version, client id and source mark into SysHelper and Computer before
 * initialising the URL helpers, so it has to run before code that depends on those values. When
 * one copy is missing, it is rebuilt from the other through SaveClientRegistryInfo or
 * SaveRegistryInfoInFile. Both save methods read the static field, so they must run after it is
 * set. CheckResistryExist is separate and only logs why the client key can't be opened.
 */
using Quabevo.Core.Common.SOACaller;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Quabevo.Core.Common.Helpers
{
    public class RegistryHelper
    {
        /// <summary>
        /// Holds the configuration chosen by GetClientRegistryInfo. It stays null until that method
        /// returns true, and the save methods read from it.
        /// </summary>
        public static ClientRegistryInfo RegistryInfo;

        /// <summary>
        /// Returns false and logs only when neither copy could be read. Otherwise it returns true
        /// after the shared state below has been set.
        /// </summary>
        public static bool GetClientRegistryInfo()
        {
            var registryInfo = GetClientRegistryInfoFromRegistry();
            var registryInfoInFile = GetClientRegistryInfoInFile();

            if (registryInfo == null && registryInfoInFile == null)
            {
                QuabevoLogInfo.New("RegistryInfo为空!").Request();
                return false;
            }

            bool isNeedWriteInFileAndRigistry = false;
            if (registryInfo == null)
            {
                // A missing registry copy is restored from the file and flagged, so that a log
                // entry is written at the end.
                RegistryInfo = registryInfoInFile;
                isNeedWriteInFileAndRigistry = true;
                SaveClientRegistryInfo();
            }
            else if (registryInfoInFile == null)
            {
                // A missing file copy is rebuilt from the registry values.
                RegistryInfo = registryInfo;
                SaveRegistryInfoInFile();
            }
            else
            {
                // When both copies exist, the later UpdateTime wins and ties go to the registry
                // copy; neither copy is rewritten. An UpdateTime that failed to parse is
                // DateTime.MinValue, so that copy loses to any copy with a readable time.
                RegistryInfo = registryInfoInFile.UpdateTime > registryInfo.UpdateTime ? registryInfoInFile : registryInfo;
            }

            SysHelper.VersionNumber = RegistryInfo.Version;
            SysHelper.VersionType = RegistryInfo.VersionType;
            Computer.ClientId = RegistryInfo.ClientId;
            Computer.SourceMark = RegistryInfo.SourceMark;
            // Only the exact lowercase string "alpha" marks an alpha build.
            Computer.IsAlpha = RegistryInfo.VersionType == "alpha";

            // These initialisers run only on success, after the values above have been assigned.
            UrlHelper.InitPropValue();
            QuabevoWebApiUrl.Init();

            // The flag is set only in the branch where the registry copy was missing.
            if (isNeedWriteInFileAndRigistry)
            {
                QuabevoLogInfo.New("正常:将注册表中的Abiz客户端配置备份到文件中").Request();
            }

            return true;
        }

        /// <summary>
        /// Each value is read from the current user's client key through SysHelper. Null comes back
        /// only if a read outside the two date parses throws. A date that fails to parse becomes
        /// DateTime.MinValue instead.
        /// </summary>
        private static ClientRegistryInfo GetClientRegistryInfoFromRegistry()
        {
            try
            {
                ClientRegistryInfo clientRegistryInfo = new ClientRegistryInfo();
                clientRegistryInfo.QuabevoPath = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("QuabevoPath");
                clientRegistryInfo.ClientId = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("ClientId");
                clientRegistryInfo.InstalledPersonalPath = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("InstalledPersonalPath");
                try
                {
                    clientRegistryInfo.InstalledTime = DateTime.Parse(SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("InstalledTime"));
                }
                catch (Exception)
                {
                    clientRegistryInfo.InstalledTime = DateTime.MinValue;
                }
                clientRegistryInfo.PreviewVersion = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("PreviewVersion");
                clientRegistryInfo.RootPath = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("RootPath");
                clientRegistryInfo.SourceMark = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("SourceMark");
                clientRegistryInfo.Version = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("Version");
                clientRegistryInfo.VersionType = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("VersionType");
                try
                {
                    clientRegistryInfo.UpdateTime = DateTime.Parse(SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("UpdateTime"));
                }
                catch (Exception)
                {
                    clientRegistryInfo.UpdateTime = DateTime.MinValue;
                }
                return clientRegistryInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns null when the file doesn't exist or can't be read. A key absent from the file
        /// yields an empty string, and an absent or malformed date yields DateTime.MinValue.
        /// </summary>
        private static ClientRegistryInfo GetClientRegistryInfoInFile()
        {
            try
            {
                var registryFilePath = Path.Combine(UrlHelper.AppDataLocalPath, "RegistryInfo.txt");
                if (!File.Exists(registryFilePath))
                {
                    return null;
                }
                var contents = File.ReadAllText(registryFilePath);
                ClientRegistryInfo clientRegistryInfo = new ClientRegistryInfo();
                clientRegistryInfo.QuabevoPath = GetMatchValue(contents, "QuabevoPath");
                clientRegistryInfo.ClientId = GetMatchValue(contents, "ClientId");
                clientRegistryInfo.InstalledPersonalPath = GetMatchValue(contents, "InstalledPersonalPath");
                try
                {
                    clientRegistryInfo.InstalledTime = DateTime.Parse(GetMatchValue(contents, "InstalledTime"));
                }
                catch (Exception)
                {
                    clientRegistryInfo.InstalledTime = DateTime.MinValue;
                }
                clientRegistryInfo.PreviewVersion = GetMatchValue(contents, "PreviewVersion");
                clientRegistryInfo.RootPath = GetMatchValue(contents, "RootPath");
                clientRegistryInfo.SourceMark = GetMatchValue(contents, "SourceMark");
                clientRegistryInfo.Version = GetMatchValue(contents, "Version");
                clientRegistryInfo.VersionType = GetMatchValue(contents, "VersionType");
                try
                {
                    clientRegistryInfo.UpdateTime = DateTime.Parse(GetMatchValue(contents, "UpdateTime"));
                }
                catch (Exception)
                {
                    clientRegistryInfo.UpdateTime = DateTime.MinValue;
                }
                return clientRegistryInfo;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Reads the first line of the form "Key: value". Because of Multiline, the greedy group
        /// runs to the end of that line. For "Version: 3.2.1" with key "Version" it gives "3.2.1".
        /// The pattern is anchored at the start of a line, so a key never matches the end of another
        /// key's name. For example, "Version" does not match inside "PreviewVersion", which the file
        /// writes earlier.
        /// </summary>
        private static string GetMatchValue(string contents, string key)
        {
            // With no match, group 1 is empty, so a missing key reads as an empty string rather
            // than null.
            var value = Regex.Match(contents, $"^\\s*{key}\\s*:\\s*(.*)\\s*", RegexOptions.Multiline).Groups[1].Value;
            return value;
        }
        /// <summary>
        /// Writes every field of RegistryInfo back to the registry. Dates use DateTime.ToString()
        /// with the current culture's format, unlike the fixed format used in the file. A failing
        /// write ends the method silently and leaves the later values unwritten.
        /// </summary>
        private static void SaveClientRegistryInfo()
        {
            try
            {
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("QuabevoPath", RegistryInfo.QuabevoPath);
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("ClientId", RegistryInfo.ClientId);
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("InstalledPersonalPath", RegistryInfo.InstalledPersonalPath);
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("InstalledTime", RegistryInfo.InstalledTime.ToString());
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("PreviewVersion", RegistryInfo.PreviewVersion);
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("RootPath", RegistryInfo.RootPath);
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("SourceMark", RegistryInfo.SourceMark);
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("Version", RegistryInfo.Version);
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("VersionType", RegistryInfo.VersionType);
                SysHelper.SetRegistryCurrentUserOfQuabevoClientValue("UpdateTime", RegistryInfo.UpdateTime.ToString());
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Rewrites the whole file: a header line, then one "Key: value" line per field in the form
        /// GetMatchValue parses. Dates use the fixed yyyy-MM-dd HH:mm:ss format so that
        /// DateTime.Parse can read them back. Errors are swallowed.
        /// </summary>
        private static void SaveRegistryInfoInFile()
        {
            try
            {
                var registryFilePath = Path.Combine(UrlHelper.AppDataLocalPath, "RegistryInfo.txt");
                var values = new List<string>();
                values.Add("[QUABEVO_CLIENT_REGISTRY_INFO]");
                values.Add($"{"QuabevoPath"}: {RegistryInfo.QuabevoPath}");
                values.Add($"{"ClientId"}: {RegistryInfo.ClientId}");
                values.Add($"{"InstalledPersonalPath"}: {RegistryInfo.InstalledPersonalPath}");
                values.Add($"{"InstalledTime"}: {RegistryInfo.InstalledTime.ToString("yyyy-MM-dd HH:mm:ss")}");
                values.Add($"{"PreviewVersion"}: {RegistryInfo.PreviewVersion}");
                values.Add($"{"RootPath"}: {RegistryInfo.RootPath}");
                values.Add($"{"SourceMark"}: {RegistryInfo.SourceMark}");
                values.Add($"{"Version"}: {RegistryInfo.Version}");
                values.Add($"{"VersionType"}: {RegistryInfo.VersionType}");
                values.Add($"{"UpdateTime"}: {RegistryInfo.UpdateTime.ToString("yyyy-MM-dd HH:mm:ss")}");
                File.WriteAllLines(registryFilePath, values);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Opens the client key for writing under the current user and returns quietly if that
        /// works. Otherwise it tries the same key under the local machine and logs one of two
        /// messages, depending on whether it could be opened there. Any exception, such as denied
        /// write access, is swallowed without logging.
        /// </summary>
        public static void CheckResistryExist()
        {
            try
            {
                var currentUser = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Quabevo\Client", true);
                if (currentUser != null)
                {
                    return;
                }
                var localMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Quabevo\Client", true);
                if (localMachine == null)
                {
                    QuabevoLogInfo.New("注册表Abiz/Client没有写入权限！").Request();
                }
                else
                {
                    QuabevoLogInfo.New("注册表Abiz/Client丢失！").Request();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
