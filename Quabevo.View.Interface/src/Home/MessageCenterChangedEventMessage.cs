/*
 * Empty marker message; only its type signals a message-center update.
 */
namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 消息中心更新事件
    /// </summary>
    public class MessageCenterChangedEventMessage
    {
        public MessageCenterChangedEventMessage()
        {

        }
    }
}
