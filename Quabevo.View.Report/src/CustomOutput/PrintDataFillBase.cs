/*
 * Fills a GrapeCity spreadsheet print template from the DataSet that a subclass returns from
 * GetData, and clears it again. Columns of the "详细信息" table use the "*" marker and repeat once per
 * data row, while columns of the "基本信息" table use "#" and are written once from row 0. FillGrid
 * grows the template by inserting a copied row for each extra detail row, and ClearGrid in
 * ClearValue mode removes those extra rows again, so both calls must see the same detail row count
 * from GetData. Page orientation, height and width are defaults that subclasses can override.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.View.Report.Specific;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.View.Report.CustomOutput
{
    /// <summary>
    /// 商品打印基类
    /// </summary>
    public abstract class PrintDataFillBase : IPrintDataFill
    {
        /// <summary>
        /// Set once in the constructor and returned by ModuleType, which subclasses may override.
        /// </summary>
        private readonly ModuleType _moduleType;
        

        /// <summary>
        /// ModuleType
        /// </summary>
        public virtual ModuleType ModuleType
        {
            get { return _moduleType; }
        }

        /// <summary>
        /// Get  data Details
        /// </summary>
        public abstract DataSet GetData();

        /// <summary>
        /// 页面的方向
        /// </summary>
        public virtual PrintPageOrientation PageOrientation
        {
            get
            {
                return PrintPageOrientation.Portrait;
            }

        }

        /// <summary>
        /// 单据打印高度
        /// </summary>
        public virtual int height
        {
            // Default print height of 700, with a default width of 1020 below; a subclass
            // overrides these for other bill layouts.
            get { return 700; }
        }

        /// <summary>
        /// 单据打印宽度
        /// </summary>
        public virtual int width {
            get { return 1020; }
        }

        /// <summary>
        /// Message
        /// </summary>
        public PopUpPanelControl MessagePopUpPanel { get; set; }

        /// <summary>
        /// 打印模块列属性
        /// </summary>
        public List<CustomPropInfo> PropInfos { get; set; }

        /// <summary>
        /// 单据属性
        /// </summary>
        public List<CustomPropInfo> BillPropInfos { get; set; }

        #region 构造函数
        /// <summary>
        /// 商品打印基类构造函数
        /// </summary>
        public PrintDataFillBase(ModuleType moduleType, object _currentInfo, PopUpPanelControl _messagePopUpPanel)
        {
            _moduleType = moduleType;
            MessagePopUpPanel = _messagePopUpPanel;
        }
        #endregion

        #region 根据打印模板清理报表

        /// <summary>
        /// 清理打印模板的数据或者标签
        /// </summary>
        public void ClearGrid(GcSpreadSheet spreadSheet,TemplateDataType _templateDataType=TemplateDataType.ClearValue)
        {
            // GetData is called again here, so ClearGrid works on whatever the subclass returns
            // now, not on the data used by an earlier FillGrid.
            DataSet ds = GetData();
            var dt = ds.Tables["详细信息"];
            // Passed by ref to PrintBuilder for the detail columns, and the same variable is then
            // passed again for the basic columns.
            var firstRowIndex = 0;
            foreach (var dc in dt.Columns)
            {
                // Load and ClearValue go through different PrintBuilder calls; any other
                // TemplateDataType leaves the cells alone.
                if (_templateDataType == TemplateDataType.Load)
                {
                    PrintBuilder.SetSpreadSheetValue(spreadSheet, (DataColumn)dc, "*", ref firstRowIndex);
                }
                if (_templateDataType == TemplateDataType.ClearValue)
                {
                    PrintBuilder.SetSpreadSheetValueBytag(spreadSheet, (DataColumn)dc, "*", ref firstRowIndex);
                }

            }
            if (_templateDataType == TemplateDataType.ClearValue && dt.Rows.Count > 0)
            {
                // FillGrid inserted Rows.Count - 1 copies below the template row, so for 3 data
                // rows and a template row of 5 this removes rows 6 and 7, leaving only the
                // template row. With no data rows nothing is removed.
                spreadSheet.ActiveSheet.RemoveRows(firstRowIndex + 1, dt.Rows.Count - 1);
            }

            var dt1 = ds.Tables["基本信息"];
            foreach (var dc in dt1.Columns)
            {
                if (_templateDataType == TemplateDataType.Load)
                {
                    PrintBuilder.SetSpreadSheetValue(spreadSheet, (DataColumn)dc, "#", ref firstRowIndex);
                }
                if (_templateDataType == TemplateDataType.ClearValue)
                {
                    PrintBuilder.SetSpreadSheetValueBytag(spreadSheet, (DataColumn)dc, "#", ref firstRowIndex);
                }

            }
            if (_templateDataType == TemplateDataType.Load)
            {
                // Only in Load mode are the sheet's custom names cleared, and only after both
                // tables have been handled.
                spreadSheet.ClearCustomNames();
            }


        }

        #endregion


        ///<summary>
        /// 填充列表
        ///</summary>
        public void FillGrid(GcSpreadSheet spreadSheet, IList<Data.Entity.ReportInfo.ReportVisibilityConfig> reportVisibilityConfiges = null)
        {
            var ds = GetData();
            var dt = ds.Tables["详细信息"];
            // Stays 0 until PrintBuilder returns a nonzero row, so it holds the first nonzero row
            // returned for the detail block.
            var firstRowIndex = 0;
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    //行
                    var currentRow = PrintBuilder.SetSpreadSheetValue(spreadSheet, dt, dc, i,reportVisibilityConfiges);
                    if (firstRowIndex == 0)
                        firstRowIndex = currentRow;
                }
                // Each row but the last inserts a new row below and copies formula, span and style
                // from the template row into it, so the next pass has a row to write to. With 3
                // rows and a template row of 5, rows 6 and 7 are added.
                if (i < dt.Rows.Count - 1)
                {
                    spreadSheet.ActiveSheet.AddRows(firstRowIndex + i + 1, 1, SheetArea.Cells);
                    spreadSheet.Sheets[0].CopyTo(firstRowIndex, -1, firstRowIndex + i + 1, -1, 1, -1,
                                                CopyToOption.Formula | CopyToOption.Span | CopyToOption.Style);
                }
            }
            // Read after all rows are inserted, so the visibility settings cover the grown sheet.
            var maxUsedRow1 = spreadSheet.ActiveSheet.RowCount;
            var maxUsedCol1 = spreadSheet.ActiveSheet.ColumnCount;
            PrintBuilder.ConfigExportReportVisibility(spreadSheet, reportVisibilityConfiges, maxUsedRow1, maxUsedCol1);

            // The basic information table is written from its first row only and without
            // visibility configs.
            var dt1 = ds.Tables["基本信息"];
            foreach (DataColumn dc in dt1.Columns)
            {
                //行
                PrintBuilder.SetSpreadSheetValue(spreadSheet, dt1, dc, 0);
            }
        }
    }
}
