/*
 * Lets code read or set the bill number on any implementing message type.
 */
namespace Quabevo.Data.Entity.Home
{
    public interface IMessageCenterInfo
    {
        string BillNo { get; set; }
    }
}
