namespace Quabevo.Module.Interface.PurchaseRequisition
{
    /// <summary>
    /// 请购模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IPurchaseRequisitionBillComponentModule
    {
    }
}
