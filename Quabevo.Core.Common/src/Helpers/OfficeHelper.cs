/*
 * Finds the installed executable of an Office application through the Windows "App Paths" registry
 * entries and returns the major part of its file version. GetCurrentOfficeComponentVersion picks
 * the component. GetOfficeComponentPath turns it into an executable name and reads that key's
 * default value, first under the current user and then under the local machine. GetVersionFromPath
 * reads the version from the file. Failures along the way are swallowed, so callers get 0 rather
 * than an exception when a component can't be found.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;

namespace Quabevo.Core.Common.Helpers
{
    public class OfficeHelper
    {
        /// <summary>
        /// A value outside the four handled cases leaves the path empty, which GetVersionFromPath
        /// turns into 0.
        /// </summary>
        public static int GetCurrentOfficeComponentVersion(OfficeComponent _component)
        {
            var path = String.Empty;
            switch (_component)
            {
                case OfficeComponent.Word:
                    path = GetOfficeComponentPath(OfficeComponent.Word);
                    break;
                case OfficeComponent.Excel:
                    path = GetOfficeComponentPath(OfficeComponent.Excel);
                    break;
                case OfficeComponent.PowerPoint:
                    path = GetOfficeComponentPath(OfficeComponent.PowerPoint);
                    break;
                case OfficeComponent.Outlook:
                    path = GetOfficeComponentPath(OfficeComponent.Outlook);
                    break;
            }

            return GetVersionFromPath(path);
        }

        private static string GetOfficeComponentPath(OfficeComponent _component)
        {
            var path = String.Empty;
            var value = String.Empty;
            switch (_component)
            {
                case OfficeComponent.Word:
                    value = "WINWORD.EXE";
                    break;
                case OfficeComponent.Excel:
                    value = "EXCEL.EXE";
                    break;
                case OfficeComponent.PowerPoint:
                    value = "POWERPNT.EXE";
                    break;
                case OfficeComponent.Outlook:
                    value = "OUTLOOK.EXE";
                    break;
            }

            var registryKey = Registry.CurrentUser;
            try
            {
                // The key is opened read-only, and its unnamed default value holds the executable
                // path. If the key exists but has no default value, ToString throws. The catch
                // then leaves path empty, and the local machine is tried next.
                registryKey = registryKey.OpenSubKey(
                    $@"{@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths"}\{value}",
                    false);
                if (registryKey != null)
                {
                    path = registryKey.GetValue(String.Empty).ToString();
                }
            }
            catch (Exception ex)
            {
            }

            registryKey = Registry.LocalMachine;
            // The local-machine key is read only when the per-user entry gave nothing.
            if (String.IsNullOrEmpty(path))
            {
                try
                {
                    registryKey = registryKey.OpenSubKey(
                        $@"{@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths"}\{value}",
                        false);
                    if (registryKey != null)
                    {
                        path = registryKey.GetValue(String.Empty).ToString();
                    }
                }
                catch (Exception ex)
                {
                }
            }

            if (registryKey != null)
            {
                registryKey.Close();
            }

            return path;
        }

        private static int GetVersionFromPath(string _path)
        {
            int majorVersion = 0;
            // An empty or missing path makes File.Exists false, so the result stays 0.
            if (File.Exists(_path))
            {
                try
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(_path);
                    // Only the major part is kept. For example, a file version 16.0.5000.1000
                    // gives 16.
                    majorVersion = fvi.FileMajorPart;
                }
                catch (Exception)
                {
                }
            }

            return majorVersion;
        }
    }
}
