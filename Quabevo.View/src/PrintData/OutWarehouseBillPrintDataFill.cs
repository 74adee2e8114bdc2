/*
 * Builds the printable data for an outbound warehouse bill and adjusts system spreadsheet
 * templates to fit it. The bill's outbound type picks the module type. That type selects the
 * column lists TableMataData parses and the header row layout GetData fills. GetData returns a
 * DataSet with a detail table, one row per product line, and a basic-info table holding one header
 * row. Any failure while building them yields both tables empty instead. AddCustomField inserts
 * labeled rows for custom properties into the active sheet of system templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using Quabevo.Data.Service.Base;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Infrastructure.Helpers;
using System.Data;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using System.Windows;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Core.Infrastructure;

namespace Quabevo.View.PrintData
{
    /// <summary>
    /// T is constrained to OutWarehouseBillInfo so the inherited _currentInfo exposes the product
    /// lines, totals, parties and property values read below.
    /// </summary>
    public class OutWarehouseBillPrintDataFill<T> : PrintDataFillBase<T> where T : OutWarehouseBillInfo
    {
        /// <summary>
        /// _supplierInfo is read only by the purchase-return layout and _customerInfo only by the
        /// sales layout. Either may be null, and then its five property columns print as empty
        /// strings.
        /// </summary>
        private readonly SupplierInfo _supplierInfo;
        private readonly CustomerInfo _customerInfo;

        /// <summary>
        /// Computed from _currentInfo.OutType on every read, so GetData and AddCustomField see
        /// whatever type the bill has at the time of the call.
        /// </summary>
        public override ModuleType ModuleType
        {
            get
            {
                // Only three outbound types have their own slip, named as the field lists
                // (TableMataData) know them by the party each prints: a purchase return the supplier
                // (OutWarehouseBill_Returned), a sales issue the customer with delivery address
                // (OutWarehouseBill_Saled), production picking (OutWarehouseBill_Other). Any other type is
                // the plain issue (OutWarehouseBill); both of these take GetData's default header layout
                // (use department and person).
                switch (_currentInfo.OutType)
                {
                    case OutType.ReturnPurchase:
                        return ModuleType.OutWarehouseBill_Returned;
                    case OutType.Sale:
                        return ModuleType.OutWarehouseBill_Saled;
                    case OutType.ProcessOut:
                        return ModuleType.OutWarehouseBill_Other;
                    default:
                        return ModuleType.OutWarehouseBill;
                }
            }
        }

        public OutWarehouseBillPrintDataFill(T currentInfo, SupplierInfo supplierInfo,
            CustomerInfo customerInfo, IList<CustomPropInfo> customProps, 
            PopUpPanelControl messagePopUpPanel)
            : base(currentInfo, messagePopUpPanel)
        {
            this._supplierInfo = supplierInfo;
            this._customerInfo = customerInfo;

            // Registers the custom property definitions with TableMataData during construction,
            // ahead of any GetData or AddCustomField call that reads TableMataData.
            TableMataData.InitCustomProps(customProps);
        }

        /// <summary>
        /// Rows are added positionally, so each Rows.Add argument list must line up, value for
        /// value, with the field and title lists parsed for the current module type. Supplying more
        /// values than columns, or a value that cannot be converted for a double column, throws and
        /// lands in the catch block.
        /// </summary>
        public override DataSet GetData()
        {
            DataSet dataSet = new DataSet();
            try
            {
                DataTable detailInfo = new DataTable();
                // The catch block recreates both tables under these same names.
                detailInfo.TableName = "详细信息";
                var prodInfoFields = TableMataData.ParseTableMataDataFields(ModuleType);
                foreach (var fieldName in prodInfoFields)
                {
                    // These five field names get double columns so amounts and quantities hold
                    // numbers rather than text. Every other field becomes a string column.
                    if (fieldName == "单价" || fieldName == "优惠金额" ||
                        fieldName == "金额" || fieldName == "出库数量" ||
                        fieldName == "数量")
                    {
                        detailInfo.Columns.Add(fieldName, typeof(double));
                    }
                    else
                    {
                        detailInfo.Columns.Add(fieldName);
                    }
                }

                // Lines are numbered from 1 in UIProdInfos order.
                int flowNo = 1;
                foreach (var item in _currentInfo.UIProdInfos)
                {
                    // Each line has fifteen values, starting with the flow number. A missing
                    // quantity or unit price prints as 0, so a line with no quantity still gets a
                    // row.
                    detailInfo.Rows.Add(flowNo, item.ProdCustomNo,
                        item.ProdName, item.DescItem, item.Unit,
                        item.Quantity.HasValue ? (double)item.Quantity.Value : 0,
                        (double)(item.UnitPrice.HasValue ? item.UnitPrice.Value : 0),
                        (double)item.Amount, item.Remarks,
                        item.ProBarcode, item.PropValue1,
                        item.PropValue2, item.PropValue3,
                        item.PropValue4, item.PropValue5);

                    flowNo++;
                }
                dataSet.Tables.Add(detailInfo);

                DataTable basicInfo = new DataTable();
                basicInfo.TableName = "基本信息";
                var titles = TableMataData.ParseTableMataDataTitles(ModuleType);
                foreach (var title in titles)
                {
                    // Only these two header titles are numeric columns. The uppercase total string
                    // and the average price go in as text.
                    if (title == "总金额小写" || title == "出库数量合计")
                    {
                        basicInfo.Columns.Add(title, typeof(double));
                    }
                    else
                    {
                        basicInfo.Columns.Add(title);
                    }
                }

                // Missing quantities count as 0 here too, which matches the detail rows.
                var totalQuantity = _currentInfo.UIProdInfos.Sum(r => r.Quantity ?? 0);
                // The average price is left empty when the total quantity is 0, which avoids
                // dividing by zero. For example, an aggregate amount of 100 over quantities 3 and
                // 5 gives 100 / 8 = 12.5 before Price3 is applied.
                var avgPrice = totalQuantity == 0 ? string.Empty
                : (_currentInfo.AggregateAmount / totalQuantity).Price3().ToString();

                // This count decides how many of the bill's own property values the header row
                // carries. Exactly 3 adds PropValue1 to PropValue3; any other count adds
                // PropValue1 to PropValue5.
                var customProps = TableMataData.OutWareCustomPropInfos;
                switch (ModuleType)
                {
                    case ModuleType.OutWarehouseBill_Returned:
                        // Return layout: number, date, storeroom, supplier name, contact and
                        // phone, and the five supplier property values. Then comes the total
                        // twice, once as a labeled Chinese uppercase string and once as a number,
                        // followed by project, remarks, our contact, the bill's property values,
                        // total quantity and average price.
                        if (customProps.Count == 3)
                        {
                            basicInfo.Rows.Add(_currentInfo.BillCustomNo,
                            _currentInfo.OutDate.FormatDateTime(),
                            _currentInfo.StoreRoom,
                            _currentInfo.SupplierName,
                            _currentInfo.SupplierContacterName,
                            _currentInfo.SupplierTelNo, 
                            _supplierInfo == null ? string.Empty 
                                : _supplierInfo.PropValue1,
                            _supplierInfo == null ? string.Empty 
                                : _supplierInfo.PropValue2,
                            _supplierInfo == null ? string.Empty 
                                : _supplierInfo.PropValue3,
                            _supplierInfo == null ? string.Empty
                                : _supplierInfo.PropValue4,
                            _supplierInfo == null ? string.Empty
                                : _supplierInfo.PropValue5,
                            string.Format("总金额：{0}",
                            _currentInfo.AggregateAmount.CurrencyToChineseUpper()),
                            (double)_currentInfo.AggregateAmount,
                            _currentInfo.ProjectName,
                            _currentInfo.Remarks,
                            _currentInfo.OurContacterName,
                            _currentInfo.PropValue1,
                            _currentInfo.PropValue2,
                            _currentInfo.PropValue3,
                            (double)totalQuantity,
                            avgPrice);
                        }
                        else
                        {
                            basicInfo.Rows.Add(_currentInfo.BillCustomNo,
                            _currentInfo.OutDate.FormatDateTime(),
                            _currentInfo.StoreRoom,
                            _currentInfo.SupplierName,
                            _currentInfo.SupplierContacterName,
                            _currentInfo.SupplierTelNo,
                            _supplierInfo == null ? string.Empty
                                : _supplierInfo.PropValue1,
                            _supplierInfo == null ? string.Empty
                                : _supplierInfo.PropValue2,
                            _supplierInfo == null ? string.Empty
                                : _supplierInfo.PropValue3,
                            _supplierInfo == null ? string.Empty
                                : _supplierInfo.PropValue4,
                            _supplierInfo == null ? string.Empty
                                : _supplierInfo.PropValue5,
                            string.Format("总金额：{0}",
                            _currentInfo.AggregateAmount.CurrencyToChineseUpper()),
                            (double)_currentInfo.AggregateAmount,
                            _currentInfo.ProjectName,
                            _currentInfo.Remarks,
                            _currentInfo.OurContacterName,
                            _currentInfo.PropValue1,
                            _currentInfo.PropValue2,
                            _currentInfo.PropValue3,
                            _currentInfo.PropValue4,
                            _currentInfo.PropValue5,
                            (double)totalQuantity,
                            avgPrice);
                        }
                        break;
                    // Sales issues use the customer party instead of the supplier. They also have
                    // one extra column, the receiver address, placed after the numeric total.
                    case ModuleType.OutWarehouseBill_Saled:
                        // The order is the same as the return layout, with customer fields in
                        // place of supplier fields.
                        if (customProps.Count == 3)
                        {
                            basicInfo.Rows.Add(_currentInfo.BillCustomNo,
                            _currentInfo.OutDate.FormatDateTime(),
                            _currentInfo.StoreRoom,
                            _currentInfo.CustomerName,
                            _currentInfo.CustomerContacterName,
                            _currentInfo.CustomerTelNo,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue1,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue2,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue3,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue4,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue5,
                            string.Format("总金额：{0}",
                            _currentInfo.AggregateAmount.CurrencyToChineseUpper()),
                            (double)_currentInfo.AggregateAmount,
                            _currentInfo.ReceiverDetailAddress,
                            _currentInfo.ProjectName,
                            _currentInfo.Remarks,
                            _currentInfo.OurContacterName,
                            _currentInfo.PropValue1,
                            _currentInfo.PropValue2,
                            _currentInfo.PropValue3,
                            (double)totalQuantity,
                            avgPrice);
                        }
                        else
                        {
                            basicInfo.Rows.Add(_currentInfo.BillCustomNo,
                            _currentInfo.OutDate.FormatDateTime(),
                            _currentInfo.StoreRoom,
                            _currentInfo.CustomerName,
                            _currentInfo.CustomerContacterName,
                            _currentInfo.CustomerTelNo,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue1,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue2,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue3,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue4,
                            _customerInfo == null ? string.Empty
                                : _customerInfo.PropValue5,
                            string.Format("总金额：{0}",
                            _currentInfo.AggregateAmount.CurrencyToChineseUpper()),
                            (double)_currentInfo.AggregateAmount,
                            _currentInfo.ReceiverDetailAddress,
                            _currentInfo.ProjectName,
                            _currentInfo.Remarks,
                            _currentInfo.OurContacterName,
                            _currentInfo.PropValue1,
                            _currentInfo.PropValue2,
                            _currentInfo.PropValue3,
                            _currentInfo.PropValue4,
                            _currentInfo.PropValue5,
                            (double)totalQuantity,
                            avgPrice);
                        }
                        break;
                    // Covers production picking and every other issue. There are no party columns here, only
                    // use department and person.
                    default:
                        // Use department and person replace the party block, so these rows carry
                        // 15 values with three custom props and 17 otherwise. The return layout
                        // carries 21 and 23, and the sales layout 22 and 24.
                        if (customProps.Count == 3)
                        {
                            basicInfo.Rows.Add(_currentInfo.BillCustomNo,
                            _currentInfo.OutDate.FormatDateTime(),
                            _currentInfo.StoreRoom,
                            _currentInfo.UseDepartment,
                            _currentInfo.UsePerson,
                            string.Format("总金额：{0}",
                            _currentInfo.AggregateAmount.CurrencyToChineseUpper()),
                            (double)_currentInfo.AggregateAmount,
                            _currentInfo.ProjectName,
                            _currentInfo.Remarks,
                            _currentInfo.OurContacterName,
                            _currentInfo.PropValue1,
                            _currentInfo.PropValue2,
                            _currentInfo.PropValue3,
                            (double)totalQuantity,
                            avgPrice);
                        }
                        else
                        {
                            basicInfo.Rows.Add(_currentInfo.BillCustomNo,
                            _currentInfo.OutDate.FormatDateTime(),
                            _currentInfo.StoreRoom,
                            _currentInfo.UseDepartment,
                            _currentInfo.UsePerson,
                            string.Format("总金额：{0}",
                            _currentInfo.AggregateAmount.CurrencyToChineseUpper()),
                            (double)_currentInfo.AggregateAmount,
                            _currentInfo.ProjectName,
                            _currentInfo.Remarks,
                            _currentInfo.OurContacterName,
                            _currentInfo.PropValue1,
                            _currentInfo.PropValue2,
                            _currentInfo.PropValue3,
                            _currentInfo.PropValue4,
                            _currentInfo.PropValue5,
                            (double)totalQuantity,
                            avgPrice);
                        }
                        break;
                }
                dataSet.Tables.Add(basicInfo);
            }
            catch (Exception ex)
            {
                // Any exception from building either table is logged with its collected details,
                // and the partially built DataSet is then discarded.
                var error = LogHelper.CollectError(ex, "NO UI PrintDataFill ");
                QuabevoErrorLogInfo.New(0, 0, null, error,
                     QuabevoErrorLogType.MainProgram).Request();

                //无值时会报错，返回框架[模板损坏的空dataset]
                dataSet = new DataSet();
                // Both tables are rebuilt with the normal names so callers still find them, only
                // without columns or rows.
                DataTable detailInfo = new DataTable();
                detailInfo.TableName = "详细信息";
                dataSet.Tables.Add(detailInfo);
                DataTable basicInfo = new DataTable();
                basicInfo.TableName = "基本信息";
                dataSet.Tables.Add(basicInfo);

                // The user is told the template is damaged and advised to delete and recreate it.
                // GetData then returns the empty DataSet.
                MessageDialogEx.ShowWarning(Application.Current.MainWindow,
                    "模板出现损坏，建议删除该模板并再次新建。" + "\r\n如需协助，请加入答疑QQ群：123456789");
            }
            return dataSet;
        }

        /// <summary>
        /// Only templates whose name contains 系统模板 are changed; any other template is left
        /// untouched.
        /// </summary>
        public override void AddCustomField(GcSpreadSheet spreadSheet, string templateName)
        {
            if (!templateName.Contains("系统模板"))
            {
                return;
            }

            // Each entry pairs a Key, used for the label, with a Value, used for the data cell and
            // its tag.
            var keyValues = TableMataData.GetValidCustomPropNames(CustomPropType.OutWareCustomPropInfo, ModuleType);

            // Rows are inserted below row 9 one at a time, and each new row 10+i is a full copy
            // (CopyToOption.All) of the row above it before being relabeled. With two custom
            // props, rows 10 and 11 are added, row 11 is copied from the already filled row 10,
            // and the sheet's old rows from 10 onward shift down by two.
            for (int i = 0; i < keyValues.Count; i++)
            {
                spreadSheet.ActiveSheet.AddRows(10 + i, 1);
                spreadSheet.ActiveSheet.CopyTo(9 + i, -1,
                    10 + i, -1, 1, -1, CopyToOption.All);

                // Column 1 gets the label with a full-width colon. Column 7 gets the value
                // prefixed with #, and its tag holds the unprefixed value.
                spreadSheet.ActiveSheet.SetValue(10 + i, 1,
                    keyValues[i].Key + "：");
                spreadSheet.ActiveSheet.SetValue(10 + i, 7,
                    "#" + keyValues[i].Value);

                spreadSheet.ActiveSheet.SetTag(10 + i, 7,
                    keyValues[i].Value);
            }
        }
    }
}
