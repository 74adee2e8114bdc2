namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 代办项目变化通知
    /// </summary>
    public class ProjectChangedEventMessage
    {
        
    }
}
