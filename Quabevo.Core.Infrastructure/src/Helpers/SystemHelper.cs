using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.ViewModelComponent.Special;

namespace Quabevo.Core.Infrastructure.Helpers
{
    /// <summary>
    /// Checks of the local disk for the automatic data backup.
    /// </summary>
    public static class SystemHelper
    {
        /// <summary>
        /// The CRC-32 of a file's bytes, as the server compares it after an upload.
        /// </summary>
        public static long GetCrcCodeFromFile(string filePath)
        {
            return (long)CRC.GetCRC32(File.ReadAllBytes(filePath));
        }

        /// <summary>
        /// Whether a file can be written in the folder: a probe file is written and deleted.
        /// </summary>
        public static bool CheckCanWrite(string folder)
        {
            try
            {
                var probe = Path.Combine(folder, "access");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The automatic backup folder from the settings; the desktop while none is set.
        /// </summary>
        public static string GetAutoBackupFolder()
        {
            var folder = AppSetting.LoadData().AutoBackupFolder;
            return string.IsNullOrEmpty(folder) ? UrlHelper.DesktopPath : folder;
        }

        /// <summary>
        /// Whether the drive of the automatic backup folder has at least the given free bytes.
        /// </summary>
        public static bool CheckAutoBackupDiskVolume(long size)
        {
            try
            {
                return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(GetAutoBackupFolder()))).AvailableFreeSpace >= size;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The drives that are ready for use (Name is the root, e.g. "D:\").
        /// </summary>
        public static List<DriveInfo> GetAvailableDrivers()
        {
            return DriveInfo.GetDrives().Where(x => x.IsReady).ToList();
        }
    }
}
