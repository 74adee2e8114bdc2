namespace Quabevo.Module.Interface.ReturnedInfo.ViewModels
{
    /// <summary>
    /// 只读查看退货单。
    /// </summary>
    public interface IOnlyReadReturnedBillDetailViewModel : IReadReturnedBillDetailViewModel
    {
    }
}
