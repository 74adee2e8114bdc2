/*
 * Outcomes of a transfer task, where IoError is 0 and Success is 3.
 */
namespace Quabevo.Data.Entity.QuabevoInfo
{
    public enum BreakPointTaskResult{
        IoError=0,
        Error,
        Cancel,
        Success,
        /// <summary>
        /// 已准备好，尚未开始传输
        /// </summary>
        IsPrepare = 4
    }

}
