namespace Quabevo.Module.Interface.Report
{
    /// <summary>
    /// 报表模块的组件注册模块（标记接口）。
    /// </summary>
    public interface IReportComponentModule
    {
    }
}
