using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// Fills a spreadsheet print template with one bill's data and clears it again.
    /// </summary>
    public interface IPrintDataFill
    {
        ModuleType ModuleType { get; }

        PrintPageOrientation PageOrientation { get; }

        PopUpPanelControl MessagePopUpPanel { get; set; }

        void AddCustomField(GcSpreadSheet spreadSheet, string templateName);

        void FillGrid(GcSpreadSheet spreadSheet);

        void ClearGrid(GcSpreadSheet spreadSheet, TemplateDataType templateDataType = TemplateDataType.ClearValue);
    }

    /// <summary>
    /// Whether template data is loaded or cleared.
    /// </summary>
    public enum TemplateDataType
    {
        Load,//加载数据，至模板中
        ClearValue//清除加载的数据
    }

}
