/*
 * Checks stored settings and numbering through the services on a fresh database copy. Bill numbers
 * and custom numbers move past the ones already stored, and common parameters keep their type,
 * order and names. Departments and mixed parameters are updated in place, the stock-taking rule
 * round-trips, and a system print template stays the default after it is read and written back.
 * The custom-number setting is loaded into ModuleConfig by hand before GetCustomNo is called.
 */
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    public class SettingTests : DataTest
    {
        [Fact]
        public void NumbersFollowTheStoredBills()
        {
            var serial = Get<ISerialNumService>();
            // With no inquiry stored the sequence starts at 0001; saving a bill under that number
            // makes the next one 0002.
            var first = serial.GetPrimaryNo(SystemModule.Inquiry);
            Assert.EndsWith("-0001", first);
            Get<IInquireService>().Save(new InquireBillInfo { BillNo = first });
            Assert.True(serial.IsExistPrimaryNo(SystemModule.Inquiry, first));
            Assert.EndsWith("-0002", serial.GetPrimaryNo(SystemModule.Inquiry));
            // As InitSerialNumSetting loads them (it reaches the setting service through ClassFactory).
            ModuleConfig.CustomSerialNumSetting[SystemModule.PurchaseOrder] = Get<ICustomSerialNumSettingService>().GetSettingOrDefault(SystemModule.PurchaseOrder);
            var custom = serial.GetCustomNo(SystemModule.PurchaseOrder, Day);
            Seed(new PurchaseOrderBillInfo { BillNo = "DD-1", BillCustomNo = custom, PurchaseOrderDate = Day });
            // Storing a purchase order under the generated custom number on the same day makes the
            // next call give a different number.
            Assert.NotEqual(custom, serial.GetCustomNo(SystemModule.PurchaseOrder, Day));
        }

        [Fact]
        public void CommonParametersKeepTypeOrderAndNames()
        {
            var service = Get<ICommonParamService>();
            // The order number is generated before each save, so the second parameter comes after
            // the first.
            var kg = new UnitParam { ParamName = "kg", OrderNo = service.GenerateOrderNo(CommonParamType.UnitParam) };
            service.Save(kg);
            service.Save(new UnitParam { ParamName = "m", OrderNo = service.GenerateOrderNo(CommonParamType.UnitParam) });
            // The template database's 无 entry follows the two new ones in the full list.
            Assert.Equal(new[] { "kg", "m", "无" }, service.GetUnitParams().Select(x => x.ParamName));
            // With the two new parameters stored, the next order number is 30.
            Assert.Equal(30, service.GenerateOrderNo(CommonParamType.UnitParam));
            Assert.True(service.IsSameParamName(new UnitParam { ParamName = "kg" }));
            kg.IsDeleted = true;
            service.Save(kg);
            // Passing false leaves out the 无 entry, and the deleted kg is gone as well.
            Assert.Equal(new[] { "m" }, service.GetUnitParams(false).Select(x => x.ParamName));
        }

        [Fact]
        public void DepartmentsAndMixedParametersAreSavedAndReadBack()
        {
            var departments = Get<IDepartmentService>();
            var sales = new Department { DepartmentName = "Sales" };
            departments.Save(sales);
            departments.Save(new Department { DepartmentName = "Stock" });
            sales.DepartmentName = "Sales 2";
            departments.Save(sales);
            // Saving the same object again renames it and adds no row, so there are still two
            // departments; they are sorted by name so the comparison does not rest on the order
            // they are read in.
            Assert.Equal(new[] { "Sales 2", "Stock" }, departments.GetDepartments(false).Select(x => x.DepartmentName).OrderBy(x => x));
            var mix = Get<IMixParamService>();
            var guid = mix.GetDbGuid();
            mix.SetOrderDay(5);
            mix.SetOrderDay(6);
            // The database guid stays the same across the order-day writes, and the second
            // SetOrderDay overwrites the first.
            Assert.Equal(guid, mix.GetDbGuid());
            Assert.Equal(6, mix.GetOrderDay());
        }

        [Fact]
        public void StockTakingRuleIsSavedAndReadBack()
        {
            // As CheckWarehouseConfigViewModel: read on opening (nothing stored yet), saved on Save, read by the next opening.
            var mix = Get<IMixParamService>();
            Assert.Null(mix.GetCheckWareSetting());
            var rule = new CheckWarehouseSetting { MonthIntervalOfMonthPeriod = 3, WhichDay = 15 };
            mix.SaveCheckWareSetting(rule);
            var read = mix.GetCheckWareSetting();
            // A rule given only a month interval and a day comes back with the Month period.
            Assert.Equal(new object[] { CheckWarehousePeriod.Month, 3, 15 }, new object[] { read.Period, read.MonthIntervalOfMonthPeriod, read.WhichDay });

            read.Period = CheckWarehousePeriod.OneTime;
            read.OneTimeCheckDate = new System.DateTime(2030, 1, 2);
            mix.SaveCheckWareSetting(read);
            read = mix.GetCheckWareSetting();
            Assert.Equal(new object[] { CheckWarehousePeriod.OneTime, new System.DateTime(2030, 1, 2) }, new object[] { read.Period, read.OneTimeCheckDate });
        }

        [Fact]
        public void MonthlyStockTakeDatesStayWithinTheDeadline()
        {
            // Day 31 falls on the month's last day, which is never before today; a deadline of yesterday admits no date.
            var rule = new CheckWarehouseSetting { MonthIntervalOfMonthPeriod = 1, WhichDay = 31 };
            Assert.Empty(rule.GetNextCheckDateUntilDdeadline(System.DateTime.Today.AddDays(-1)));
            // A rule left at its defaults gives no date up to today either.
            Assert.Empty(new CheckWarehouseSetting().GetNextCheckDateUntilDdeadline(System.DateTime.Today));
        }

        [Fact]
        public void SystemPrintTemplateStaysSystemWhenReadAndSavedBack()
        {
            Seed(new PrintTemplateInfo("TestModule", "Sys", "t.rdlx") { IsDefaultOfServer = PrintTemplateDefaultType.System });
            var read = Get<ICustomOutPutService>().GetDBDefaultCustomPrintTemplate("TestModule");
            // The System default type reads back as IsDefault, and modifying the row as it was
            // read must keep it so.
            Assert.True(read.IsDefault);
            new Respository<PrintTemplateInfo>().Modify(read);
            Assert.True(Get<ICustomOutPutService>().GetDBDefaultCustomPrintTemplate("TestModule").IsDefault);
        }
    }
}
