namespace Quabevo.Module.Interface.Supplier
{
    /// <summary>
    /// 供应商模块的组件注册模块（标记接口）。
    /// </summary>
    public interface ISupplierComponentModule
    {
    }
}
