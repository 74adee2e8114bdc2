/*
 * Empty marker message; only its type signals a delivery address change.
 */
namespace Quabevo.View.Interface.Home
{
    /// <summary>
    /// 地址更改事件
    /// </summary>
    public class DeliveryAddressChangedEventMessage
    {
        public DeliveryAddressChangedEventMessage()
        {

        }
    }
}
