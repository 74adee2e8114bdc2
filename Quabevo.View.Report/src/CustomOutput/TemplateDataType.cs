/*
 * Two modes for template data, load or clear, taken by ClearGrid.
 */
namespace Quabevo.View.Report.CustomOutput
{
    public enum TemplateDataType
    {
        Load,//加载数据，至模板中
        ClearValue//清除加载的数据
    };
}
