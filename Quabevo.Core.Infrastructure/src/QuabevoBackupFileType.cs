/*
 * byLoginAccount is the zero default; byUserId is the other lookup key.
 */
namespace Quabevo.Core.Infrastructure
{
    /// <summary>
    /// 查询备份文件的方式
    /// </summary>
    public enum QuabevoBackupFileType
    {
        byLoginAccount,
        byUserId
    }
}
