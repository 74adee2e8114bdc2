/*
 * Drives the print-fill base class through a subclass that returns a hand-built DataSet. Field
 * positions are given either as workbook names, reached by reflection, or as cell tags whose first
 * character marks a header field ('#') or a line field ('*'). Load-mode clearing turns the names
 * into tags and empties the name table. Filling then repeats each line-tagged row once per line,
 * copying tags and pushing lower rows down, while plain clearing writes the marks back as cell
 * values. The remaining tests cover finding line rows, listing template files, and the
 * designer-to-print round trip through the builder's non-public members.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GrapeCity.CalcEngine.Expressions;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity;
using Quabevo.Module.CustomOutPut.Common;
using Xunit;

namespace Quabevo.Tests.Module.CustomOutPut
{
    /// <summary>
    /// The non-UI rules a print job rests on: 075's PrintDataFillBase fills a template's tagged cells from a bill's
    /// "基本信息" (header) and "详细信息" (lines) tables through PrintBuilder's static helpers.
    /// </summary>
    public class PrintDataFillTests
    {
        /// <summary>A fill whose data is given: the base's FillGrid/ClearGrid are what run.</summary>
        private class Fill : PrintDataFillBase<SaleOrderBillInfo>
        {
            private readonly DataSet _data;
            /// <summary>
            /// The base gets null for both constructor arguments; the bill data comes only from the
            /// set handed in here.
            /// </summary>
            public Fill(DataSet data) : base(null, null) { _data = data; }
            public override ModuleType ModuleType { get { return ModuleType.SaleOrderBill; } }
            public override DataSet GetData() { return _data; }
            /// <summary>
            /// Does nothing, so the sheet holds only the fields a test places itself.
            /// </summary>
            public override void AddCustomField(GcSpreadSheet spreadSheet, string templateName) { }
        }

        /// <summary>
        /// Each array must follow its table's column order: header as (单号, 备注), lines as (integer
        /// 行号, 物品名称); one detail row is added per array in lines.
        /// </summary>
        private static DataSet Data(object[] header, params object[][] lines)
        {
            var head = new DataTable("基本信息");
            head.Columns.Add("单号");
            head.Columns.Add("备注");
            head.Rows.Add(header);
            var detail = new DataTable("详细信息");
            detail.Columns.Add("行号", typeof(int));
            detail.Columns.Add("物品名称");
            foreach (var line in lines) detail.Rows.Add(line);
            // The detail table is added before the header, so it sits at index 0 of the set.
            var ds = new DataSet();
            ds.Tables.Add(detail);
            ds.Tables.Add(head);
            return ds;
        }

        /// <summary>A template as the designer leaves it: fields as workbook names (the stand-in reads no files).</summary>
        private static Dictionary<string, NameInfo> Names(GcSpreadSheet spread)
        {
            // Returns the sheet's own private dictionary, not a copy, so names added here are the
            // ones the fill sees, and the emptiness check reads live state.
            return (Dictionary<string, NameInfo>)typeof(GcSpreadSheet).GetField("_customNames",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(spread);
        }

        private static void Name(GcSpreadSheet spread, string name, CalcExpression expression)
        {
            // Indexer assignment adds or replaces, so naming a field twice keeps the last
            // expression.
            Names(spread)[name] = new NameInfo(name, expression);
        }

        [Fact]
        public void PrintJob_LoadTagsNamedCells_FillExpandsDetailRowPerLine()
        {
            var spread = new GcSpreadSheet();
            var sheet = spread.ActiveSheet;
            // 单号 names a header cell in row 0; 行号 and 物品名称 start in row 2, which becomes the line
            // row.
            Name(spread, "单号", new CalcExternalCellExpression("Sheet1", 0, 1));
            Name(spread, "行号", new CalcExternalCellExpression("Sheet1", 2, 0));
            Name(spread, "物品名称", new CalcExternalRangeExpression("Sheet1", 2, 1, 2, 2));
            sheet.SetTag(2, 3, "*物品名称1");  // the same field a second time in the row
            sheet.SetTag(3, 1, "#备注");       // a header field below the lines
            // Three lines, plus values beginning with '-', '=' and '@', exercise both the row
            // expansion and the leading-space rule.
            var fill = new Fill(Data(new object[] { "PO-1", "@急" },
                new object[] { 1, "螺丝" }, new object[] { 2, "-M5" }, new object[] { 3, "=A1" }));

            // As PrintBuilder.LoadspreadSheet: tag the named cells, then fill.
            fill.ClearGrid(spread, TemplateDataType.Load);
            // Load-mode clearing consumes every workbook name and leaves a '*' tag on the first
            // cell of each line field's name.
            Assert.Empty(Names(spread));
            Assert.Equal("*物品名称", sheet.GetTag(2, 1));
            fill.FillGrid(spread);

            // The line row is repeated per line (tags copied), values starting with + - = @ get a leading space.
            Assert.Equal(new object[] { 1, 2, 3 }, Enumerable.Range(2, 3).Select(r => sheet.GetValue(r, 0)));
            Assert.Equal(new object[] { "螺丝", " -M5", " =A1" }, Enumerable.Range(2, 3).Select(r => sheet.GetValue(r, 1)));
            // The cell tagged *物品名称1 gets the same values as column 1, so the trailing digit only
            // tells apart a repeated placement of one field.
            Assert.Equal(new object[] { "螺丝", " -M5", " =A1" }, Enumerable.Range(2, 3).Select(r => sheet.GetValue(r, 3)));
            // Row 4 is a copy of the line row, tag included.
            Assert.Equal("*行号", sheet.GetTag(4, 0));
            Assert.Equal("PO-1", sheet.GetValue(0, 1));
            Assert.Equal(" @急", sheet.GetValue(5, 1));  // moved down by the two added rows
            // A new sheet has 200 rows (see the next test); three lines need two inserted rows,
            // giving 202.
            Assert.Equal(202, sheet.RowCount);
        }

        [Fact]
        public void ClearValue_WritesFieldMarksBackIntoTaggedCells()
        {
            var spread = new GcSpreadSheet();
            var sheet = spread.ActiveSheet;
            sheet.SetTag(0, 1, "#单号");
            sheet.SetTag(2, 0, "*行号");
            sheet.SetTag(2, 1, "*物品名称");
            sheet.SetTag(2, 3, "*物品名称2");
            var fill = new Fill(Data(new object[] { "PO-1", "" }, new object[] { 1, "螺丝" }));
            // Filling first replaces any marks with data, so the clearing below must restore them
            // from the tags alone.
            fill.FillGrid(spread);

            // The one-argument call writes each tag into its cell as the value.
            fill.ClearGrid(spread);

            Assert.Equal("#单号", sheet.GetValue(0, 1));
            // The suffix 2 of the repeated field is dropped when its mark is written back.
            Assert.Equal(new object[] { "*行号", "*物品名称", "*物品名称" },
                new[] { 0, 1, 3 }.Select(c => sheet.GetValue(2, c)));
            // A single line inserts no row, so row 3 stays empty and the count stays at 200.
            Assert.Null(sheet.GetValue(3, 0));
            Assert.Equal(200, sheet.RowCount);
        }

        [Fact]
        public void FindExtendTableIndexes_EachLineRowOnceBottomFirst()
        {
            var spread = new GcSpreadSheet();
            var sheet = spread.ActiveSheet;
            sheet.SetTag(1, 1, "#单号");
            sheet.SetTag(3, 0, "*行号");
            sheet.SetTag(3, 2, "*物品名称");
            sheet.SetTag(7, 4, "*金额");
            sheet.SetValue(9, 0, "*行号");  // a value, not a tag

            // Only rows holding a '*' tag count. Row 3 appears once despite two tags, the '#' row
            // and the row with *行号 as a value are ignored, and the result runs from the bottom up.
            Assert.Equal(new[] { 7, 3 }, PrintBuilder.FindExtendTableIndexes(spread));
        }

        [Fact]
        public void GetTemplates_ListsXmlFilesOfTheModuleFolderBeforeTheUnderscore()
        {
            // The folder is named after the module type's part before the underscore; if it did
            // not exist, the test creates it and removes it again.
            var folder = UrlHelper.GetTemplatepath("OutWarehouseBill");
            var existed = Directory.Exists(folder);
            Directory.CreateDirectory(folder);
            var created = new[] { "T75 模板.xml", "T75 other.txt" }.Select(f => Path.Combine(folder, f)).ToList();
            try
            {
                // Empty files are enough, since only names are listed.
                created.ForEach(f => File.WriteAllText(f, ""));
                var names = PrintBuilder.GetTemplates(ModuleType.OutWarehouseBill_Saled).Select(f => f.Name).ToList();
                Assert.Contains("T75 模板.xml", names);
                Assert.DoesNotContain("T75 other.txt", names);
            }
            finally
            {
                created.ForEach(File.Delete);
                if (!existed) Directory.Delete(folder);
            }
            // With the folder gone, GetTemplates returns null rather than an empty list.
            if (!existed) Assert.Null(PrintBuilder.GetTemplates(ModuleType.OutWarehouseBill_Saled));
        }

        [Fact]
        public void TemplateRoundTrip_DesignerSavesSheetPrintLoadsAndFillsIt()
        {
            // The designer's sheet: fields placed as SystemFieldSelection places them, a merged title, a named cell.
            var designer = new GcSpreadSheet();
            designer.ActiveSheet.SetValue(0, 0, "采购单");
            // The title spans one row and four columns; the span must survive saving and loading.
            designer.ActiveSheet.AddSpanCell(0, 0, 1, 4);
            designer.ActiveSheet.SetValue(2, 0, "*行号");
            designer.ActiveSheet.SetTag(2, 0, "*行号");
            designer.ActiveSheet.SetTag(2, 1, "*物品名称");
            // A header field given only as a workbook name, which loading turns into a tag before
            // the fill.
            Name(designer, "单号", new CalcExternalCellExpression("Sheet1", 1, 1));
            byte[] saved;
            using (var stream = new MemoryStream())
            {
                typeof(GcSpreadSheet).GetMethod("SaveXml").Invoke(designer, new object[] { stream });  // (the tests compile without WPF)
                saved = stream.ToArray();
            }

            // The four-argument constructor is reached by reflection. Its arguments are the
            // template info, the saved bytes, null, and the fill.
            var builder = (PrintBuilder)typeof(PrintBuilder).GetConstructors().Single(c => c.GetParameters().Length == 4).Invoke(new object[] {
                new PrintTemplateInfo("PurchaseOrderBill", "模板1", null), saved, null,
                new Fill(Data(new object[] { "PO-9", "" }, new object[] { 1, "螺丝" }, new object[] { 2, "螺母" })) });
            // The sheet returned by LoadspreadSheet is the one Print fills, so its values are read
            // after Print has run.
            var sheet = ((GcSpreadSheet)typeof(PrintBuilder).GetMethod("LoadspreadSheet").Invoke(builder, null)).ActiveSheet;
            typeof(PrintBuilder).GetMethod("Print").Invoke(builder, null);

            Assert.Equal("采购单", sheet.GetValue(0, 0));
            Assert.Equal(4, sheet.GetSpanCell(0, 0).ColumnCount);
            Assert.Equal("PO-9", sheet.GetValue(1, 1));
            // With two lines, row 2 holds the first, replacing the designer's *行号 text, and row 3
            // holds the inserted second.
            Assert.Equal(new object[] { 1, "螺丝", 2, "螺母" }, new[] { sheet.GetValue(2, 0), sheet.GetValue(2, 1), sheet.GetValue(3, 0), sheet.GetValue(3, 1) });
        }
    }
}
