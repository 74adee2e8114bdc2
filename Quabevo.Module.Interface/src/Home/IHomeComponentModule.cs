namespace Quabevo.Module.Interface.Home
{
    /// <summary>
    /// 首页模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IHomeComponentModule
    {
    }
}
