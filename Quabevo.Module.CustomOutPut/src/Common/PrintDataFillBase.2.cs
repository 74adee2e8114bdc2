/*
 * Fills a GrapeCity spreadsheet print template from the DataSet that GetData returns, which
 * subclasses supply by overriding it. FillGrid writes the single "基本信息" record first. It then
 * writes each "详细信息" row, inserting a copy of the template row beneath for every further record so
 * the list grows downward. ClearGrid walks the same two tables, passing "*" for detail columns and
 * "#" for basic columns, and either loads cell values or clears them by tag. Both methods need
 * GetData to return a set holding tables under exactly those two names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Quabevo.Core.Common;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Shared;
using Quabevo.Core.Infrastructure.EventAggregator;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.Common;
using Quabevo.Data.Entity;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Data.Service;
using Quabevo.Special.Theme.Views;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using Window = Quabevo.Special.Theme.Views.Window;

namespace Quabevo.Module.CustomOutPut.Common
{
    public class PrintDataFillBase:IPrintDataFill
    {

        private PopUpPanelControl _messagePopUpPanel;
        /// <summary>
        /// serssmaerow is passed by ref through every helper call, and its value after the detail
        /// columns is the row RemoveRows starts from.
        /// </summary>
        public void ClearGrid(GcSpreadSheet spreadSheet, TemplateDataType _templateDataType = TemplateDataType.ClearValue)
        {
                DataSet ds = this.GetData();
                DataTable dt = ds.Tables["详细信息"];

                int serssmaerow = 0;
                foreach (DataColumn dc in dt.Columns)
                {
                    if (_templateDataType == TemplateDataType.Load)
                        PrintBuilder.SetSpreadSheetValue(spreadSheet, dc, "*", ref serssmaerow);
                    if (_templateDataType == TemplateDataType.ClearValue)
                        PrintBuilder.SetSpreadSheetValueBytag(spreadSheet, dc, "*", ref serssmaerow);
                }
                if (_templateDataType == TemplateDataType.ClearValue && dt.Rows.Count > 0)
                {
                    // Deletes the rows added for extra records; for example, with 4 records and
                    // serssmaerow 10, RemoveRows(11, 3) drops three rows. The Count > 0 check
                    // keeps the count argument from going negative.
                    spreadSheet.ActiveSheet.RemoveRows(serssmaerow + 1, dt.Rows.Count - 1);
                }

                dt = ds.Tables["基本信息"];
                foreach (DataColumn dc in dt.Columns)
                {
                    if (_templateDataType == TemplateDataType.Load)
                        PrintBuilder.SetSpreadSheetValue(spreadSheet, dc, "#", ref serssmaerow);
                    if (_templateDataType == TemplateDataType.ClearValue)
                        PrintBuilder.SetSpreadSheetValueBytag(spreadSheet, dc, "#", ref serssmaerow);
                }
                if (_templateDataType == TemplateDataType.Load)
                {
                    // Custom names are cleared only in Load mode, after both tables have been
                    // processed.
                    spreadSheet.ClearCustomNames();
                }
        }
        public void FillGrid(GcSpreadSheet spreadSheet)
        {
                DataSet ds = this.GetData();
                
                #region " 基本信息 "
                DataTable dt = ds.Tables["基本信息"];
                foreach (DataColumn dc in dt.Columns)
                {
                    // The basic table is read at row index 0 only, so any later rows in it are
                    // ignored.
                    PrintBuilder.SetSpreadSheetValue(spreadSheet, dt, dc,0);
                }
                #endregion
                #region " 详细信息 "
                dt = ds.Tables["详细信息"];
                int startrow = 0;
                
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //填Ssadheet的数
                    foreach (DataColumn dc in dt.Columns)
                    {
                        int listrow = PrintBuilder.SetSpreadSheetValue(spreadSheet, dt, dc, i);
                        // startrow keeps the first nonzero row a helper returns and serves as the
                        // template row for every insert below.
                        if (startrow == 0) startrow = listrow;
                    }
                    try
                    {
                        // The last record adds no row, so N records insert N-1 rows. For example,
                        // with startrow 5 and 3 records, rows are inserted at 6 and then 7, each
                        // copied from row 5.
                        if (i < dt.Rows.Count - 1)
                        {
                            spreadSheet.ActiveSheet.AddRows(startrow + i + 1, 1, SheetArea.Cells);
                            // Copying formula, style and tag gives the new row the same tags and
                            // formatting as the template row.
                            spreadSheet.Sheets[0].CopyTo(startrow, -1, startrow + i + 1, -1, 1, -1, CopyToOption.Formula | CopyToOption.Style | CopyToOption.Tag);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed insert or copy warns the user, logs the error and sends a
                        // report, and the loop then carries on with the next record.
                        MessageDialogView.ShowWarning((System.Windows.Window)null,"模板中单据物品列表格式不正确，可能会影响页面效果！");
                        string err = LogHelper.CollectError(ex, "NO UI", false);
                        SOASysHelper.SendErrorReport(QuabevoErrorReportInfo.New(0, 0, null, err));
                    }
                    
                }
                #endregion
            
        }

        /// <summary>
        /// The base getter throws, so callers rely on a subclass overriding it.
        /// </summary>
        public virtual PrintPageOrientation PageOrientation
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public PopUpPanelControl MessagePopUpPanel
        {
            get
            {
                return this._messagePopUpPanel;
            }
            set
            {
                this._messagePopUpPanel = value;
            }
        }

        public List<CustomPropInfo> PropInfos
        {
            get;
            set;
        }
        public List<CustomPropInfo> OrderPropInfos { get; set; }

        /// <summary>
        /// Returns null unless overridden, and both ClearGrid and FillGrid index its result by
        /// table name.
        /// </summary>
        public virtual DataSet GetData() 
        {
            return null;     
        }

        /// <summary>
        /// This is an empty hook that subclasses override.
        /// </summary>
        public virtual void  AddCustomField(GcSpreadSheet spreadSheet, string templateName)
        {
        }

        /// <summary>
        /// Defaults to ModuleType.Product.
        /// </summary>
        public virtual ModuleType moduleType
        {
            get { return ModuleType.Product; }
        }

        /// <summary>
        /// Height and width both throw here unless a subclass overrides them.
        /// </summary>
        public virtual int height
        {
            get { throw new NotImplementedException(); }
        }
        public virtual int width
        {
            get { throw new NotImplementedException(); }
        }
    }
}
