/*
 * Defines two check severities backed by int: Warning as 0 and Error as 1.
 */
namespace Quabevo.Tool.DataRepair.Specific
{
    /// <summary>
    /// 检查级别
    /// </summary>
    public enum CheckLevel : int
    {
        Warning = 0,
        Error = 1
    }
}
