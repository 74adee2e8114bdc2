namespace Quabevo.Module.Interface.QuoteBill
{
    /// <summary>
    /// 报价模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IQuoteBillComponentModule
    {
    }
}
