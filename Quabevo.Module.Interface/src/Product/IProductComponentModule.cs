namespace Quabevo.Module.Interface.Product
{
    /// <summary>
    /// 物品模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IProductComponentModule
    {
    }
}
