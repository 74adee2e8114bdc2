/*
 * Describes one backup file by name, path, remarks and CRC, and works out its backup time from a
 * timestamp embedded in the file name.
 */
using System;
using System.Globalization;

namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class QuabevoBackupInfo
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }

        public DateTime BackupTime { get; set; }

        public string Remarks { get; set; }
        
        public long Crc { get; set; }

        public QuabevoBackupInfo( long crc, string fileName, string remarks)
        {
            Crc = crc;
            FileName = fileName;
            Remarks = remarks;
            // The 15 characters ending three before the end of the name must match
            // yyyyMMdd_HHmmss; a shorter, null or differently shaped name throws, the catch
            // swallows it, and BackupTime stays at its default DateTime.MinValue.
            try
            {
                //根据文件名获取备份时间
                BackupTime = DateTime.ParseExact(fileName.Substring(fileName.Length - 18, 15), "yyyyMMdd_HHmmss", CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
            }
        }
    }
}
