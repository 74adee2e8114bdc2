namespace Quabevo.Module.Interface.ReceiverInfo
{
    /// <summary>
    /// 收货模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IReceiverBillComponentModule
    {
    }
}
