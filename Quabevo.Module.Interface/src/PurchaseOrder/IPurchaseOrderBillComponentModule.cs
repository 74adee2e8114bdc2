namespace Quabevo.Module.Interface.PurchaseOrder
{
    /// <summary>
    /// 订购模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IPurchaseOrderBillComponentModule
    {
    }
}
