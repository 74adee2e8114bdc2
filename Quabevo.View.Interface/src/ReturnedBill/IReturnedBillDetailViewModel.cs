namespace Quabevo.View.Interface.ReturnedBill
{
    /// <summary>
    /// 退料编辑接口
    /// </summary>
    public interface IReturnedBillDetailViewModel : Core.ViewModelComponent.Interfaces.IDetailViewModel
    {

        /// <summary>
        /// 批量退料
        /// </summary>
        void BatchReturnProdsFromReceiverBill();
    }
}
