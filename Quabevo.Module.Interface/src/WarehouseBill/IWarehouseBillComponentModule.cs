namespace Quabevo.Module.Interface.WarehouseBill
{
    /// <summary>
    /// 仓库模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IWarehouseBillComponentModule
    {
    }
}
