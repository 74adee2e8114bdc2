/*
 * Fills print data for a warehouse entry bill. GetData turns the bill and its product lines into a
 * DataSet of two tables: a detail table with one row per product, and a header table with one row
 * of bill, party and total fields. Both tables take their column names from TableMataData for the
 * module type that ModuleType derives from the bill's EnterType. Values are then added by
 * position, so each row's order must match the column order those lists return. AddCustomField
 * adds one labelled row per valid custom property to system templates, and a failure in GetData is
 * logged and yields empty tables of the same names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service.Base;
using Quabevo.Module.CustomOutPut.Common;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.View.PrintData
{
    /// <summary>
    /// 入库单打印数据
    /// </summary>
    public class EnterWarehouseBillPrintDataFill<T> : PrintDataFillBase<T> where T : EnterWarehouseBillInfo
    {
        /// <summary>
        /// Used only for purchase receipts, where its five property values fill the header row. It
        /// may be null, and then those five cells print as empty strings.
        /// </summary>
        private readonly SupplierInfo _supplierInfo;
        /// <summary>
        /// Used for sales returns and the default layout, where its five property values fill the
        /// header row. When null, those cells print as empty strings.
        /// </summary>
        private readonly CustomerInfo _customerInfo;
        /// <summary>
        /// Read from _currentInfo.EnterType on every access rather than cached, so GetData and
        /// AddCustomField each see the bill's current EnterType.
        /// </summary>
        public override ModuleType ModuleType
        {
            get
            {
                // EnterType decides the module type, named as the field lists (TableMataData) know it: a
                // purchase receipt prints the supplier (EnterWarehouseBill), a sales return the customer
                // (EnterWarehouseBill_Saled), every other receipt the other party (EnterWarehouseBill_Other),
                // as the bill screen picks the template list and the party it hands over. This choice
                // drives both the column lists and the row layout in GetData.
                switch (_currentInfo.EnterType)
                {
                    case EnterType.PurchaseEnter:
                        return ModuleType.EnterWarehouseBill;
                    case EnterType.Return:
                        return ModuleType.EnterWarehouseBill_Saled;
                    default:
                        return ModuleType.EnterWarehouseBill_Other;
                }
            }
        }

        /// <summary>
        /// Either party may be null, since the header row checks each one before reading its
        /// properties; which one matters depends on EnterType.
        /// </summary>
        public EnterWarehouseBillPrintDataFill(T currentInfo, SupplierInfo supplierInfo, CustomerInfo customerInfo,
            IList<CustomPropInfo> customProps, PopUpPanelControl messagePopUpPanel)
            : base(currentInfo, messagePopUpPanel)
        {
            _supplierInfo = supplierInfo;
            _customerInfo = customerInfo;
            // TableMataData receives the custom properties here, in the constructor, so this
            // happens before GetData or AddCustomField can run on this instance.
            TableMataData.InitCustomProps(customProps);
        }

        /// <summary>
        /// Builds the detail table and then the header table, each by first creating columns from
        /// the metadata lists and then adding rows by position. Any exception inside, including a
        /// row with more values than the table has columns, ends in the catch below. The result
        /// then still holds both table names, but with no columns or rows.
        /// </summary>
        public override DataSet GetData()
        {
            var set = new DataSet();

            try
            {
                // The table names are what the two tables are looked up by, and the catch block
                // recreates the same two names.
                DataTable dt = new DataTable { TableName = "详细信息" };
                // The column list comes from the module type, so a purchase receipt, a sales
                // return and another receipt can each have a different set of detail columns.
                List<string> detailDataTitles = TableMataData.ParseTableMataDataFields(ModuleType);
                foreach (string title in detailDataTitles)
                {
                    // Only these five titles get double columns, matching the double values cast
                    // below. Every other column is added without a type and so defaults to string
                    // in a DataTable.
                    if (title == "单价" || title == "优惠金额" || title == "金额" || title == "入库数量" || title == "数量")
                    {
                        dt.Columns.Add(title, typeof(double));
                    }
                    else
                    {
                        dt.Columns.Add(title);
                    }
                }
                // Rows are numbered from 1 in list order. The number is the first value of each
                // row and fills the first column.
                int index = 1;
                foreach (ProdInfoOfEnterWarehouse proEntity in _currentInfo.UIProdInfos)
                {
                    // DataRowCollection.Add matches values to columns by position, not by name. If
                    // the field list has fewer columns than the 15 values given here, Add throws
                    // and the catch takes over. If it has more, the extra columns get their
                    // default values.
                    dt.Rows.Add(index
                        , proEntity.ProdCustomNo
                        , proEntity.ProdName
                        , proEntity.DescItem
                        , proEntity.Unit
                        , proEntity.Quantity.HasValue ? (double)proEntity.Quantity.Value : 0
                        , (double)(proEntity.UnitPrice.HasValue ? proEntity.UnitPrice.Value : 0)
                        , (double)proEntity.Amount
                        , proEntity.Remarks
                        , proEntity.ProBarcode
                        , proEntity.PropValue1
                        , proEntity.PropValue2
                        , proEntity.PropValue3
                        , proEntity.PropValue4
                        , proEntity.PropValue5);
                    index++;
                }
                set.Tables.Add(dt);

                // This header table holds exactly one row, the bill's main fields and totals.
                DataTable dtTitle = new DataTable { TableName = "基本信息" };
                var mainDataTitles = TableMataData.ParseTableMataDataTitles(ModuleType);
                foreach (string t in mainDataTitles)
                {
                    // These two titles are the header's numeric columns. They receive the double
                    // aggregate amount and the double quantity total, while every other header
                    // column is untyped.
                    if (t == "总金额小写" || t == "入库数量合计")
                    {
                        dtTitle.Columns.Add(t, typeof(double));
                    }
                    else
                    {
                        dtTitle.Columns.Add(t);
                    }
                }

                // Null quantities count as 0. For example, lines with quantities 2, null and 1
                // give a total of 3.
                decimal total = _currentInfo.UIProdInfos.Sum(r => r.Quantity ?? 0);
                // The average price is the aggregate amount divided by the total quantity, passed
                // through Round.Price3 and printed as text. With an amount of 100 and a total of
                // 3, the division gives 33.333… before rounding. A total of 0 yields an empty
                // string instead, which avoids the DivideByZeroException that decimal division
                // would throw.
                string unitPrice = total == 0
                    ? string.Empty
                    : Round.Price3(_currentInfo.AggregateAmount/total).ToString();
          
                // The count of these properties decides how many of the bill's own PropValue
                // fields go into the header row, so it must agree with the column count from
                // ParseTableMataDataTitles.
                var customProps = TableMataData.EnterWareCustomPropInfos;
                switch (ModuleType)
                {
                    // Other receipts print the other party's name and contact, with no supplier or
                    // customer property columns, so this row is shorter than the other module
                    // types.
                    case ModuleType.EnterWarehouseBill_Other:
                        // With exactly three properties, the row carries only PropValue1 to
                        // PropValue3. Any other count, including zero, passes all five, so the row
                        // is two values longer.
                        if (customProps.Count == 3)
                        {
                            dtTitle.Rows.Add(_currentInfo.BillCustomNo
                                , (_currentInfo.EnterDate).FormatDateTime()
                                , _currentInfo.StoreRoom
                                , _currentInfo.OtherEnterName
                                , _currentInfo.OtherEnterContacterName
                                , string.Format("总金额：{0}",_currentInfo.AggregateAmount.CurrencyToChineseUpper())
                                , (double)_currentInfo.AggregateAmount
                                , _currentInfo.EnterFormatAddress
                                , _currentInfo.ProjectName
                                , _currentInfo.Remarks
                                , _currentInfo.OurContacterName
                                , _currentInfo.PropValue1
                                , _currentInfo.PropValue2
                                , _currentInfo.PropValue3
                                , (double)total
                                , unitPrice);
                        }
                        else
                        {
                            dtTitle.Rows.Add(_currentInfo.BillCustomNo
                                , (_currentInfo.EnterDate).FormatDateTime()
                                , _currentInfo.StoreRoom
                                , _currentInfo.OtherEnterName
                                , _currentInfo.OtherEnterContacterName
                                , string.Format("总金额：{0}", _currentInfo.AggregateAmount.CurrencyToChineseUpper())
                                , (double)_currentInfo.AggregateAmount
                                , _currentInfo.EnterFormatAddress
                                , _currentInfo.ProjectName
                                , _currentInfo.Remarks
                                , _currentInfo.OurContacterName
                                , _currentInfo.PropValue1
                                , _currentInfo.PropValue2
                                , _currentInfo.PropValue3
                                , _currentInfo.PropValue4
                                , _currentInfo.PropValue5
                                , (double)total
                                , unitPrice);
                        }
                        break;
                    // Purchase receipts print the supplier's name, contact and phone from the
                    // bill. These are followed by the five supplier property values, which are
                    // filled even when only three bill properties are printed.
                    case ModuleType.EnterWarehouseBill:
                        // As for other receipts, three properties drop the bill's PropValue4 and
                        // PropValue5. The supplier's five values are passed in both branches.
                        if (customProps.Count == 3)
                        {
                            dtTitle.Rows.Add(
                            _currentInfo.BillCustomNo
                                , (_currentInfo.EnterDate).FormatDateTime()
                                , _currentInfo.StoreRoom
                                , _currentInfo.SupplierName
                                , _currentInfo.SupplierContacterName
                                , _currentInfo.SupplierTelNo
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue1
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue2
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue3
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue4
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue5
                                , string.Format("总金额：{0}", _currentInfo.AggregateAmount.CurrencyToChineseUpper())
                                , (double)_currentInfo.AggregateAmount
                                , _currentInfo.EnterFormatAddress
                                , _currentInfo.ProjectName
                                , _currentInfo.Remarks
                                , _currentInfo.OurContacterName
                                , _currentInfo.PropValue1
                                , _currentInfo.PropValue2
                                , _currentInfo.PropValue3
                                , (double)total
                                , unitPrice);
                        }
                        else
                        {
                            dtTitle.Rows.Add(
                            _currentInfo.BillCustomNo
                                , (_currentInfo.EnterDate).FormatDateTime()
                                , _currentInfo.StoreRoom
                                , _currentInfo.SupplierName
                                , _currentInfo.SupplierContacterName
                                , _currentInfo.SupplierTelNo
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue1
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue2
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue3
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue4
                                , _supplierInfo == null ? string.Empty : _supplierInfo.PropValue5
                                , string.Format("总金额：{0}", _currentInfo.AggregateAmount.CurrencyToChineseUpper())
                                , (double)_currentInfo.AggregateAmount
                                , _currentInfo.EnterFormatAddress
                                , _currentInfo.ProjectName
                                , _currentInfo.Remarks
                                , _currentInfo.OurContacterName
                                , _currentInfo.PropValue1
                                , _currentInfo.PropValue2
                                , _currentInfo.PropValue3
                                , _currentInfo.PropValue4
                                , _currentInfo.PropValue5
                                , (double)total
                                , unitPrice);
                        }
                        break;
                    // Sales returns use the same layout as purchase receipts, but with the
                    // customer's name, contact, phone and five property values in the party
                    // positions.
                    case ModuleType.EnterWarehouseBill_Saled:
                        if (customProps.Count == 3)
                        {
                            dtTitle.Rows.Add(
                            _currentInfo.BillCustomNo
                                , (_currentInfo.EnterDate).FormatDateTime()
                                , _currentInfo.StoreRoom
                                , _currentInfo.CustomerName
                                , _currentInfo.CustomerContacterName
                                , _currentInfo.CustomerTelNo
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue1
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue2
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue3
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue4
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue5
                                , string.Format("总金额：{0}", _currentInfo.AggregateAmount.CurrencyToChineseUpper())
                                , (double)_currentInfo.AggregateAmount
                                , _currentInfo.EnterFormatAddress
                                , _currentInfo.ProjectName
                                , _currentInfo.Remarks
                                , _currentInfo.OurContacterName
                                , _currentInfo.PropValue1
                                , _currentInfo.PropValue2
                                , _currentInfo.PropValue3
                                , (double)total
                                , unitPrice);
                        }
                        else
                        {
                            dtTitle.Rows.Add(
                            _currentInfo.BillCustomNo
                                , (_currentInfo.EnterDate).FormatDateTime()
                                , _currentInfo.StoreRoom
                                , _currentInfo.CustomerName
                                , _currentInfo.CustomerContacterName
                                , _currentInfo.CustomerTelNo
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue1
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue2
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue3
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue4
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue5
                                , string.Format("总金额：{0}", _currentInfo.AggregateAmount.CurrencyToChineseUpper())
                                , (double)_currentInfo.AggregateAmount
                                , _currentInfo.EnterFormatAddress
                                , _currentInfo.ProjectName
                                , _currentInfo.Remarks
                                , _currentInfo.OurContacterName
                                , _currentInfo.PropValue1
                                , _currentInfo.PropValue2
                                , _currentInfo.PropValue3
                                , _currentInfo.PropValue4
                                , _currentInfo.PropValue5
                                , (double)total
                                , unitPrice);
                        }
                        break;
                    // Any other module type is filled with the same customer layout as sales
                    // returns, in both the three-property and the other branch.
                    default:

                        if (customProps.Count == 3)
                        {
                            dtTitle.Rows.Add(
                            _currentInfo.BillCustomNo
                                , (_currentInfo.EnterDate).FormatDateTime()
                                , _currentInfo.StoreRoom
                                , _currentInfo.CustomerName
                                , _currentInfo.CustomerContacterName
                                , _currentInfo.CustomerTelNo
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue1
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue2
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue3
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue4
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue5
                                , string.Format("总金额：{0}", _currentInfo.AggregateAmount.CurrencyToChineseUpper())
                                , (double)_currentInfo.AggregateAmount
                                , _currentInfo.EnterFormatAddress
                                , _currentInfo.ProjectName
                                , _currentInfo.Remarks
                                , _currentInfo.OurContacterName
                                , _currentInfo.PropValue1
                                , _currentInfo.PropValue2
                                , _currentInfo.PropValue3
                                , (double)total
                                , unitPrice);
                        }
                        else
                        {
                            dtTitle.Rows.Add(
                             _currentInfo.BillCustomNo
                                , (_currentInfo.EnterDate).FormatDateTime()
                                , _currentInfo.StoreRoom
                                , _currentInfo.CustomerName
                                , _currentInfo.CustomerContacterName
                                , _currentInfo.CustomerTelNo
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue1
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue2
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue3
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue4
                                , _customerInfo == null ? string.Empty : _customerInfo.PropValue5
                                , string.Format("总金额：{0}", _currentInfo.AggregateAmount.CurrencyToChineseUpper())
                                , (double)_currentInfo.AggregateAmount
                                , _currentInfo.EnterFormatAddress
                                , _currentInfo.ProjectName
                                , _currentInfo.Remarks
                                , _currentInfo.OurContacterName
                                , _currentInfo.PropValue1
                                , _currentInfo.PropValue2
                                , _currentInfo.PropValue3
                                , _currentInfo.PropValue4
                                , _currentInfo.PropValue5
                                , (double)total
                                , unitPrice);
                        }
                        break;
                }
                // The header table is added second, after the detail table. If the switch throws,
                // the catch builds a new set, so a half-filled set is never returned.
                set.Tables.Add(dtTitle);
            }
            catch (Exception ex)
            {
                // The exception text is collected and sent as an error log entry of the
                // main-program type before the user is told, so the failure is recorded even if
                // the dialog is dismissed.
                var logMsg = ex.CollectError("NO UI PrintDataFill ");
                QuabevoErrorLogInfo.New(0, 0, null, logMsg, QuabevoErrorLogType.MainProgram).Request();
                // The partly built set is replaced with one holding the same two table names but
                // no columns or rows. A caller that looks the tables up by name still finds them
                // and prints nothing.
                set = new DataSet();
                DataTable dt = new DataTable { TableName = "详细信息" };
                set.Tables.Add(dt);

                DataTable dtTitle = new DataTable { TableName = "基本信息" };
                set.Tables.Add(dtTitle);
                // The warning tells the user the template seems damaged and suggests deleting it
                // and creating it again. GetData then still returns the empty set below.
                MessageDialogEx.ShowWarning(System.Windows.Application.Current.MainWindow, "模板出现损坏，建议删除该模板并再次新建。\r\n如需协助，请加入答疑QQ群：123456789");
            }

            return set;
        }

        /// <summary>
        /// Inserts one labelled row per valid custom property into the active sheet, below row 10,
        /// using row 10's style, formula and tag as the pattern.
        /// </summary>
        public override void AddCustomField(GcSpreadSheet spreadSheet, string templateName)
        {
            // Only templates whose name contains this text are changed. Every other template is
            // left exactly as the user saved it.
            if (!templateName.Contains("系统模板"))
            {
                return;
            }

            // Each pair gives the printed label as Key and the field it stands for as Value. An
            // empty list leaves the sheet untouched.
            List<KeyValuePair<string, string>> customName = TableMataData.GetValidCustomPropNames(CustomPropType.EnterWareCustomPropInfo, ModuleType);
            for (int i = 0; i < customName.Count; i++)
            {
                // The insert position moves down by one per property, so the new rows stay in list
                // order. Two properties insert rows 11 and 12.
                spreadSheet.ActiveSheet.AddRows(11 + i, 1);
                // The row above is copied into the new row with its style, formula and tag. For i
                // greater than 0, the row above is the one inserted in the previous pass, so every
                // new row carries row 10's format.
                spreadSheet.ActiveSheet.CopyTo(10 + i, -1, 11 + i, -1, 1, -1, GrapeCity.Windows.SpreadSheet.Data.CopyToOption.Style | GrapeCity.Windows.SpreadSheet.Data.CopyToOption.Formula | GrapeCity.Windows.SpreadSheet.Data.CopyToOption.Tag);
                // Column 1 gets the label followed by a full-width colon, the same colon form used
                // in the total text of GetData.
                spreadSheet.ActiveSheet.SetValue(11 + i, 1, customName[i].Key + "：");
                // Column 7 shows the field name prefixed with "#" as its value. The tag on the
                // next line holds the bare field name without the prefix.
                spreadSheet.ActiveSheet.SetValue(11 + i, 7, "#" + customName[i].Value);
                spreadSheet.ActiveSheet.SetTag(11 + i, 7, customName[i].Value);
            }
        }
    }
}
