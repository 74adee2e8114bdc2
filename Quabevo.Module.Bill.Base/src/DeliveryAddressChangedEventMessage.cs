namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// 送货地址发生变化的消息事件
    /// </summary>
    public class DeliveryAddressChangedEventMessage
    {
    }
}
