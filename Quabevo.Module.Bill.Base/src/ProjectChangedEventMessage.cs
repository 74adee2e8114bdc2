namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// 项目发生变化的消息事件
    /// </summary>
    public class ProjectChangedEventMessage
    {
    }
}
