/*
 * Backup file operation kinds: upload, download, or fetch information.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public enum QuabevoBackupFileType
    {
        UploadFile,
        DownloadFile,
        GetInfo
    }
}
