/*
 * Outcome of a resumable transfer task: Success, Faild or Cancel, with Success as the zero
 * default.
 */
namespace Quabevo.Core.Infrastructure
{
    /// <summary>
    /// 断点续传任务结果
    /// </summary>
    public enum BreakPointTaskResult
    {
        Success,
        Faild,
        Cancel
    }
}
