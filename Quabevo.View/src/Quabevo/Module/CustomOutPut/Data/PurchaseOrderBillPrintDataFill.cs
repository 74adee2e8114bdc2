/*
 * Turns a purchase order into the printable DataSet, and adds custom-property rows to the system
 * print template. GetData builds two tables. The "详细信息" table has one row per product line, and
 * the "基本信息" table has a single header row with order, supplier and total fields. Both tables take
 * their columns from TableMataData for this module type. The constructor registers the custom
 * properties with TableMataData before any GetData call. Any failure while building falls back to
 * empty tables with the same names and shows the user a warning.
 */
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Data;
using Quabevo.Data.Service.Base;
using Quabevo.Module.CustomOutPut.Common;

namespace Quabevo.Module.CustomOutPut.Data
{
    public class PurchaseOrderBillPrintDataFill<T> : PrintDataFillBase<T> where T : PurchaseOrderBillInfo
    {
        /// <summary>
        /// May be null, in which case every supplier address column in the header row is filled
        /// with an empty string.
        /// </summary>
        private readonly SupplierInfo _supplierInfo;

        public override ModuleType ModuleType
        {
            get { return ModuleType.PurchaseOrderBill; }
        }

        public PurchaseOrderBillPrintDataFill(T currentInfo, SupplierInfo supplierInfo, IList<CustomPropInfo> customProps, PopUpPanelControl messagePopUpPanel)
            : base(currentInfo, messagePopUpPanel)
        {
            _supplierInfo = supplierInfo;
          
            TableMataData.InitCustomProps(customProps);
        }

        public override DataSet GetData()
        {
            DataSet ds = new DataSet();
            try
            {
                DataTable dtBoduy = new DataTable();
                dtBoduy.TableName = "详细信息";
                List<string> fields = TableMataData.ParseTableMataDataFields(ModuleType);
                foreach (string field in fields)
                {
                    // These four columns are typed double so their cells hold numbers; every other
                    // column stays a string column.
                    if (field == "单价" || field == "优惠金额" || field == "金额" || field == "数量")
                    {
                        dtBoduy.Columns.Add(field, typeof(double));
                    }
                    else
                    {
                        dtBoduy.Columns.Add(field);
                    }
                }
                // One-based serial number written as the first value of each detail row.
                var rowIndex = 1;
                foreach (var prodInfoOfPurchaseOrder in _currentInfo.UIProdInfos)
                {
                    // Values are assigned by column position, so their order must match the field
                    // list. If the list has fewer than these 15 columns, Rows.Add throws and the
                    // catch below takes over. A missing Quantity or UnitPrice becomes 0.
                    dtBoduy.Rows.Add(
                    rowIndex,
                    prodInfoOfPurchaseOrder.ProdCustomNo,
                    prodInfoOfPurchaseOrder.ProdName,
                    prodInfoOfPurchaseOrder.DescItem,
                    prodInfoOfPurchaseOrder.Unit,
                    prodInfoOfPurchaseOrder.Quantity.HasValue ? (double)prodInfoOfPurchaseOrder.Quantity.Value : 0,
                    (double)(prodInfoOfPurchaseOrder.UnitPrice.HasValue ? prodInfoOfPurchaseOrder.UnitPrice.Value : 0),
                    (double)prodInfoOfPurchaseOrder.Amount,
                    prodInfoOfPurchaseOrder.Remarks,
                    prodInfoOfPurchaseOrder.ProBarcode,
                    prodInfoOfPurchaseOrder.PropValue1,
                    prodInfoOfPurchaseOrder.PropValue2,
                    prodInfoOfPurchaseOrder.PropValue3,
                    prodInfoOfPurchaseOrder.PropValue4,
                    prodInfoOfPurchaseOrder.PropValue5);
                    rowIndex++;
                }
                ds.Tables.Add(dtBoduy);

                DataTable dtHead = new DataTable();
                dtHead.TableName = "基本信息";
                List<string> titles = TableMataData.ParseTableMataDataTitles(ModuleType);
                foreach (string title in titles)
                {
                    // Only these two header columns are numeric; the rest are strings.
                    if (title == "订单总金额小写" || title == "采购数量合计")
                    {
                        dtHead.Columns.Add(title, typeof(double));
                    }
                    else
                    {
                        dtHead.Columns.Add(title);
                    }
                }
                // Lines with no quantity count as 0. For example, quantities 3, null and 1 give 4.
                decimal sunQuantity = _currentInfo.UIProdInfos.Sum(r => r.Quantity ?? 0);
                // With AggregateAmount 300 and sunQuantity 4, this is 75 before Price3 and is then
                // stored as text. A zero total quantity gives an empty string instead of a decimal
                // divide-by-zero.
                var avgPrice = sunQuantity != 0 ? (_currentInfo.AggregateAmount / sunQuantity).Price3().ToString() : string.Empty;
                
                var checkResult = TableMataData.OrderBillCustomPropInfos;
                // When exactly three order-bill custom properties exist, the header row carries
                // PropValue1 to PropValue3 (24 values); otherwise it carries all five (26 values).
                // The count must match the title columns, or Rows.Add fails.
                if (checkResult.Count == 3)
                {
                    dtHead.Rows.Add(
                    _currentInfo.BillCustomNo, // 订单编号
                    _currentInfo.PurchaseOrderDate.FormatDateTime(), // 下单时间
                    _currentInfo.OurName,  //公司名称
                    _currentInfo.OurContacterName, //联系人
                    _currentInfo.OurTelNo, // 手机号
                    _currentInfo.SupplierName,  // 供应商名称
                    _currentInfo.SupplierContacterName,  // 供应商联系人
                    _currentInfo.SupplierTelNo, // 供应商手机号
                    _supplierInfo == null ? string.Empty : _supplierInfo.PropValue1, //供应商地址省
                    _supplierInfo == null ? string.Empty : _supplierInfo.PropValue2, //供应商地址市
                    _supplierInfo == null ? string.Empty : _supplierInfo.PropValue3, //供应商地址区
                    _supplierInfo == null ? string.Empty : _supplierInfo.PropValue4, //供应商地址街道
                    _supplierInfo == null ? string.Empty : _supplierInfo.PropValue5, // 供应商地址(详细)
                    _currentInfo.DeliveryDeadlineDate.FormatDateTime(), // 交货日期
                    _currentInfo.DeliveryFormatAddress,  // 交货地址
                    _currentInfo.ProjectName,  // 项目名称
                    _currentInfo.Remarks,  //备注
                    string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(_currentInfo.AggregateAmount)),  //订单总金额
                    (double)_currentInfo.AggregateAmount,  //订单总金额小写
                    _currentInfo.PropValue1,   //自定义属性3个值
                    _currentInfo.PropValue2,
                    _currentInfo.PropValue3,
                    (double)sunQuantity, // 采购量合计
                    avgPrice // 采购均价
                    );
                }
                else
                {
                    // Same layout as the branch above, but with PropValue4 and PropValue5 added
                    // before the quantity total and average price.
                    dtHead.Rows.Add(
                   _currentInfo.BillCustomNo, // 订单编号
                   _currentInfo.PurchaseOrderDate.FormatDateTime(), // 下单时间
                   _currentInfo.OurName,  //公司名称
                   _currentInfo.OurContacterName, //联系人
                   _currentInfo.OurTelNo, // 手机号
                   _currentInfo.SupplierName,  // 供应商名称
                   _currentInfo.SupplierContacterName,  // 供应商联系人
                   _currentInfo.SupplierTelNo, // 供应商手机号
                   _supplierInfo == null ? string.Empty : _supplierInfo.PropValue1, //供应商地址省
                   _supplierInfo == null ? string.Empty : _supplierInfo.PropValue2, //供应商地址市
                   _supplierInfo == null ? string.Empty : _supplierInfo.PropValue3, //供应商地址区
                   _supplierInfo == null ? string.Empty : _supplierInfo.PropValue4, //供应商地址街道
                   _supplierInfo == null ? string.Empty : _supplierInfo.PropValue5, // 供应商地址(详细)
                   _currentInfo.DeliveryDeadlineDate.FormatDateTime(), // 交货日期
                   _currentInfo.DeliveryFormatAddress,  // 交货地址
                   _currentInfo.ProjectName,  // 项目名称
                   _currentInfo.Remarks,  //备注
                   string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(_currentInfo.AggregateAmount)),  //订单总金额
                   (double)_currentInfo.AggregateAmount,  //订单总金额小写
                   _currentInfo.PropValue1,   //自定义属性5个值
                   _currentInfo.PropValue2,
                   _currentInfo.PropValue3,
                   _currentInfo.PropValue4,
                   _currentInfo.PropValue5,
                   (double)sunQuantity, // 采购量合计
                   avgPrice // 采购均价
                   );
                }

                ds.Tables.Add(dtHead);
            }
            catch (Exception ex)
            {
                // Both the success and failure paths return a set holding both named tables, so
                // template lookups by table name still find them. After a failure those tables
                // have no columns or rows.
                string error = LogHelper.CollectError(ex, "NO UI PrintDataFill ", false);
                // Sends the collected error text to the error log service as a main-program error.
                Quabevo.Core.Common.SOACaller.QuabevoErrorLogInfo.New(0, 0, null, error, Quabevo.Core.Common.SOACaller.QuabevoErrorLogType.MainProgram, "", "").Request();
                ds = new DataSet();
                DataTable dt1 = new DataTable();
                dt1.TableName = "详细信息";
                ds.Tables.Add(dt1);
                DataTable dt2 = new DataTable();
                dt2.TableName = "基本信息";
                ds.Tables.Add(dt2);

                // Shown over the main window after the data has been replaced. The message tells
                // the user the template is damaged and should be deleted and recreated.
                MessageDialogEx.ShowWarning(Application.Current.MainWindow,
                    "模板出现损坏，建议删除该模板并再次新建。" + Environment.NewLine + "如需协助，请加入答疑QQ群：" + "123456789",
                    MessageBoxButton.OK,
                    "确定", "取消", "DefaultMessageDialogExStyle");
            }
            return ds;
        }

        /// <summary>
        /// Inserts one labelled row per valid order-bill custom property into the active sheet.
        /// </summary>
        public override void AddCustomField(GcSpreadSheet spreadSheet, string templateName)
        {
            // Only the template named "系统模板" is changed; any other template is left untouched.
            if (templateName != "系统模板")
            {
                return;
            }
            // Each entry's Key is the display label and its Value is the field reference written
            // into the template.
            var result = TableMataData.GetValidCustomPropNames(CustomPropType.OrderBillCustomPropInfo, ModuleType);
            for (int i = 0; i < result.Count; i++)
            {
                // Each new row goes in at 13+i and copies its formatting and content from the row
                // just above it. With two properties, rows 13 and 14 are inserted, and row 14
                // copies row 13, which was filled in the first pass.
                spreadSheet.ActiveSheet.AddRows(13 + i, 1);
                spreadSheet.ActiveSheet.CopyTo(12 + i, -1, 13 + i, -1, 1, -1, (CopyToOption)98);
                // The label goes in column 1, followed by a full-width colon.
                spreadSheet.ActiveSheet.SetValue(13 + i, 1, result[i].Key + "：");
                // Column 5 shows "#" plus the property value as placeholder text, and the same
                // value is stored as the cell tag.
                spreadSheet.ActiveSheet.SetValue(13 + i, 5, "#" + result[i].Value);
                spreadSheet.ActiveSheet.SetTag(13 + i, 5, result[i].Value);
            }
        }
    }
}
