using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Tests.Data;
using Quabevo.View.ListImportExport;
using Xunit;

namespace Quabevo.Tests.ViewExcel
{
    /// <summary>
    /// 045's ListImportExport/ProductExcel as the product list's Import runs it, from the workbook on (the file
    /// dialog and the loading don't run under Mono), against the template database. Writing a product needs
    /// ClassFactory (PrimaryNumChecker, see DataTest), so the service's ImportProdInfo keeps what it is handed;
    /// every other call goes to the real service, and new products are numbered by the real serial-number service.
    /// </summary>
    public class ProductExcelTests : DataTest
    {
        private sealed class KeepImport : IInterceptor
        {
            public List<ProdInfo> Imported;

            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == "ImportProdInfo")
                    Imported = (List<ProdInfo>)invocation.Arguments[0];
                else
                    invocation.Proceed();
            }
        }

        /// <summary>RealImport on a ProductExcel made as the list makes it (the owner window, here none, is left out).</summary>
        private static string Import(IProdInfoService prodInfoService, IWorkbook workbook)
        {
            var excel = Activator.CreateInstance(typeof(ProductExcel), null, new List<CustomPropInfo> { new CustomPropInfo { PropName = "Color" } }, prodInfoService, Get<IWarehouseInfoService>(), Get<ISerialNumService>());
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(ProductExcel).GetMethod("RealImport", flags).Invoke(excel, new object[] { workbook, workbook.GetSheetAt(0), "prods.xls" });
            return (string)typeof(ExcelBase).GetProperty("ImportResult", flags).GetValue(excel);
        }

        private static void Row(ISheet sheet, int index, params string[] cells)
        {
            var row = sheet.CreateRow(index);
            for (int i = 0; i < cells.Length; i++)
                row.CreateCell(i).SetCellValue(cells[i]);
        }

        [Fact]
        public void Import_StoresTheCheckedRowsUnderTheirNewCategoryNumberedOnFromTodaysProducts_AndReportsTheFaultyRow()
        {
            var day = DateTime.Today.ToString("yyyyMMdd");
            Seed(new ProdInfo { ProdNo = "WP-" + day + "-0001", ProdName = "Gear" });
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet();
            Row(sheet, 3, "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "Color");
            Row(sheet, 4, "Metal", "Screws", "", "", "Bolt", "pc");
            Row(sheet, 5, "Metal", "", "", "", "Nut", "");
            Row(sheet, 6, "Metal", "Screws", "", "", "Washer", "pc", "", "", "", "", "", "", "", "", "", "red");
            var keep = new KeepImport();
            var service = new ProxyGenerator().CreateInterfaceProxyWithTarget(Get<IProdInfoService>(), keep);

            var result = Import(service, workbook);

            var screws = Get<IProdInfoService>().GetProdCategorys().Single(x => x.CategoryFullName == "Metal > Screws");
            Assert.Equal(new[] { "Bolt", "Washer" }, keep.Imported.Select(x => x.ProdName));
            Assert.All(keep.Imported, x => Assert.Equal(screws.CatCode, x.CatCode));
            Assert.Equal("red", keep.Imported[1].PropValue1);
            Assert.Equal(new[] { "WP-" + day + "-0002", "WP-" + day + "-0003" }, keep.Imported.Select(x => x.ProdNo));
            Assert.Contains("第6行：“单位”为必填项；", result);
        }
    }
}
