/*
 * Empty marker message; only its type signals a change in the scheduled-task count.
 */
namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 安排任务变化通知
    /// </summary>
    public class ScheduleCountChangedEventMessage
    {
        public ScheduleCountChangedEventMessage()
        {

        }
    }
}
