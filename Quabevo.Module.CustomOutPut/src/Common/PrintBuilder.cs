/*
 * Loads a spreadsheet report template from XML bytes, has an IPrintDataFill implementation clear
 * and fill it, and then prints, previews or exports it to Excel. A PrintBuilder gets its sheet in
 * one of two ways: LoadspreadSheet opens the template bytes given to the first constructor, or the
 * second constructor takes an existing sheet and fills it at once. Print, PrintPreview, ClearGrid
 * and ExportExcel all act on that shared spreadSheet field, so one of those two paths must run
 * first. The static helpers link DataTable columns to template cells through cell tags or workbook
 * custom names, and they write data rows below tagged template rows. ExportExcel asks for a target
 * name, then SaveFile and InnerSaveFile write the sheet in a format chosen from that name's
 * extension.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using Quabevo.Module.CustomOutPut.Views.CustomOutputView;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Special.Theme.Views;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.CustomOutPut.Common
{
    public class PrintBuilder
    {
        #region 私有变量

        /// <summary>
        /// Public punctuation constant; SetSpreadSheetValueBytag and SetSpreadSheetTagByCustomName
        /// take a parameter also named mark, which hides this constant inside those methods.
        /// </summary>
        public const string mark = "*~$()_+-=\\&@/!%^#?<>,.:;'[]{}/";
        public const int EXCEL2003 = 1;
        public const int EXCEL2010 = 2;
        /// <summary>
        /// Holds the sheet that every instance method works on; it is assigned only by
        /// LoadspreadSheet or by the second constructor.
        /// </summary>
        private GcSpreadSheet spreadSheet;
        private PrintTemplateInfo _printTemplate;
        private Window _SelfView;
        private IPrintDataFill _printDataFill;
        /// <summary>
        /// Raw template content that LoadspreadSheet opens as XML; it is only set by the first
        /// constructor.
        /// </summary>
        private readonly byte[] _fileBytes;
        /// <summary>
        /// Rebuilt on each ExportExcel call from the chosen format, then passed to the save dialog
        /// as its filter.
        /// </summary>
        private string SAVE_FILE_FILTER;
        private string _currentFilePath;
        /// <summary>
        /// Extension pattern used by GetTemplates; because it is a mutable static, changing it
        /// changes the file search for every caller.
        /// </summary>
        public static string ext = ".xml";
        private SpreadFileFormat _currentFileFormat;
        /// <summary>
        /// Biff8 maps to ".xls" and XLSX to ".xlsx" in GetFileFormat; any other extension gives
        /// Unkown, which InnerSaveFile writes as spreadsheet XML instead of Excel.
        /// </summary>
        public enum SpreadFileFormat
        {
            Biff8, XLSX,
            Unkown,
        }
        #endregion

        public PrintTemplateInfo PrintTemplate
        {
            get { return _printTemplate; }
        }
        /// <summary>
        /// Shared static list of report templates; each entry pairs a "Report_" key with a bare
        /// name and a relative path to an XML template under QuabevoData\Template\Report. Every
        /// instance sees the same list, so changes to it are visible to all instances.
        /// </summary>
        public static IList<PrintTemplateInfo> PrinteTemplates = new List<PrintTemplateInfo>() 
            {   
                new PrintTemplateInfo(  "Report_ProductPurchaseAggregate","ProductPurchaseAggregate",@"QuabevoData\Template\Report\ProductPurchaseAggregate.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchaseOrderAggregateBySupplierBasic","PurchaseOrderAggregateBySupplierBasic",@"QuabevoData\Template\Report\PurchaseOrderAggregateBySupplierBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_WarehouseAggregate","WarehouseAggregate",@"QuabevoData\Template\Report\WarehouseAggregate.xml"
                ),
                new PrintTemplateInfo(  "Report_FetchOutwareAggregate","FetchOutwareAggregate",@"QuabevoData\Template\Report\FetchOutwareAggregate.xml"
                ),
                new PrintTemplateInfo(  "Report_ProdPriceTrendAnalysis","ProdPriceTrendAnalysis",@"QuabevoData\Template\Report\ProdPriceTrendAnalysis.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchaseOrderTraceBasic","PurchaseOrderTraceBasic",@"QuabevoData\Template\Report\PurchaseOrderTraceBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchasePayInvoiceAggregateBasic","PurchasePayInvoiceAggregateBasic",@"QuabevoData\Template\Report\PurchasePayInvoiceAggregateBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchasePayInvoiceDetailBasic","PurchasePayInvoiceDetailBasic",@"QuabevoData\Template\Report\PurchasePayInvoiceDetailBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_WarehouseProdJournal","WarehouseProdJournal",@"QuabevoData\Template\Report\WarehouseProdJournal.xml"
                ),
                new PrintTemplateInfo(  "Report_EnterOutWarehouseDetail","EnterOutWarehouseDetail",@"QuabevoData\Template\Report\EnterOutWarehouseDetail.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchaseEnterwarehousePriceTrendBasic","PurchaseEnterwarehousePriceTrendBasic",@"QuabevoData\Template\Report\PurchaseEnterwarehousePriceTrendBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_FetchOutwareDetail","FetchOutwareDetail",@"QuabevoData\Template\Report\FetchOutwareDetail.xml"
                ),
                new PrintTemplateInfo(  "Report_ProductOrderJournalOfDefault","ProductOrderJournalOfDefault",@"QuabevoData\Template\Report\ProductOrderJournalOfDefault.xml"
                ),
                new PrintTemplateInfo(  "Report_ProductOrderJournalOfProd","ProductOrderJournalOfProd",@"QuabevoData\Template\Report\ProductOrderJournalOfProd.xml"
                ),
                new PrintTemplateInfo(  "Report_ProductOrderJournalOfSupplier","ProductOrderJournalOfSupplier",@"QuabevoData\Template\Report\ProductOrderJournalOfSupplier.xml"
                ),
                new PrintTemplateInfo(  "Report_ProductOrderJournalOfProject","ProductOrderJournalOfProject",@"QuabevoData\Template\Report\ProductOrderJournalOfProject.xml"
                ),
                new PrintTemplateInfo(  "Report_WarehouseProdJournalOfProd","WarehouseProdJournalOfProd",@"QuabevoData\Template\Report\WarehouseProdJournalOfProd.xml"
                ),
                new PrintTemplateInfo(  "Report_WarehouseProdJournalOfProject","WarehouseProdJournalOfProject",@"QuabevoData\Template\Report\WarehouseProdJournalOfProject.xml"
                ),
                new PrintTemplateInfo(  "Report_FetchOutwareDetailOfProd","FetchOutwareDetailOfProd",@"QuabevoData\Template\Report\FetchOutwareDetailOfProd.xml"
                ),
                new PrintTemplateInfo(  "Report_FetchOutwareDetailOfDepartment","FetchOutwareDetailOfDepartment",@"QuabevoData\Template\Report\FetchOutwareDetailOfDepartment.xml"
                ),
                new PrintTemplateInfo(  "Report_FetchOutwareDetailOfEmployee","FetchOutwareDetailOfEmployee",@"QuabevoData\Template\Report\FetchOutwareDetailOfEmployee.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleOutwareDetailBasicOfDefault","SaleOutwareDetailBasicOfDefault",@"QuabevoData\Template\Report\SaleOutwareDetailBasicOfDefault.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleOutwareDetailBasicOfProd","SaleOutwareDetailBasicOfProd",@"QuabevoData\Template\Report\SaleOutwareDetailBasicOfProd.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleOutwareDetailBasicOfCustomer","SaleOutwareDetailBasicOfCustomer",@"QuabevoData\Template\Report\SaleOutwareDetailBasicOfCustomer.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchaseEnterwarehouseTraceBasic","PurchaseEnterwarehouseTraceBasic",@"QuabevoData\Template\Report\PurchaseEnterwarehouseTraceBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchaseEnterwarehouseAggregateBasic","PurchaseEnterwarehouseAggregateBasic",@"QuabevoData\Template\Report\PurchaseEnterwarehouseAggregateBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_WarehouseAmountAggregateBasic","WarehouseAmountAggregateBasic",@"QuabevoData\Template\Report\WarehouseAmountAggregateBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_WarehouseProdJournalOfMonth","WarehouseProdJournalOfMonth",@"QuabevoData\Template\Report\WarehouseProdJournalOfMonth.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleProfitBasic","SaleProfitBasic",@"QuabevoData\Template\Report\SaleProfitBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleAggregateByCustomerBasic","SaleAggregateByCustomerBasic",@"QuabevoData\Template\Report\SaleAggregateByCustomerBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleAggregateByProductBasic","SaleAggregateByProductBasic",@"QuabevoData\Template\Report\SaleAggregateByProductBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchaseAggregateByProdChart","PurchaseAggregateByProdChart",@"QuabevoData\Template\Report\PurchaseAggregateByProdChart.xml"
                ),
                new PrintTemplateInfo(  "Report_PurchaseAggregateBySupplierChart","PurchaseAggregateBySupplierChart",@"QuabevoData\Template\Report\PurchaseAggregateBySupplierChart.xml"
                ),
                new PrintTemplateInfo(  "Report_RevenueAndExpenditureChart","RevenueAndExpenditureChart",@"QuabevoData\Template\Report\RevenueAndExpenditureChart.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleOrderTraceBasic","SaleOrderTraceBasic",@"QuabevoData\Template\Report\SaleOrderTraceBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleOutwareAggregate","SaleOutwareAggregate",@"QuabevoData\Template\Report\SaleOutwareAggregate.xml"
                ),
                new PrintTemplateInfo(  "Report_ProductSaleOrderJournalOfDefault","ProductSaleOrderJournalOfDefault",@"QuabevoData\Template\Report\ProductSaleOrderJournalOfDefault.xml"
                ),
                new PrintTemplateInfo(  "Report_ProductSaleOrderJournalOfCustomer","ProductSaleOrderJournalOfCustomer",@"QuabevoData\Template\Report\ProductSaleOrderJournalOfCustomer.xml"
                ),
                new PrintTemplateInfo(  "Report_ProductSaleOrderJournalOfProd","ProductSaleOrderJournalOfProd",@"QuabevoData\Template\Report\ProductSaleOrderJournalOfProd.xml"
                ),
                new PrintTemplateInfo(  "Report_ProductSaleOrderJournalOfProject","ProductSaleOrderJournalOfProject",@"QuabevoData\Template\Report\ProductSaleOrderJournalOfProject.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleProdPriceTrendAnalysisOfSale","SaleProdPriceTrendAnalysisOfSale",@"QuabevoData\Template\Report\SaleProdPriceTrendAnalysisOfSale.xml"
                ),
                new PrintTemplateInfo(  "Report_SaleProdPriceTrendAnalysisOfOut","SaleProdPriceTrendAnalysisOfOut",@"QuabevoData\Template\Report\SaleProdPriceTrendAnalysisOfOut.xml"
                ),
                new PrintTemplateInfo(  "Report_SalePayInvoiceAggregateBasic","SalePayInvoiceAggregateBasic",@"QuabevoData\Template\Report\SalePayInvoiceAggregateBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_SalePayInvoiceDetailBasic","SalePayInvoiceDetailBasic",@"QuabevoData\Template\Report\SalePayInvoiceDetailBasic.xml"
                ),
                new PrintTemplateInfo(  "Report_WarehouseInventoryDetail","WarehouseInventoryDetail",@"QuabevoData\Template\Report\WarehouseInventoryDetail.xml"
                )
            };


        /// <summary>
        /// Only stores its arguments; nothing is opened here, so LoadspreadSheet must be called
        /// before any method that touches spreadSheet.
        /// </summary>
        public PrintBuilder(PrintTemplateInfo printTemplate, byte[] fileBytes, Window SelfView, IPrintDataFill printDataFill)
        {
            _printDataFill = printDataFill;
            _fileBytes = fileBytes;
            _SelfView = SelfView;
            _printTemplate = printTemplate;
        }

        /// <summary>
        /// Builds a fresh sheet on each call and replaces the spreadSheet field with it. The
        /// template bytes are opened inside a using block, so the stream is disposed once OpenXml
        /// returns. Grid lines and both tab strips are hidden. The data filler then runs in a fixed
        /// order: ClearGrid in Load mode, AddCustomField with the template name, and FillGrid, so
        /// the fill works on a sheet that was already reset and given its custom fields.
        /// </summary>
        public GcSpreadSheet LoadspreadSheet()
        {
            spreadSheet = new GcSpreadSheet();
            using (MemoryStream sprStream = new MemoryStream(_fileBytes))
            {
                spreadSheet.OpenXml(sprStream);
            }
            spreadSheet.ShowGridLine = false;
            spreadSheet.View.TabStripVisibility = System.Windows.Visibility.Hidden;
            spreadSheet.TabStripVisibility = System.Windows.Visibility.Hidden;
            _printDataFill.ClearGrid(spreadSheet, TemplateDataType.Load);
            _printDataFill.AddCustomField(spreadSheet, _printTemplate.TemplateName);
            _printDataFill.FillGrid(spreadSheet);
            return spreadSheet;
        }

        /// <summary>
        /// Wraps a sheet the caller already has and fills it at once, without clearing it or adding
        /// custom fields. _fileBytes and _printTemplate stay null here, so LoadspreadSheet cannot
        /// be used on an instance built this way, because a MemoryStream over a null array throws
        /// ArgumentNullException.
        /// </summary>
        public PrintBuilder(GcSpreadSheet _spreadSheet, Window SelfView, IPrintDataFill printDataFill)
        {
            _printDataFill = printDataFill;
            _SelfView = SelfView;
            spreadSheet = _spreadSheet;
            spreadSheet.View.TabStripVisibility = System.Windows.Visibility.Hidden;
            spreadSheet.TabStripVisibility = System.Windows.Visibility.Hidden;
            printDataFill.FillGrid(spreadSheet);
        }

        public static FileInfo[] GetTemplates(ModuleType moduleType)
        {
            
            // Only the part of the enum name before the first underscore picks the folder; for
            // example, a value named "Report_Sale" would look in the template path for "Report".
            string path = Core.Common.SOACaller.UrlHelper.GetTemplatepath(moduleType.ToString().Split('_')[0]);
            // A missing folder yields null rather than an empty array, so callers must check for
            // null before they enumerate.
            if (Directory.Exists(path))
            {
                
                DirectoryInfo Dir = new DirectoryInfo(path);
                FileInfo[] files = Dir.GetFiles("*" + ext);
                return files;
            }
            else
            {
                return null;
            }
        }

        internal void ClearGrid()
        {
           
            // Uses the ClearValue mode, unlike the Load mode that LoadspreadSheet passes when it
            // first opens a template.
            _printDataFill.ClearGrid(spreadSheet,TemplateDataType.ClearValue);
        }

        public void Print()
        {
            spreadSheet.Print();
        }

        /// <summary>
        /// Shows the preview as a modal child of _SelfView, with the shell blurred while the dialog
        /// is open. A null dialog result returns false. Otherwise the template the preview ended on
        /// replaces _printTemplate. A false result returns the preview's IsCreate flag, and a true
        /// result opens a new preview by calling itself again without a popup message, so each
        /// "next step" adds one level of recursion until the user cancels.
        /// </summary>
        public bool? PrintPreview(string strPopup=null)
        {
            var previewWindow = new CustomOutputPriview(this, _printTemplate, spreadSheet, _printDataFill);
            previewWindow.Owner = this._SelfView;
            previewWindow.KeyDown += PreviewWindow_KeyDown;
            if (strPopup != null)
            {
                // The message is shown from the Loaded handler, so the popup exists before Show is
                // called on it.
                previewWindow.Loaded += (sender, e) => { previewWindow.MessagePopup.Show(strPopup); };
            }
            ViewManager.ApplyBlurEffect();
            var dr = previewWindow.ShowDialog();
            // Runs after ShowDialog returns, which undoes the blur whatever the dialog's result
            // was.
            ViewManager.ResetWindowEffect();
            if (!dr.HasValue)
                return false;
            _printTemplate = previewWindow.PrintTemplate;
            if (dr.Value == false)//取消
            {
                return previewWindow.IsCreate;
            }
            else//下一步
            {
                return PrintPreview();
            }
        }

        private void PreviewWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                (sender as Window).Close();
            }
        }

        #region 设置表格中的值

        /// <summary>
        /// For each cell whose string tag, with every '*' and '#' removed, equals the column name
        /// or the column name followed by 1 through 10, this writes mark + column name as the
        /// cell's value and records that cell's row. For example, with column "Qty", tags "*Qty" at
        /// row 3 and "#Qty2" at row 5 both get the value mark + "Qty". If ccerows started empty, it
        /// ends as [5, 3].
        /// </summary>
        public static void SetSpreadSheetValueBytag(GcSpreadSheet spreadSheet, DataColumn col, string mark, ref List<int> ccerows)
        {
            var rowcount = spreadSheet.ActiveSheet.RowCount;
            var columnCount = spreadSheet.ActiveSheet.ColumnCount;
            for (int i = 0; i < rowcount; i++)
            {
                // Reset for each row, so a row is recorded only when one of its own cells matched.
                // After a match, every later column of that row adds the row again, which the
                // Distinct call below removes.
                int? ccerow;
                ccerow = null;
                for (int j = 0; j < columnCount; j++)
                {
                    object tag = spreadSheet.ActiveSheet.GetTag(i, j);
                    if (tag != null)
                    {
                        if (tag is string)
                        {
                            string exp = (string)tag;
                            exp = exp.Replace("*", "");
                            exp = exp.Replace("#", "");
                            if (col.ColumnName == exp)
                            {
                                spreadSheet.ActiveSheet.SetValue(i, j, mark + col.ColumnName);
                                ccerow = i;
                            }
                            // Covers the same field placed more than once in a template under
                            // numbered tags; a suffix above 10 is not matched.
                            for (int k = 1; k <= 10; k++)
                            {
                                if (col.ColumnName + k == exp)
                                {
                                    spreadSheet.ActiveSheet.SetValue(i, j, mark + col.ColumnName);
                                    ccerow = i;
                                }
                            }
                        }
                    }
                    if (ccerow.HasValue)
                    {
                        ccerows.Add(ccerow.Value);
                    }
                }
            }
            // Distinct keeps the first occurrence and Reverse flips the order, so rows scanned top
            // to bottom come back bottom first. ref is needed because the list is replaced, not
            // changed in place.
            ccerows=ccerows.Distinct().Reverse().ToList();
        }

        /// <summary>
        /// Looks up a workbook custom name equal to the column name. If that name points at a
        /// single cell, this tags that cell; if it points at a range, this tags the range's
        /// top-left cell. In both cases the tag is mark + column name and the tagged row is
        /// reported through ccerow. When no custom name exists, or its expression is neither kind,
        /// both the sheet and ccerow are left unchanged.
        /// </summary>
        public static void SetSpreadSheetTagByCustomName(GcSpreadSheet spreadSheet, DataColumn col, string mark, ref int ccerow)
        {
            var custom = spreadSheet.GetCustomName(col.ColumnName);
            if (custom != null)
            {
                if (custom.Expression is GrapeCity.CalcEngine.Expressions.CalcExternalCellExpression)
                {
                    var expr = custom.Expression as GrapeCity.CalcEngine.Expressions.CalcExternalCellExpression;
                    ccerow = expr.Row;
                    spreadSheet.ActiveSheet.SetTag(expr.Row, expr.Column, mark + col.ColumnName);
                }
                if (custom.Expression is GrapeCity.CalcEngine.Expressions.CalcExternalRangeExpression)
                {
                    var expr = custom.Expression as GrapeCity.CalcEngine.Expressions.CalcExternalRangeExpression;
                    ccerow = expr.StartRow;
                    spreadSheet.ActiveSheet.SetTag(expr.StartRow, expr.StartColumn, mark + col.ColumnName);
                }
            }
        }

        /// <summary> 获取当前表格支持扩展行的表格标识
        /// </summary>
        /// <param name="spreadSheet"></param>
        /// <returns></returns>
        public static List<int> FindExtendTableIndexes(GcSpreadSheet spreadSheet)
        {
            // Collects each row that has at least one tag starting with '*'. These are the rows
            // that SetSpreadSheetValue expands downward.
            List<int> indexes = new List<int>();
            var rowcount = spreadSheet.ActiveSheet.RowCount;
            var columnCount = spreadSheet.ActiveSheet.ColumnCount;
            for (int i = 0; i < rowcount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                {
                    string tag = spreadSheet.ActiveSheet.GetTag(i, j) as string;
                    if (tag != null && tag.StartsWith("*"))
                    {
                        indexes.Add(i);
                        // Stops at the first matching cell, so each row is added once per scan.
                        break;
                    }
                }
            }
            // Rows are found top to bottom, so reversing returns them in descending order, for
            // example [2, 7] becomes [7, 2].
            indexes = indexes.Distinct().Reverse().ToList();  //  倒序
            return indexes;
        }

        //  主要是扩展表格而用的
        public static void SetSpreadSheetValue(GcSpreadSheet spreadSheet, DataTable dt1, DataColumn col, int index)
        {
            // Writes row index of dt1 into every template cell whose normalized tag matches col.
            // The target row is the tag's row plus index, so for a tag at row 4, data row 0 lands
            // on row 4 and data row 2 lands on row 6. dt1.Rows[index] must exist, or the DataTable
            // indexer throws.
            var rowcount = spreadSheet.ActiveSheet.RowCount;
            var columnCount = spreadSheet.ActiveSheet.ColumnCount;
            for (int i = 0; i < rowcount; i++)
                for (int j = 0; j < columnCount; j++)
                {
                    string exp = spreadSheet.ActiveSheet.GetTag(i, j) as string;
                    if (exp == null)
                    {
                        continue;
                    }

                    // Both '*' and '#' markers are removed before comparison, so "*Qty", "#Qty"
                    // and "Qty" all match the column "Qty".
                    exp = exp.Replace("*", "");
                    exp = exp.Replace("#", "");
                    if (!string.IsNullOrEmpty(exp))
                    {
                        // Only tags that begin with a digit have the literal text "mark" removed;
                        // other tags keep it and so do not match a column name that lacks it.
                        if (Char.IsNumber(exp[0]))
                        {
                            exp = exp.Replace("mark", "");
                        }
                    }
                    if (col.ColumnName == exp)
                    {
                        var value = dt1.Rows[index][col.ColumnName];
                        var val = value;
                        // A value whose text starts with '+', '-', '=' or '@' is prefixed with a
                        // space, so the cell receives text that does not begin with a formula lead
                        // character. For example, "-5%" is stored as " -5%". A DBNull value gives
                        // empty text and is written unchanged.
                        if (val != null && (val.ToString().StartsWith("+") || val.ToString().StartsWith("-") || val.ToString().StartsWith("=") || val.ToString().StartsWith("@")))
                        {
                            val = " " + value;
                        }
                        spreadSheet.ActiveSheet.SetValue(i + index, j, val);
                    }

                    //解决同一个单据里面相同的字段出现问题
                    for (int k = 1; k <= 10; k++)
                    {
                        if (col.ColumnName + k == exp)
                        {
                            var value = dt1.Rows[index][col.ColumnName];
                            var val = value;
                            if (val != null && (val.ToString().StartsWith("+") || val.ToString().StartsWith("-") || val.ToString().StartsWith("=") || val.ToString().StartsWith("@")))
                            {
                                val = " " + value;
                            }
                            spreadSheet.ActiveSheet.SetValue(i + index, j, val);
                        }
                    }
                }
        }
        #endregion

     

        #region  打印预览,当前表格设置打印方向
        /// <summary>
        /// 自定义打印方向
        /// </summary>
        /// <param name="PageOrientation"></param>
        public void PrintPreviewWithOutTool(GrapeCity.Windows.SpreadSheet.Data.PrintPageOrientation PageOrientation)
        {
            // These print settings stay on the active sheet after the preview, so a later Print
            // call uses the same orientation and no border.
            spreadSheet.ActiveSheet.PrintInfo.Orientation = PageOrientation;
            spreadSheet.ActiveSheet.PrintInfo.ShowBorder = false;
            spreadSheet.PrintPreview();
        }
        #endregion

        /// <summary>
        /// An empty suggestion returns before any dialog is shown. Otherwise every '*', '.', '/'
        /// and '\' is removed from the suggested name, so "Sale.Report/2" becomes "SaleReport2".
        /// Because dots are removed, any extension in the suggestion is dropped and the dialog
        /// filter supplies one.
        /// </summary>
        public void ExportExcel(string currentFilePath)
        {
            if (string.IsNullOrEmpty(currentFilePath))
                return;
            currentFilePath = currentFilePath.Replace(@"*", "");
            currentFilePath = currentFilePath.Replace(@".", "");
            currentFilePath = currentFilePath.Replace(@"/", "");
            currentFilePath = currentFilePath.Replace(@"\", "");

            // GetIsOffice2003OrOlder returns false, so this always picks XLSX and the ".xlsx"
            // filter.
            var retsult = GetIsOffice2003OrOlder();
            SpreadFileFormat sprformat = retsult ? SpreadFileFormat.Biff8 : SpreadFileFormat.XLSX;
            switch (sprformat)
            {
                case SpreadFileFormat.Biff8:
                    SAVE_FILE_FILTER = "Excel 2003(*.xls)|*.xls";
                    break;
                case SpreadFileFormat.XLSX:
                    SAVE_FILE_FILTER = "Excel 2007(*.xls)|*.xlsx";
                    break;
                default:
                    SAVE_FILE_FILTER = "Excel 2003(*.xls)|*.xls";
                    break;
            }
            SaveFileDialog fileDialog;
            bool? retValue;

            try
            {
                fileDialog = new SaveFileDialog()
                {
                    FileName = currentFilePath,
                    Filter = SAVE_FILE_FILTER
                };
                // The dialog result only controls whether saving goes ahead; the format that is
                // written comes from the extension of the name the user finally picks, through
                // GetFileFormat.
                retValue = fileDialog.ShowDialog();
            }
            catch (System.InvalidOperationException ioex)
            {
                // A dialog that cannot open shows a warning, records the error through the service
                // error log request, and leaves without saving.
                MessageDialogView.ShowWarning(_SelfView, "文件名路径无效，请重新选择保存路径或联系在线客服解决。", MessageDialogButton.OK);
                var errorMessage = Core.Common.Helpers.LogHelper.CollectError(ioex, "NO UI", false);
                Core.Common.SOACaller.QuabevoErrorLogInfo.New(0, 0, null, errorMessage, Core.Common.SOACaller.QuabevoErrorLogType.MainProgram, string.Empty, string.Empty).Request();
                return;
            }
            // Only an explicit false stops here; a null result goes on to save under the dialog's
            // FileName.
            if (retValue.HasValue && retValue.Value == false) //Canceled
                return;
            try
            {
                // A file in use and a folder without write access are reported here; other save
                // errors reach the caller.
                SaveFile(fileDialog.FileName);
                // Reached only when SaveFile returned without throwing; the popup is shown and
                // then the saved file is opened.
                _printDataFill.MessagePopUpPanel.Show("文件已经成功导出！");
                ExcelHelper.OpenExcel(fileDialog.FileName);// 保存好文件之后，就启动文件

            }
            catch (IOException ex)
            {
                // 保证只处理自己的异常
                WpfTask.FactoryStartNew(() => Core.Common.Helpers.LogHelper.WriteExceptionToLog(ex, null, "导入导出异常"));
                // This warning passes a message key rather than a full sentence, unlike the other
                // warnings in this method.
                MessageDialogView.ShowWarning(_SelfView, "Message_FileReferenced!", MessageDialogButton.OK);
            }
            catch (UnauthorizedAccessException ex)
            {
                WpfTask.FactoryStartNew(() => Core.Common.Helpers.LogHelper.WriteExceptionToLog(ex, null, "导入导出异常"));
                MessageDialogView.ShowWarning(_SelfView, "文件名路径无效，请重新选择保存路径或联系在线客服解决。", MessageDialogButton.OK);
            }
        }
        /// <summary>
        /// Records the format of the last successful save; it is set only by SaveFile.
        /// </summary>
        internal SpreadFileFormat CurrentFileFormat
        {
            get { return _currentFileFormat; }
            set
            {
                if (CurrentFileFormat != value)
                {
                    _currentFileFormat = value;
                }
            }
        }
        /// <summary>
        /// Records the path of the last successful save; it is set only by SaveFile.
        /// </summary>
        public string CurrentFilePath
        {
            get { return _currentFilePath; }
            set
            {
                if (CurrentFilePath != value)
                {
                    _currentFilePath = value;
                }
            }
        }
        /// <summary>
        /// Both CurrentFileFormat and CurrentFilePath are updated only after InnerSaveFile returns
        /// true. InnerSaveFile either returns true or throws, so any exception leaves both
        /// properties as they were and reaches the caller.
        /// </summary>
        public bool SaveFile(string fileName)
        {
            SpreadFileFormat fileFormat;
            bool ret = true;

            ret = InnerSaveFile(fileName, out fileFormat);

            if (ret)
            {
                CurrentFileFormat = fileFormat;
                CurrentFilePath = fileName;
            }
            return ret;
        }

        /// <summary>
        /// 返回当前是否使用Excel2003及旧的版本
        /// </summary>
        public static bool GetIsOffice2003OrOlder()
        {
            // Fixed at false, so export always offers the XLSX format.
            return false;   
        } 

        

        /// <summary>
        /// File.Create creates the target or truncates an existing file before anything is written,
        /// so a save that fails partway can leave a shorter or empty file behind. The wait cursor
        /// is shown only while the sheet is being written. The finally block closes the stream and
        /// clears the cursor override whether or not the write succeeds.
        /// </summary>
        private bool InnerSaveFile(string fileName, out SpreadFileFormat fileFormat)
        {
            GcSpreadSheet sprSheet = this.spreadSheet;
            Stream s = null;

            fileFormat = GetFileFormat(fileName);

            try
            {
                //为写入打开文件
                s = File.Create(fileName);
            }
            catch (IOException ex)
            {
                throw ex;
            }
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // Unkown extensions fall to the default branch, so a name such as "report.txt"
                // receives spreadsheet XML rather than Excel data.
                switch (fileFormat)
                {
                    case SpreadFileFormat.XLSX:
                        sprSheet.SaveExcel(s, ExcelFileFormat.XLSX);
                        break;
                    case SpreadFileFormat.Biff8:
                        sprSheet.SaveExcel(s, ExcelFileFormat.XLS);
                        break;
                    default:
                        sprSheet.SaveXml(s);
                        break;
                }
            }
            catch (IOException ex)
            {
                throw ex;
            }
            finally
            {
                // 确保完成关闭文件
                if (s != null)
                {
                    s.Close();
                }
                Mouse.OverrideCursor = null;
            }
            
            return true;
        }

        /// <summary>
        /// Matching ignores case because the extension is lowered first, so "A.XLSX" maps to XLSX.
        /// A name with no extension gives an empty string and therefore Unkown.
        /// </summary>
        private SpreadFileFormat GetFileFormat(string fileName)
        {
            string fileExt = Path.GetExtension(fileName).ToLower();

            switch (fileExt)
            {
                //Excel2003
                case ".xls":
                    return SpreadFileFormat.Biff8;
                //Excel2007
                case ".xlsx":
                    return SpreadFileFormat.XLSX;
                default:
                    return SpreadFileFormat.Unkown;
            }
            
        }





        public Action ExportExcelAction { get; set; }
    }
}
