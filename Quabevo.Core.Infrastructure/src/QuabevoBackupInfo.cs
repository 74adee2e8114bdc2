/*
 * A plain data holder for one backup file record. Each property is settable and starts at zero or
 * null until filled.
 */
namespace Quabevo.Core.Infrastructure
{
    /// <summary>
    /// 服务器上前次备份的文件信息
    /// </summary>
    public class QuabevoBackupInfo
    {
        public long UserId { get; set; }

        public string LoginName { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public long Crc { get; set; }
    }
}
