namespace Quabevo.Module.Interface.InquireBill
{
    /// <summary>
    /// 询价模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IInquireBillComponentModule
    {
    }
}
