/*
 * Provides the shared flow for bringing a spreadsheet into a module and for sending entities out
 * through the module's template, built on NPOI workbooks. Import checks CanImport and lets the
 * user pick a file in a filter dialog. It then opens the file as a workbook and runs RealImport on
 * sheet 0 inside the loading wrapper, passing ImportResult to the callback. Export opens the
 * module's template, lets the subclass fill it through ExportToExcel, then writes it to the path
 * chosen in a save dialog. Both paths point _styleWorkbook at the active workbook and clear the
 * style cache first, so the colouring helpers create their styles in that workbook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Data.Entity;
using Quabevo.Special.Theme.Views;

namespace Quabevo.View.ListImportExport
{
    /// <summary>
    /// Excel导入导出的基类：导入时选文件、读第一个工作表交给子类检查和保存；导出时读模块的模板、由子类写入数据、另存
    /// </summary>
    public abstract class ExcelBase : IExcelBase
    {
        private readonly Window _owner;
        /// <summary>
        /// The workbook being imported or exported; SetCellFore creates its new styles and fonts
        /// here and does nothing while this is null.
        /// </summary>
        private IWorkbook _styleWorkbook;
        /// <summary>
        /// Coloured styles keyed by original style index and colour, e.g. style 5 with colour 10
        /// gives "5_10"; it is cleared whenever _styleWorkbook changes because a style index only
        /// has meaning inside one workbook.
        /// </summary>
        private readonly Dictionary<string, ICellStyle> _foreCellStyles = new Dictionary<string, ICellStyle>();

        protected ExcelBase(Window owner)
        {
            _owner = owner;
            // Init runs from the base constructor, before the derived constructor body, so an
            // override must not rely on fields that body assigns.
            Init();
        }

        /// <summary>导入导出所属的模块，定模板和文件名</summary>
        protected abstract SystemModule Module { get; }

        /// <summary>所在窗口，提示框以它为主</summary>
        protected Window SelfView
        {
            get { return _owner; }
        }

        /// <summary>表头所在行（从0起）</summary>
        protected int RowIndexOfHeader { get; set; }

        /// <summary>第一行数据所在行（从0起）</summary>
        protected int RowIndexOfFirstData { get; set; }

        protected int ColumnIndexOfFirstCustomProp { get; set; }

        /// <summary>
        /// Inclusive upper bound used by SetCustomPropHeader when it writes custom-field headers.
        /// </summary>
        protected int ColumnIndexOfLastCustomProp { get; set; }

        /// <summary>一行的列数</summary>
        protected int ColumnCount { get; set; }

        /// <summary>导入的结果，由RealImport写入，导入后交给afterImport</summary>
        protected string ImportResult { get; set; }

        protected virtual void Init()
        {
        }

        /// <summary>
        /// Runs after the style cache has been pointed at the template, so SetCellFore can be used
        /// while filling it.
        /// </summary>
        protected abstract void ExportToExcel(IWorkbook template, IEnumerable<Entity> infos);

        /// <summary>
        /// Checked first by Import; returning false ends the import before any dialog is shown.
        /// </summary>
        protected virtual bool CanImport()
        {
            return true;
        }

        /// <summary>检查并保存工作表里的数据，有数据保存时返回true</summary>
        protected abstract bool RealImport(IWorkbook workbook, ISheet sheet, string importFileName);

        /// <summary>
        /// Returns silently when CanImport is false or the dialog is not confirmed, and shows a
        /// warning and stops when opening the file raises an IOException, e.g. when another program
        /// holds it.
        /// </summary>
        public void Import(ILoading loading, Action<string> afterImport)
        {
            if (!CanImport())
                return;
            var dialog = new ImportExcelFilterDialogView(Module);
            if (dialog.ShowDialog() != true)
                return;
            var importFilePath = dialog.ImportFilePath;
            IWorkbook workbook;
            try
            {
                // The stream is closed once the workbook is built; only IOException is caught, so
                // other errors from WorkbookFactory.Create reach the caller.
                using (var fs = new FileStream(importFilePath, FileMode.Open, FileAccess.Read))
                    workbook = WorkbookFactory.Create(fs);
            }
            catch (IOException)
            {
                MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");
                return;
            }
            // The work runs inside loading.Loading; the second delegate hands ImportResult to
            // afterImport and the third shows an exception's message as a warning.
            loading.Loading(string.Empty, () =>
            {
                // Setting the style workbook inside the callback makes SetCellFore calls made from
                // RealImport apply to the imported workbook.
                _styleWorkbook = workbook;
                _foreCellStyles.Clear();
                // The lambda returns true whatever RealImport returns; subclasses report their
                // outcome through ImportResult.
                RealImport(workbook, workbook.GetSheetAt(0), Path.GetFileName(importFilePath));
                return true;
            }, () => afterImport(ImportResult), e => MessageDialogView.ShowWarning(SelfView, e.Message));
        }

        /// <summary>
        /// A missing template throws outside any try and reaches the caller; only an IOException
        /// while writing the chosen file becomes the warning. showSuccessMsg may be null.
        /// </summary>
        public void Export(IEnumerable<Entity> infos, Action showSuccessMsg, string fileNameSuffix = "")
        {
            var templatePath = Path.Combine(ExcelHelper.TemplatePath, ExcelConfig.TemplateFileName[Module]);
            var dialog = new SaveFileDialog { FileName = ExcelConfig.DefaultFileNameOfExport(Module, fileNameSuffix), DefaultExt = ".xls", Filter = "Excel 2003(*.xls)|*.xls" };
            if (dialog.ShowDialog() != true)
                return;
            IWorkbook template;
            using (var fs = new FileStream(templatePath, FileMode.Open, FileAccess.Read))
                template = WorkbookFactory.Create(fs);
            _styleWorkbook = template;
            _foreCellStyles.Clear();
            // The template is filled in memory before the output file is opened, so an exception
            // from ExportToExcel leaves no file created.
            ExportToExcel(template, infos);
            try
            {
                using (var fs = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write))
                    template.Write(fs);
            }
            catch (IOException)
            {
                MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");
                return;
            }
            // The success callback runs only after the write has completed.
            if (showSuccessMsg != null)
                showSuccessMsg();
        }

        /// <summary>单元格的文本（去掉首尾空白），空单元格为空字符串</summary>
        protected string GetCellvalue(ICell cell)
        {
            if (cell == null)
                return string.Empty;
            // A formula cell is read by the type of its cached result, so e.g. =1+2 gives "3"
            // without evaluating the formula again.
            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    // Date-formatted numbers become DateTime text in the current culture and other
                    // numbers use double.ToString, e.g. 12.5 gives "12.5"; only string cells are
                    // trimmed.
                    return DateUtil.IsCellDateFormatted(cell) ? cell.DateCellValue.ToString() : cell.NumericCellValue.ToString();
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                case CellType.String:
                    return cell.StringCellValue.Trim();
                default:
                    // Blank, error and other cell types give an empty string.
                    return string.Empty;
            }
        }

        /// <summary>设置单元格字体颜色（10为红色）；同一原样式与颜色只建一个样式</summary>
        protected void SetCellFore(ICell cell, short color)
        {
            if (cell == null || _styleWorkbook == null)
                return;
            // Keying on original style and colour means all cells sharing a style and colour reuse
            // one new style instead of each adding a style to the workbook.
            var key = cell.CellStyle.Index + "_" + color;
            ICellStyle style;
            if (!_foreCellStyles.TryGetValue(key, out style))
            {
                style = _styleWorkbook.CreateCellStyle();
                style.CloneStyleFrom(cell.CellStyle);
                // The new font copies only name, height and bold from the original before taking
                // the colour, so other font settings of the original are not carried over.
                var font = _styleWorkbook.CreateFont();
                var templateFont = cell.CellStyle.GetFont(_styleWorkbook);
                font.FontName = templateFont.FontName;
                font.FontHeightInPoints = templateFont.FontHeightInPoints;
                font.IsBold = templateFont.IsBold;
                font.Color = color;
                style.SetFont(font);
                _foreCellStyles[key] = style;
            }
            cell.CellStyle = style;
        }

        /// <summary>该行各单元格恢复自动颜色</summary>
        protected void SetRowForeDefault(IRow row)
        {
            if (row == null)
                return;
            foreach (var cell in row.Cells)
            {
                // Each cell gets a cached style whose font colour is Automatic, rather than having
                // its original style put back.
                SetCellFore(cell, IndexedColors.Automatic.Index);
            }
        }

        /// <summary>表头写入自定义字段的名称，多出的列清空</summary>
        protected void SetCustomPropHeader(ISheet sheet, IList<CustomPropInfo> customPropInfos, int rowIndexOfHeader, int columnIndexOfFirstCustomProp)
        {
            // Creates the header row when it does not exist yet.
            var row = sheet.GetRow(rowIndexOfHeader) ?? sheet.CreateRow(rowIndexOfHeader);
            // Runs from the given start column to ColumnIndexOfLastCustomProp inclusive; with
            // start 5, last 7 and two custom fields, columns 5 and 6 get names and column 7 is
            // blanked. Null customPropInfos blanks the whole range, and a start past the last
            // column writes nothing.
            for (int i = 0; columnIndexOfFirstCustomProp + i <= ColumnIndexOfLastCustomProp; i++)
            {
                var cell = row.GetCell(columnIndexOfFirstCustomProp + i) ?? row.CreateCell(columnIndexOfFirstCustomProp + i);
                cell.SetCellValue(customPropInfos != null && i < customPropInfos.Count ? customPropInfos[i].PropName : string.Empty);
            }
        }

        /// <summary>把源行（带格式）复制到目标行，目标行原有的先删掉；同一行不动</summary>
        protected void RemoveAndCopyRow(ISheet sheet, int sourceRowIndex, int targetRowIndex)
        {
            // Copying a row onto itself would first remove the source, so equal indexes return
            // early.
            if (sourceRowIndex == targetRowIndex)
                return;
            // The existing target row is removed before the copy so the copy takes its place.
            var target = sheet.GetRow(targetRowIndex);
            if (target != null)
                sheet.RemoveRow(target);
            sheet.CopyRow(sourceRowIndex, targetRowIndex);
        }

        /// <summary>建齐该行的前count个单元格并清空其内容</summary>
        protected void ClearCellsValue(IRow row, int count)
        {
            // Cells 0 to count-1 are created when absent and set to empty text, so later GetCell
            // calls on them return a cell; count 0 does nothing.
            for (int i = 0; i < count; i++)
            {
                var cell = row.GetCell(i) ?? row.CreateCell(i);
                cell.SetCellValue(string.Empty);
            }
        }
    }
}
