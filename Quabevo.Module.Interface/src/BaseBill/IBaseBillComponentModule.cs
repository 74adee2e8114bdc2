namespace Quabevo.Module.Interface.BaseBill
{
    /// <summary>
    /// 单据基础模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IBaseBillComponentModule
    {
    }
}
