/*
 * Declares the contract for an object that fills a GcSpreadSheet print template. An implementation
 * exposes integer height and width, a page orientation and a module type, and supplies its data as
 * a DataSet. It writes that data into the sheet, optionally under visibility configs, and clears
 * it again; popup and property lists are settable by the caller.
 */
using System.Collections.Generic;
using System.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using GrapeCity.Windows.SpreadSheet.Data;
using Quabevo.Data;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Repository;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Infrastructure.Controls;


namespace Quabevo.View.Report.CustomOutput
{
    public interface IPrintDataFill
    {
        int height { get; }
        int width { get; }

        void FillGrid(
            GcSpreadSheet spreadSheet,
            IList<ReportVisibilityConfig> reportVisibilityConfiges = null);

        DataSet GetData();

        ModuleType ModuleType { get; }
        /// <summary>
        /// ClearGrid defaults to TemplateDataType.ClearValue, so a caller that omits the argument
        /// gets clearing rather than Load.
        /// </summary>
        void ClearGrid(GcSpreadSheet spreadSheet, TemplateDataType _templateDataType = TemplateDataType.ClearValue);

        PrintPageOrientation PageOrientation { get; }

        PopUpPanelControl MessagePopUpPanel { get; set; }

        List<CustomPropInfo> PropInfos { get; set; }

        List<CustomPropInfo> BillPropInfos { get; set; }
    }
}
