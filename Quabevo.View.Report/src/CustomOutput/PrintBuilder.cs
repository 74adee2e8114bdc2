/*
 * Builds a GcSpreadSheet report, either by loading a print template or by wrapping a sheet the
 * caller already has, fills it through an IPrintDataFill, and offers printing, preview and Excel
 * export. Static helpers scan cell tags to match DataColumn names, then write markers or row
 * values into the matching cells. ConfigExportReportVisibility merges saved visibility settings
 * with the custom-property slots and removes the columns that are set hidden. Export runs
 * ExportExcel, then SaveFile, then InnerSaveFile, which calls GetFileFormat, and SaveFile records
 * the format and path only after a successful save. The instance methods share the spreadSheet
 * field, so with the template constructor LoadspreadSheet must run before printing, clearing,
 * preview or export.
 */
namespace Quabevo.View.Report.CustomOutput
{
    #region usings
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Core.Infrastructure.Helpers;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Entity.ReportInfo;
    using Quabevo.Core.Common.Helpers;
    using Microsoft.Win32;
    using Quabevo.Special.Theme.Views;
    using Quabevo.Core.Container;
    using Quabevo.View.Interface.Report.ViewModels;
    using Quabevo.Core.WPF.Common.Threads;

    using GrapeCity.Windows.SpreadSheet.Data;
    using GrapeCity.Windows.SpreadSheet.UI;
    #endregion
    /// <summary>
    /// Holds one report sheet together with its owner window and its data-fill strategy; the static
    /// members work on whatever sheet is passed to them.
    /// </summary>
    public class PrintBuilder
    {
        /// <summary>
        /// Save format chosen from the file extension in GetFileFormat; Unkown makes InnerSaveFile
        /// write XML instead of an Excel file.
        /// </summary>
        public enum SpreadFileFormat
        {
            Biff8,

            XLSX,

            Unkown
        }

        /// <summary>
        /// Punctuation characters that IsIncludeMark looks for, one at a time, in a parameter name.
        /// </summary>
        public const string mark = "*~$()_+-=\\&@/!%^#?<>,.:;'[]{}/";
        public const int EXCEL2003 = 1;
        public const int EXCEL2010 = 2;

        /// <summary>
        /// Extension that GetTemplates uses to pick template files in a module's template
        /// directory.
        /// </summary>
        public static string ext = ".xml";

        /// <summary>
        /// The sheet that Print, ClearGrid, preview and export act on; only LoadspreadSheet and the
        /// sheet-taking constructor assign it.
        /// </summary>
        private GcSpreadSheet spreadSheet;

        PrintTemplateInfo _printTemplate;

        private Window _SelfView;

        private IPrintDataFill _printDataFill;

        /// <summary>
        /// Save-dialog filter that ExportExcel sets just before it opens the dialog.
        /// </summary>
        private string SAVE_FILE_FILTER;

        /// <summary>
        /// Updated by SaveFile through the properties below, and only after InnerSaveFile succeeds.
        /// </summary>
        private string _currentFilePath;
        private SpreadFileFormat _currentFileFormat;

        /// <summary>
        /// Stores the template and collaborators only; the sheet stays null until LoadspreadSheet
        /// creates it.
        /// </summary>
        public PrintBuilder(PrintTemplateInfo printTemplate, Window SelfView, IPrintDataFill printDataFill)
        {
            _printDataFill = printDataFill;
            _SelfView = SelfView;

            this._printTemplate = printTemplate;
        }

        /// <summary>
        /// Each call discards any earlier sheet, opens the template XML at AbTemplatePath, hides
        /// grid lines and tab strips, clears it in Load mode and then fills it, passing the
        /// optional visibility configs on to FillGrid. Returns the new sheet, which is also kept
        /// for the instance methods.
        /// </summary>
        public GcSpreadSheet LoadspreadSheet(IList<ReportVisibilityConfig> reportVisibilityConfiges=null)
        {
            spreadSheet = new GcSpreadSheet();
            spreadSheet.OpenXml(_printTemplate.AbTemplatePath);
            spreadSheet.ShowGridLine = false;
            spreadSheet.View.TabStripVisibility = Visibility.Hidden;
            spreadSheet.TabStripVisibility = Visibility.Hidden;
            // Clearing comes before filling, so FillGrid works on a sheet that the data-fill
            // object has just reset for loading.
            _printDataFill.ClearGrid(spreadSheet, TemplateDataType.Load);
            _printDataFill.FillGrid(spreadSheet,reportVisibilityConfiges);

            return spreadSheet;
        }

        /// <summary>
        /// Adopts an existing sheet, hides its tab strips and fills it straight away with no
        /// visibility configs; no template is opened and no clear runs first.
        /// </summary>
        public PrintBuilder(GcSpreadSheet _spreadSheet, Window SelfView, IPrintDataFill printDataFill)
        {
            _printDataFill = printDataFill;
            _SelfView = SelfView;

            spreadSheet = _spreadSheet;
            spreadSheet.View.TabStripVisibility = Visibility.Hidden;
            spreadSheet.TabStripVisibility = Visibility.Hidden;
            printDataFill.FillGrid(spreadSheet,null);
        }



        //获取已用格式模板
        public static FileInfo[] GetTemplates(ModuleType moduleType)
        {

            // The directory key is the module type's name up to its first underscore, so a value
            // named "Sale_Order" looks up the template path for "Sale".
            string templateDirectory = Quabevo.Core.Common.SOACaller.UrlHelper.GetTemplatepath(((ModuleType)moduleType).ToString().Split('_')[0]);
            if (Directory.Exists(templateDirectory))
            {
                DirectoryInfo theDir = new DirectoryInfo(templateDirectory);
                return theDir.GetFiles("*" + PrintBuilder.ext);
            }
            // A missing directory yields null rather than an empty array, so callers must check
            // for null.
            return null;
        }

        /// <summary>
        /// Returns true as soon as any character of mark occurs in paraname; an empty name returns
        /// false, and a null name throws when IndexOf is called.
        /// </summary>
        public static bool IsIncludeMark(string paraname)
        {

            foreach (char c in PrintBuilder.mark)
            {
                if (paraname.IndexOf(c) != -1) return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the current sheet in ClearValue mode, unlike the Load mode used while loading;
        /// the sheet must already exist.
        /// </summary>
        internal void ClearGrid()
        {
            _printDataFill.ClearGrid(spreadSheet,TemplateDataType.ClearValue);
        }

        #region methods
        /// <summary>
        /// Prints the shared sheet; it throws if LoadspreadSheet has not run after the template
        /// constructor.
        /// </summary>
        public void Print()
        {
            this.spreadSheet.Print();
        }

        /// <summary>
        /// Scans every cell of the active sheet row by row, stripping '*' and '#' from string tags.
        /// Cells whose tag equals the column name, or the column name plus a suffix from 1 to 10,
        /// get the value mark + ColumnName. ccerow ends as the row of the last match in scan order
        /// and is left untouched when nothing matches.
        /// </summary>
        public static void SetSpreadSheetValueBytag(GcSpreadSheet spreadSheet, DataColumn col, string mark, ref int ccerow)
        {
            int rowcount = spreadSheet.ActiveSheet.RowCount;
            int columncount = spreadSheet.ActiveSheet.ColumnCount;
            for (int i = 0; i < rowcount; i++)
            {
                for (int j = 0; j < columncount; j++)
                {
                    object file = spreadSheet.ActiveSheet.GetTag(i, j);
                    if (null != file && file is string)
                    {
                        string columnName = (string)file;
                        columnName = columnName.Replace("*", "");
                        columnName = columnName.Replace("#", "");

                        if (col.ColumnName == columnName)
                        {
                            spreadSheet.ActiveSheet.SetValue(i, j, mark + col.ColumnName);
                            ccerow = i;
                        }
                        // Example: tag "*Qty3#" becomes "Qty3", which matches column "Qty" when k
                        // is 3, so that cell receives the marker text as well.
                        for (int k = 1; k <= 10; k++)
                        {
                            //以列名加上k来作为tag
                            if (col.ColumnName + k == columnName)
                            {
                                spreadSheet.ActiveSheet.SetValue(i, j, mark + col.ColumnName);
                                ccerow = i;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Looks up a workbook custom name equal to the column name. A single-cell reference tags
        /// that cell, and a range reference tags its top-left cell; in both cases ccerow is set to
        /// that row. No matching name leaves ccerow and the sheet unchanged. This overload sets the
        /// tag, not the value.
        /// </summary>
        public static void SetSpreadSheetValue(GcSpreadSheet spreadSheet, DataColumn col, string mark, ref int ccerow)
        {
            NameInfo nameInfo = spreadSheet.GetCustomName(col.ColumnName);
            if (null != nameInfo)
            {
                if (nameInfo.Expression is GrapeCity.CalcEngine.Expressions.CalcExternalCellExpression)
                {
                    GrapeCity.CalcEngine.Expressions.CalcExternalCellExpression calcexpress = nameInfo.Expression as GrapeCity.CalcEngine.Expressions.CalcExternalCellExpression;
                    ccerow = calcexpress.Row;
                    spreadSheet.ActiveSheet.SetTag(calcexpress.Row, calcexpress.Column, mark + col.ColumnName);//在插入行的时候修改
                }
                if (nameInfo.Expression is GrapeCity.CalcEngine.Expressions.CalcExternalRangeExpression)
                {
                    GrapeCity.CalcEngine.Expressions.CalcExternalRangeExpression calcexpress = nameInfo.Expression as GrapeCity.CalcEngine.Expressions.CalcExternalRangeExpression;
                    ccerow = calcexpress.StartRow;
                    spreadSheet.ActiveSheet.SetTag(calcexpress.StartRow, calcexpress.StartColumn, mark + col.ColumnName);//在插入行的时候修改
                }
            }
        }

        /// <summary>
        /// Uses the same tag scan as SetSpreadSheetValueBytag, but writes row index of dt1 into the
        /// cell index rows below each tagged template cell. Example: a tag at row 5 with index 2
        /// writes into row 7. Returns the template row of the last match, or 0 when nothing
        /// matches.
        /// </summary>
        public static int SetSpreadSheetValue(GcSpreadSheet spreadSheet, DataTable dt1, DataColumn col, int index, IList<ReportVisibilityConfig> reportVisibilityConfiges=null)
        {
            int ccerow = 0;

            int rowcount = spreadSheet.ActiveSheet.RowCount;
            int columncount = spreadSheet.ActiveSheet.ColumnCount;
            for (int i = 0; i < rowcount; i++)
            {
                for (int j = 0; j < columncount; j++)
                {
                    object file = spreadSheet.ActiveSheet.GetTag(i, j);
                    if (null != file && file is string)
                    {
                        string columnName = (string)file;
                        columnName = columnName.Replace("*", "");
                        columnName = columnName.Replace("#", "");
                        if (!string.IsNullOrEmpty(columnName))
                        {

                            // Tags that start with a digit also lose every "mark" substring, so
                            // "2markPrice" becomes "2Price" before the comparison.
                            if (Char.IsNumber(columnName[0]))
                            {
                                columnName = columnName.Replace("mark", "");
                            }
                        }

                        if (col.ColumnName == columnName)
                        {
                            // Throws if index is not a valid row of dt1 or if the table has no
                            // such column.
                            spreadSheet.ActiveSheet.SetValue(i + index, j, dt1.Rows[index][col.ColumnName]);
                            ccerow = i;
                        }
                        for (int k = 1; k <= 10; k++)
                        {
                            //以列名加上k来作为tag
                            if (col.ColumnName + k == columnName)
                            {
                                spreadSheet.ActiveSheet.SetValue(i + index, j, dt1.Rows[index][col.ColumnName]);
                                ccerow = i;
                            }
                        }

                    }
                }
            }
            return ccerow;
        }


        /// <summary>
        /// Does nothing when the config list is null. Otherwise it copies the saved configs into a
        /// working list and adds slots for five groups of custom properties: product, supplier and
        /// customer with five slots each, and purchase and sale with three each. It then walks the
        /// tagged cells to write headers and remove hidden columns.
        /// </summary>
        public static void ConfigExportReportVisibility(GcSpreadSheet spreadSheet,IList<ReportVisibilityConfig> reportVisibilityConfiges,int RowCount, int ColumnCount)
        {
            if (reportVisibilityConfiges != null)
            {
                var deleteColumnCount = 0;
                var lastdeletecolumn = 0;
                List<ReportVisibilityConfig> customPropsConfigs = new List<ReportVisibilityConfig>();

                foreach (var item in reportVisibilityConfiges)
                {
                    customPropsConfigs.Add(item);
                }

                #region 商品自定义项
                // The view model's custom property list must hold at least five product entries,
                // because indexes 0 to 4 are read and a shorter list throws
                // ArgumentOutOfRangeException.
                var customPropInfosProduct = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
                List<ReportVisibilityConfig> customPropsProductConfigs = new List<ReportVisibilityConfig>
                {
                    new ReportVisibilityConfig(customPropInfosProduct[0].PropName, "ProdPropValue1", false) {ChineseName="物品自定义字段1"} ,
                    new ReportVisibilityConfig(customPropInfosProduct[1].PropName, "ProdPropValue2", false) {ChineseName="物品自定义字段2"} ,
                    new ReportVisibilityConfig(customPropInfosProduct[2].PropName, "ProdPropValue3", false) {ChineseName="物品自定义字段3"} ,
                    new ReportVisibilityConfig(customPropInfosProduct[3].PropName, "ProdPropValue4", false) {ChineseName="物品自定义字段4"} ,
                    new ReportVisibilityConfig(customPropInfosProduct[4].PropName, "ProdPropValue5", false) {ChineseName="物品自定义字段5"}
                };

                // A saved entry with the same Key is removed and its Value moves onto the new
                // slot, which is appended at the end. Example: a saved "ProdPropValue2" with Value
                // true yields a new slot named after the current PropName with Value true. Saved
                // entries that match no slot stay in the list.
                foreach (var customPropsConfig in customPropsProductConfigs)
                {
                    //这里用新生成的所有配置生产配置与已保存的同步，避免新增一个带字段
                    var falseconfig = customPropsConfigs.FirstOrDefault(x => x.Key == customPropsConfig.Key);
                    if (falseconfig != null)
                    {
                        var indexPro = customPropsConfigs.IndexOf(falseconfig);
                        customPropsConfigs.RemoveAt(indexPro);
                        customPropsConfig.Value = falseconfig.Value;
                        //不需要再次判断自定义字段的可见度了
                    }
                    customPropsConfigs.Add(customPropsConfig);
                }
            
                #endregion

                #region 供应商自定义项

                // Same merge as for products, keyed "SupplierPropValue1" to "SupplierPropValue5";
                // it needs at least five supplier entries.
                var customPropInfosSupplier = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.SupplierCustomPropInfo).ToList();
                List<ReportVisibilityConfig> customPropsSupplierConfigs = new List<ReportVisibilityConfig>
                {
                    new ReportVisibilityConfig(customPropInfosSupplier[0].PropName, "SupplierPropValue1", false){ChineseName="供应商自定义字段1"} ,
                    new ReportVisibilityConfig(customPropInfosSupplier[1].PropName, "SupplierPropValue2", false) {ChineseName="供应商自定义字段2"} ,
                    new ReportVisibilityConfig(customPropInfosSupplier[2].PropName, "SupplierPropValue3", false) {ChineseName="供应商自定义字段3"} ,
                    new ReportVisibilityConfig(customPropInfosSupplier[3].PropName, "SupplierPropValue4", false) {ChineseName="供应商自定义字段4"} ,
                    new ReportVisibilityConfig(customPropInfosSupplier[4].PropName, "SupplierPropValue5", false) {ChineseName="供应商自定义字段5"}
                };

                foreach (var customPropsConfig in customPropsSupplierConfigs)
                {
                    //这里用新生成的所有配置生产配置与已保存的同步，避免新增一个带字段
                    var falseconfig = customPropsConfigs.FirstOrDefault(x => x.Key == customPropsConfig.Key);
                    if (falseconfig != null)
                    {
                        var indexPro = customPropsConfigs.IndexOf(falseconfig);
                        customPropsConfigs.RemoveAt(indexPro);
                        customPropsConfig.Value = falseconfig.Value;
                        //不需要再次判断自定义字段的可见度了
                    }
                    customPropsConfigs.Add(customPropsConfig);
                }
                #endregion

                #region 客户自定义项
                // Same merge for customers, keyed "CustomerPropValue1" to "CustomerPropValue5"; it
                // needs at least five customer entries.
                var customPropInfosCustomer = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.CustomerCustomPropInfo).ToList();
                List<ReportVisibilityConfig> customPropsCustomerConfigs = new List<ReportVisibilityConfig>
                {
                    new ReportVisibilityConfig(customPropInfosCustomer[0].PropName, "CustomerPropValue1", false){ChineseName="客户自定义字段1"} ,
                    new ReportVisibilityConfig(customPropInfosCustomer[1].PropName, "CustomerPropValue2", false){ChineseName="客户自定义字段2"} ,
                    new ReportVisibilityConfig(customPropInfosCustomer[2].PropName, "CustomerPropValue3", false){ChineseName="客户自定义字段3"} ,
                    new ReportVisibilityConfig(customPropInfosCustomer[3].PropName, "CustomerPropValue4", false){ChineseName="客户自定义字段4"} ,
                    new ReportVisibilityConfig(customPropInfosCustomer[4].PropName, "CustomerPropValue5", false){ChineseName="客户自定义字段5"}
                };

                foreach (var customPropsConfig in customPropsCustomerConfigs)
                {
                    //这里用新生成的所有配置生产配置与已保存的同步，避免新增一个带字段
                    var falseconfig = customPropsConfigs.FirstOrDefault(x => x.Key == customPropsConfig.Key);
                    if (falseconfig != null)
                    {
                        var indexPro = customPropsConfigs.IndexOf(falseconfig);
                        customPropsConfigs.RemoveAt(indexPro);
                        customPropsConfig.Value = falseconfig.Value;
                        //不需要再次判断自定义字段的可见度了
                    }
                    customPropsConfigs.Add(customPropsConfig);
                }

                #endregion

                #region 采购单自定义项

                // Purchase orders have three slots, so at least three entries of this type are
                // needed.
                var customPropInfosPurchase = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.OrderBillCustomPropInfo).ToList();
                List<ReportVisibilityConfig> customPropsPurchaseConfigs = new List<ReportVisibilityConfig>
                {
                    new ReportVisibilityConfig(customPropInfosPurchase[0].PropName, "PurchasePropValue1", false){ChineseName="采购订单自定义字段1"} ,
                    new ReportVisibilityConfig(customPropInfosPurchase[1].PropName, "PurchasePropValue2", false){ChineseName="采购订单自定义字段2"}, 
                    new ReportVisibilityConfig(customPropInfosPurchase[2].PropName, "PurchasePropValue3", false){ChineseName="采购订单自定义字段3"}
                    };

                foreach (var customPropsConfig in customPropsPurchaseConfigs)
                {
                    //这里用新生成的所有配置生产配置与已保存的同步，避免新增一个带字段
                    var falseconfig = customPropsConfigs.FirstOrDefault(x => x.Key == customPropsConfig.Key);
                    if (falseconfig != null)
                    {
                        var indexPro = customPropsConfigs.IndexOf(falseconfig);
                        customPropsConfigs.RemoveAt(indexPro);
                        customPropsConfig.Value = falseconfig.Value;
                        //不需要再次判断自定义字段的可见度了
                    }
                    customPropsConfigs.Add(customPropsConfig);
                }

                #endregion

                #region 销售单自定义项

                // Sale orders also have three slots and need at least three entries of this type.
                var customPropInfosSale = Quabevo.Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Report.ViewModels.IHomeReportManagerViewModel>().QuabevoCustomPropListResponse.Infos.Where(info => info.ModuleType == CustomPropType.SaleCustomPropInfo).ToList();
                List<ReportVisibilityConfig> customPropsSaleConfigs = new List<ReportVisibilityConfig>
                {
                    new ReportVisibilityConfig(customPropInfosSale[0].PropName, "SalePropValue1", false){ChineseName="销售订单自定义字段1"} ,
                    new ReportVisibilityConfig(customPropInfosSale[1].PropName, "SalePropValue2", false){ChineseName="销售订单自定义字段2"} ,
                    new ReportVisibilityConfig(customPropInfosSale[2].PropName, "SalePropValue3", false){ChineseName="销售订单自定义字段3"}
                };

                foreach (var customPropsConfig in customPropsSaleConfigs)
                {
                    //这里用新生成的所有配置生产配置与已保存的同步，避免新增一个带字段
                    var falseconfig = customPropsConfigs.FirstOrDefault(x => x.Key == customPropsConfig.Key);
                    if (falseconfig != null)
                    {
                        var indexPro = customPropsConfigs.IndexOf(falseconfig);
                        customPropsConfigs.RemoveAt(indexPro);
                        customPropsConfig.Value = falseconfig.Value;
                        //不需要再次判断自定义字段的可见度了

                    }
                    customPropsConfigs.Add(customPropsConfig);

                }

                #endregion

                // Despite its name, this list stores Keys; it lets each custom field's header be
                // written only once even when several cells carry its tag.
                List<string> tempChineseName = new List<string>();//用于记录已经显示的列名称
                // j walks rows and i walks columns, bounded by the passed counts rather than by
                // the sheet's current size.
                for (int j = 0; j < RowCount; j++)
                    {
                        for (int i = 0; i < ColumnCount; i++)
                        {
                            object file = spreadSheet.ActiveSheet.GetTag(j, i);
                            if (null != file && file is string)
                            {
                                string columnName = (string)file;
                                columnName = columnName.Replace("*", "");
                                columnName = columnName.Replace("#", "");
                                if (!string.IsNullOrEmpty(columnName))
                                {
                                    // A tag matches a config by either its Key or its ChineseName,
                                    // so templates can use either form.
                                    var tempCustomPropsConfig = customPropsConfigs.FirstOrDefault(x => x.Key == columnName || x.ChineseName == columnName);
                                    // Only entries whose ChineseName contains "自定义" get headers,
                                    // which in practice means the custom slots built above.
                                    if (tempCustomPropsConfig != null && tempChineseName.Contains(tempCustomPropsConfig.Key)==false
                                        && tempCustomPropsConfig.ChineseName != null && tempCustomPropsConfig.ChineseName.Contains("自定义")) 
                                    {
                                        // The header goes into the row directly above the tagged
                                        // cell and shows the config's DisplayName.
                                        spreadSheet.ActiveSheet.SetValue(j-1, i, tempCustomPropsConfig.DisplayName);
                                        tempChineseName.Add(tempCustomPropsConfig.Key);
                                    }
                                    // When the config is hidden, its column is removed and i steps
                                    // back, because the next column shifts left into index i.
                                    // Example: removing column 4 moves the old column 5 to index
                                    // 4, i becomes 3, and the loop's increment examines index 4
                                    // again.
                                    if (tempCustomPropsConfig != null && tempCustomPropsConfig.Value == false)
                                    {
                                        //删除列影响后面的逻辑
                                        deleteColumnCount++;
                                        lastdeletecolumn = i;
                                        spreadSheet.ActiveSheet.RemoveColumns(lastdeletecolumn, 1);
                                        i -= 1;
                                    }

                                }

                            }

                        }
                    }

                }
        }

        #endregion

        /// <summary>
        /// Closes the window that raised the event when Escape is pressed; the sender must be a
        /// Window or the cast throws.
        /// </summary>
        private void PreviewWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var window = (Window)sender;
                window.Close();
            }
        }

        //表格打印预览
        public void PrintPreviewWithOutTool(PrintPageOrientation PageOrientation)
        {
            // Sets portrait or landscape and turns off the border on the active sheet's print
            // settings. The settings stay on the sheet after the preview, so a later Print uses
            // them too.
            spreadSheet.ActiveSheet.PrintInfo.Orientation = PageOrientation;
            spreadSheet.ActiveSheet.PrintInfo.ShowBorder = false;
            this.spreadSheet.PrintPreview();
        }

        /// <summary>
        /// currentFilePath is only the suggested file name for the dialog. An empty or null value
        /// exits at once. Otherwise '*', '.', '/' and '\' are stripped so the suggestion has no
        /// extension or folder part, for example "Sales.Report/2" becomes "SalesReport2".
        /// </summary>
        public void ExportExcel(string currentFilePath)
        {
            if (string.IsNullOrEmpty(currentFilePath))
            {
                return;
            }

            currentFilePath = currentFilePath.Replace("*", "");
            currentFilePath = currentFilePath.Replace(".", "");
            currentFilePath = currentFilePath.Replace("/", "");
            currentFilePath = currentFilePath.Replace("\\", "");

            // GetIsOffice2003OrOlder returns false, so the XLSX branch and its filter are the ones
            // used.
            var spreadFileFormat = GetIsOffice2003OrOlder() ? SpreadFileFormat.Biff8 : SpreadFileFormat.XLSX;

            switch (spreadFileFormat)
            {
                case SpreadFileFormat.Biff8:
                    SAVE_FILE_FILTER = "Excel 2003(*.xls)|*.xls";
                    break;
                case SpreadFileFormat.XLSX:
                    SAVE_FILE_FILTER = "Excel 2007(*.xls)|*.xlsx";
                    break;
                default:SAVE_FILE_FILTER = "Excel 2003(*.xls)|*.xls";
                break;
            }

            bool? b;
            SaveFileDialog dlg = null;
            try
            {
                dlg = new SaveFileDialog
                {
                    FileName = currentFilePath,
                    Filter = SAVE_FILE_FILTER
                };

                // An InvalidOperationException from building or showing the dialog triggers a
                // warning to the user and an error-log request, and the export stops.
                b = dlg.ShowDialog();
            }
            catch (InvalidOperationException ex)
            {
                MessageDialogView.ShowWarning(_SelfView, "文件名路径无效，请重新选择保存路径或联系在线客服解决。", MessageDialogButton.OK);
                string friendErrorLog = LogHelper.CollectError(ex, "NO UI", false);
                var errorlog = QuabevoErrorLogInfo.New(0, 0, null, friendErrorLog, QuabevoErrorLogType.MainProgram, "", "");
                errorlog.Request();
                return;
            }

            // Cancelling the dialog ends the export without saving.
            if (b == false)
                return;
            try
            {
                // The order is save, then confirm, then open the file in Excel; an exception from
                // SaveFile skips both the message and the opening.
                SaveFile(dlg.FileName);
                _printDataFill.MessagePopUpPanel.Show("文件已经成功导出！");
                ExcelHelper.OpenExcel(dlg.FileName);
            }
            catch (IOException ex)
            {
                // The log write runs as a background task so the warning dialog is not held up by
                // logging.
                WpfTask.FactoryStartNew(()=>LogHelper.WriteExceptionToLog(ex,null,"导入导出异常",false));
                MessageDialogView.ShowWarning(_SelfView, "Message_FileReferenced!", MessageDialogButton.OK);
                // File is used by anybody else.
            }
            catch (UnauthorizedAccessException ex)
            {
                WpfTask.FactoryStartNew(()=>LogHelper.WriteExceptionToLog(ex,null,"导入导出异常",false));
                MessageDialogView.ShowWarning(_SelfView, "文件名路径无效，请重新选择保存路径或联系在线客服解决。", MessageDialogButton.OK);
            }
        }

        /// <summary>
        /// The setter assigns only when the value changes; an equal value is ignored.
        /// </summary>
        internal SpreadFileFormat CurrentFileFormat
        {
            get { return _currentFileFormat; }
            set
            {
                if (this.CurrentFileFormat != value)
                {
                    _currentFileFormat = value;
                }
            }
        }

        /// <summary>
        /// Same guarded assignment as CurrentFileFormat.
        /// </summary>
        public string CurrentFilePath
        {
            get { return _currentFilePath; }
            set
            {
                if (this.CurrentFilePath != value)
                {
                    _currentFilePath = value;
                }
            }
        }

        /// <summary>
        /// InnerSaveFile returns true or throws, so on failure the exception reaches the caller and
        /// the recorded path and format keep their previous values.
        /// </summary>
        public bool SaveFile(string fileName)
        {
            SpreadFileFormat format;
            bool ret = false;
            ret = InnerSaveFile(fileName, out format);
            if (ret)
            {
                this.CurrentFileFormat = format;
                this.CurrentFilePath = fileName;
            }
            return ret;
        }

        /// <summary>
        /// Returns false with no checks, so exports always take the XLSX path.
        /// </summary>
        public static bool GetIsOffice2003OrOlder()
        {
            return false;
        }

        /// <summary>
        /// The format comes from the extension, and File.Create makes or overwrites the file. A
        /// name ending in neither .xls nor .xlsx is written as spreadsheet XML. A failure to create
        /// the file rethrows before the wait cursor is set.
        /// </summary>
        private bool InnerSaveFile(string fileName, out SpreadFileFormat fileFormat)
        {
            GcSpreadSheet spread = spreadSheet;
            

            fileFormat = this.GetFileFormat(fileName);
            Stream stream = null;
            try
            {
                stream = File.Create(fileName);

            }
            catch (IOException ex)
            {

                throw ex;
            }


                try
                {
                    // The wait cursor is set inside the try so the finally block resets it even if
                    // saving throws.
                    Mouse.OverrideCursor = Cursors.Wait;
                    switch (fileFormat)
                    {
                        case SpreadFileFormat.Biff8:
                            spread.SaveExcel(stream, ExcelFileFormat.Biff8);
                            break;
                        case SpreadFileFormat.XLSX:
                            spread.SaveExcel(stream, ExcelFileFormat.XLSX);
                            break;
                        default:
                            spread.SaveXml(stream);
                            break;
                    }
                }
                catch (IOException ex)
                {

                    throw ex;
                }
            
            finally
            {

                // The stream is closed in every outcome once the file has been created, which
                // releases the file for ExcelHelper to open afterwards.
                if (stream != null)
                {
                    stream.Close();

                }
                Mouse.OverrideCursor = null;

            }

            return true;
        }


        /// <summary>
        /// The match ignores case through ToLower, so "Report.XLSX" maps to XLSX, while ".xml" or a
        /// name with no extension maps to Unkown.
        /// </summary>
        private SpreadFileFormat GetFileFormat(string fileName)
        {
            switch (System.IO.Path.GetExtension(fileName).ToLower())
            {
                case ".xls":
                    return SpreadFileFormat.Biff8;
                case ".xlsx":
                    return SpreadFileFormat.XLSX;
                default:
                    return SpreadFileFormat.Unkown;
            }
        }












    }
}
