/*
 * Shared bill-number contract for the message center order rows.
 */
namespace Quabevo.Module.Home.ViewModels
{
    public interface IMessageCenterInfo
    {
        string BillNo { get; set; }
    }

}
