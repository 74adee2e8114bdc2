/*
 * Builds the data set that a sale order print template is filled from. It holds a detail table
 * with one row per product line and a header table with a single row of order, customer and total
 * values. Column titles come from TableMataData for this module. Row values are positional, so
 * their order and count must match those titles. Custom properties go to TableMataData in the
 * constructor, before GetData can run; if GetData fails it logs, warns and returns both tables
 * empty. AddCustomField extends the system spreadsheet template with one row per valid custom
 * property.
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
using Quabevo.Data.Service.Base;
using Quabevo.Module.CustomOutPut.Common;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using System.Windows;

namespace Quabevo.View.PrintData
{
    public class SaleOrderBillPrintDataFill<T> : PrintDataFillBase<T> where T : SaleOrderBillInfo
    {
        /// <summary>
        /// Customer record that supplies five extra header values; it may be null, and GetData then
        /// writes empty strings for all five.
        /// </summary>
        private readonly CustomerInfo _customerInfo;

        /// <summary>
        /// Picks the module whose titles and custom properties TableMataData returns, both in
        /// GetData and in AddCustomField.
        /// </summary>
        public override ModuleType ModuleType { get { return ModuleType.SaleOrderBill; } }

        public SaleOrderBillPrintDataFill(T currentInfo, CustomerInfo customerInfo, IList<CustomPropInfo> customProps, PopUpPanelControl messagePopUpPanel)
            : base(currentInfo, messagePopUpPanel)
        {
            _customerInfo = customerInfo;
            TableMataData.InitCustomProps(customProps);
        }
        public override DataSet GetData()
        {
            var dataSet = new DataSet();
            try
            {
                var detailTable = new DataTable();
                detailTable.TableName = "详细信息";
                var detailTitles = TableMataData.ParseTableMataDataFields(ModuleType);
                foreach (string title in detailTitles)
                {
                    // These four titles get double columns, and the matching row values are cast
                    // to double before they are added; every other column holds text.
                    if (title == "单价" || title == "优惠金额" || title == "金额" || title == "数量")
                    {
                        detailTable.Columns.Add(title, typeof(double));
                    }
                    else { detailTable.Columns.Add(title); }
                }
                // Row numbers start at 1 and come first in each detail row, so the third product
                // line gets 3.
                int idCount = 1;
                foreach (var i in _currentInfo.UIProdInfos)
                {
                    // A missing quantity or unit price is written as 0, while Amount is cast
                    // directly. Rows.Add throws if it gets more values than the table has columns,
                    // and control then goes to the catch block below.
                    detailTable.Rows.Add(new object[]{idCount,
                    i.ProdCustomNo,
                    i.ProdName,
                    i.DescItem,
                    i.Unit,i.Quantity.HasValue?(double)i.Quantity.Value:0,
                    (double)((i.UnitPrice.HasValue)?i.UnitPrice.Value:0),
                    (double)i.Amount,
                    i.Remarks,
                    i.ProBarcode,
                    i.PropValue1,
                    i.PropValue2,
                    i.PropValue3,
                    i.PropValue4,
                    i.PropValue5,
                });
                    idCount++;
                }
                dataSet.Tables.Add(detailTable);
                var baseInfo = new DataTable();
                baseInfo.TableName = "基本信息";
                var baseTitles = TableMataData.ParseTableMataDataTitles(ModuleType);
                foreach (var title in baseTitles)
                {
                    // Only the order total and the quantity sum are numeric in the header table;
                    // the average price and the other fields are stored as text.
                    if (title == "订单总金额小写" || title == "销售数量合计")
                    {
                        baseInfo.Columns.Add(title, typeof(double));
                    }
                    else
                    {
                        baseInfo.Columns.Add(title);
                    }
                }
                // Total quantity over all lines, with missing quantities counted as 0; for
                // example, lines of 2, null and 3 sum to 5.
                var billCount = _currentInfo.UIProdInfos.Sum(r => r.Quantity ?? 0);
                // The average price is empty when the total quantity is 0 (no lines, or none with
                // a quantity), so no division by zero happens. Otherwise it is AggregateAmount
                // divided by that total, passed through Round.Price3 and turned into text; for
                // example, 100 over 8 is 12.5 before rounding.
                var avgPrice = billCount == 0 ? string.Empty : (Round.Price3(_currentInfo.AggregateAmount / billCount)).ToString();
                var props = TableMataData.SaleCustomPropInfos;
                // With exactly three sale custom properties, only the order's PropValue1 to 3 are
                // written, giving 24 header values; with any other count all five are written,
                // giving 26.
                if (props.Count == 3)
                {
                    baseInfo.Rows.Add(new object[]{
                    _currentInfo.BillCustomNo,
                    ExcelHelper.FormatDateTime(_currentInfo.SaleOrderDate),
                    _currentInfo.OurName,
                    _currentInfo.OurContacterName,
                    _currentInfo.OurTelNo,
                    _currentInfo.CustomerName,
                    _currentInfo.CustomerContacterName,
                    _currentInfo.CustomerTelNo,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue1,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue2,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue3,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue4,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue5,
                    ExcelHelper.FormatDateTime(_currentInfo.DeliveryDeadlineDate),
                    _currentInfo.FormatAddressText,
                    _currentInfo.ProjectName,
                    _currentInfo.Remarks,
                    string.Format("总金额：{0}",ExcelHelper.CurrencyToChineseUpper(_currentInfo.AggregateAmount)),
                    (double)_currentInfo.AggregateAmount,
                    _currentInfo.PropValue1,
                    _currentInfo.PropValue2,
                    _currentInfo.PropValue3,
                    (double)billCount,
                    avgPrice});
                }
                else
                {
                    baseInfo.Rows.Add(new object[]{
                    _currentInfo.BillCustomNo,
                    ExcelHelper.FormatDateTime(_currentInfo.SaleOrderDate),
                    _currentInfo.OurName,
                    _currentInfo.OurContacterName,
                    _currentInfo.OurTelNo,
                    _currentInfo.CustomerName,
                    _currentInfo.CustomerContacterName,
                    _currentInfo.CustomerTelNo,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue1,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue2,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue3,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue4,
                    _customerInfo==null ? string.Empty : _customerInfo.PropValue5,
                    ExcelHelper.FormatDateTime(_currentInfo.DeliveryDeadlineDate),
                    _currentInfo.FormatAddressText,
                    _currentInfo.ProjectName,
                    _currentInfo.Remarks,
                    string.Format("总金额：{0}",ExcelHelper.CurrencyToChineseUpper(_currentInfo.AggregateAmount)),
                    (double)_currentInfo.AggregateAmount,
                    _currentInfo.PropValue1,
                    _currentInfo.PropValue2,
                    _currentInfo.PropValue3,
                    _currentInfo.PropValue4,
                    _currentInfo.PropValue5,
                    (double)billCount,
                    avgPrice});
                    
                }
                dataSet.Tables.Add(baseInfo);
            }
            catch (Exception ex)
            {
                // The error text is collected and sent as an error log request. The partly filled
                // set is then thrown away and replaced by the two named tables with no columns, so
                // a template that reads them by name still finds both. Finally a warning on the
                // main window advises recreating the template.
                var errorMsg = LogHelper.CollectError(ex, "NO UI PrintDataFill ");
                QuabevoErrorLogInfo.New(0L, 0L, null, errorMsg, QuabevoErrorLogType.MainProgram, "", "").Request();

                dataSet = new DataSet();
                var detailTable = new DataTable();
                detailTable.TableName = "详细信息";
                dataSet.Tables.Add(detailTable);
                var baseInfo = new DataTable();
                baseInfo.TableName = "基本信息";
                dataSet.Tables.Add(baseInfo);
                MessageDialogEx.ShowWarning(Application.Current.MainWindow, "模板出现损坏，建议删除该模板并再次新建。\r\n如需协助，请加入答疑QQ群：123456789");
            }
            return dataSet;
        }

        public override void AddCustomField(GcSpreadSheet spreadSheet, string templateName)
        {
            // Any template other than the one named by this literal is left unchanged.
            if (templateName != "系统模板")
            { return; }

            var customProps = TableMataData.GetValidCustomPropNames(CustomPropType.SaleCustomPropInfo, this.ModuleType);

            // For each property a row is inserted at 13+i and row 12+i is copied onto it with the
            // given copy option, so new rows chain down from row 12. With two properties, row 13
            // copies row 12 and row 14 copies row 13. Column 1 gets the label "Key：", and column 5
            // gets the value prefixed with "#", with the bare value also set as the cell tag.
            for (var i = 0; i < customProps.Count; i++)
            {
                spreadSheet.ActiveSheet.AddRows(12 + 1 + i, 1);
                spreadSheet.ActiveSheet.CopyTo(12 + i, -1, 12 + 1 + i, -1, 1, -1, (CopyToOption)98);
                spreadSheet.ActiveSheet.SetValue(12 + 1 + i, 1, customProps[i].Key + "：");
                spreadSheet.ActiveSheet.SetValue(12 + 1 + i, 5, "#" + customProps[i].Value);
                spreadSheet.ActiveSheet.SetTag(12 + 1 + i, 5, customProps[i].Value);
            }
        }
    }
}
