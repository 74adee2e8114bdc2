/*
 * Builds the DataSet that a print template reads for an inbound warehouse bill. It holds a detail
 * table with one row per product line and a base-info table with a single header row. Column names
 * come from TableMataData metadata for the module type, which is derived from the bill's
 * EnterType, followed by product or bill custom property columns. Row values are added by
 * position, so their order must match the metadata column order. Page size and landscape
 * orientation are fixed values.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Data;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service.Base;
using Quabevo.Data.Service;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.Container;
using GrapeCity.Windows.SpreadSheet.Data;

namespace Quabevo.View.PrintData
{
    public class ReadEnterWarehouseBillPrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// Bill being printed. It is read by moduleType and GetData on every call, so it must be
        /// set before either is used.
        /// </summary>
        public EnterWarehouseBillInfo currentInfo;
        /// <summary>
        /// Only stores the inputs (two of them on base-class properties); no data is loaded until
        /// GetData runs.
        /// </summary>
        public ReadEnterWarehouseBillPrintDataFill(EnterWarehouseBillInfo _currentInfo, PopUpPanelControl _messagePopUpPanel, List<CustomPropInfo> _propInfos)
        {
            PropInfos = _propInfos;
            MessagePopUpPanel = _messagePopUpPanel;
            this.currentInfo = _currentInfo;
        }
        /// <summary>
        /// EnterType 0 maps to EnterWarehouse and any other value, such as 1 or -1, maps to
        /// ReBateEnterWarehouse, so the UnknownArea starting value is never returned. The switch
        /// runs again on each read.
        /// </summary>
        public override ModuleType moduleType
        {
            get
            {
                ModuleType result = ModuleType.UnknownArea;
                switch (this.currentInfo.EnterType)
                {
                    case 0:
                        result = ModuleType.EnterWarehouse;
                        break;
                    default:
                        result = ModuleType.ReBateEnterWarehouse;
                        break;
                }
                return result;
            }
        }
        public override PrintPageOrientation PageOrientation
        {
            get { return PrintPageOrientation.Landscape; }
        }
        public override int height
        {
            get
            {
                return 750;
            }
        }

        public override int width
        {
            get { return 1200; }
        }

        public override DataSet GetData()
        {
            DataSet set = new DataSet();
            DataTable detailTable = new DataTable();
            detailTable.TableName = "详细信息";
            // The field list depends on moduleType, so the two bill kinds get different detail
            // layouts.
            List<string> fields = TableMataData.LoadTableMataDataFields(moduleType);
            foreach (var field in fields)
            {
                // The four listed fields become double columns, which the numeric row values below
                // fit into; every other field is a string column.
                switch (field)
                {
                    case "单价":
                    case "优惠金额":
                    case "金额":
                    case "入库数量":
                        detailTable.Columns.Add(field, typeof(double));
                        break;
                    default:
                        detailTable.Columns.Add(field);
                        break;
                }
            }
            IList<CustomPropInfo> commlist = ClassFactory.GetInstance<ICustomPropService>().ProdCustomPropInfos;
            // A null custom property list simply adds no extra columns.
            if (commlist != null)
            {
                foreach (var str in commlist)
                {
                    // DataColumnCollection.Add throws on a duplicate name, so a custom property
                    // that clashes with a metadata column gets a suffix instead.
                    if (!detailTable.Columns.Contains(str.PropName))
                    {
                        detailTable.Columns.Add(str.PropName);
                    }
                    else
                    {
                        detailTable.Columns.Add(str.PropName + "(自定义)");
                    }
                }
            }
            // Running line number, starting at 1, that fills the first column of each row.
            int seq = 1;
            var prodService = ClassFactory.GetInstance<IProdInfoService>();
            foreach (var item in currentInfo.UIProdInfos)
            {
                var prodInfo = prodService.GetProdInfo(item.ProdNo);
                // Rows.Add fills columns in order. The last five values fill the first five custom
                // property columns. If there are fewer than five custom columns, the surplus values
                // are dropped; if there are more, the extra columns stay empty.
                object[] rowValues = new object[]
                                         {
                                             seq,
                                            item.ProdCustomNo,
                                             prodInfo.ProBarcode,
                                             item.ProdName,
                                             item.DescItem,
                                             item.Unit,
                                             item.Quantity.HasValue?(double)item.Quantity.Value:0,
                                             (double)(item.UnitPrice.HasValue?item.UnitPrice.Value:0),
                                             (double)(item.DeductAmount.HasValue?item.DeductAmount.Value:0),
                                             (double)item.Amount,
                                             item.Remarks,
                                             prodInfo.Remarks,
                                             prodInfo.PropValue1,
                                             prodInfo.PropValue2,
                                             prodInfo.PropValue3,
                                             prodInfo.PropValue4,
                                             prodInfo.PropValue5
                                         };
                // Rows.Add throws when given more values than the table has columns, so the array
                // is cut to fit. For example, with 12 metadata columns and no custom properties,
                // the 17 values shrink to 12, and the five property values and any trailing ones
                // are dropped.
                if (rowValues.Length > detailTable.Columns.Count)
                {
                    Array.Resize(ref rowValues, detailTable.Columns.Count);
                }
                detailTable.Rows.Add(rowValues);
                seq++;
            }

            set.Tables.Add(detailTable);
            DataTable baseInfoTable = new DataTable();
            baseInfoTable.TableName = "基本信息";
            //标题行
            List<string> titles = TableMataData.LoadTableMataDataTitles(moduleType);
            foreach (var title in titles)
            {
                // Only the numeric total column is typed double; it receives the (double)
                // AggregateAmount value below.
                if (title == "总金额小写")
                {
                    baseInfoTable.Columns.Add(title, typeof(double));
                }
                else
                {
                    baseInfoTable.Columns.Add(title);
                }
                
            }
            // Bill-level custom properties extend the header table in the same way the product
            // properties extend the detail table.
            IList<CustomPropInfo> billCustomlist = ClassFactory.GetInstance<ICustomPropService>().BillCustomPropInfos;
            if (billCustomlist != null)
            {
                foreach (var str in billCustomlist)
                {
                    if (!baseInfoTable.Columns.Contains(str.PropName))
                    {
                        baseInfoTable.Columns.Add(str.PropName);
                    }
                    else
                    {
                        baseInfoTable.Columns.Add(str.PropName + "(自定义)");
                    }
                }
            }


            // Each branch supplies a different value list (17 or 13 values) to match that module's
            // title metadata. Unlike the detail rows, these are not trimmed, so the title count
            // must be at least the value count. Because moduleType never yields UnknownArea,
            // exactly one header row is always added.
            switch (moduleType)
            {
                case ModuleType.EnterWarehouse:
                    // The total appears twice: once as prefixed uppercase text from
                    // CurrencyToChineseUpper and once as a double for the numeric column. The last
                    // value falls back to an empty string when SupplierInfo is null.
                    baseInfoTable.Rows.Add(new object[]{
                    currentInfo.BillNo, 
                    currentInfo.EnterDate.FormatDateTime(), 
                    currentInfo.SupplierCustomNo, 
                    currentInfo.SupplierName,
                    currentInfo.SupplierContacterName,
                    PrintDataHelper.GetSupplierContactInfo(currentInfo),
                    currentInfo.SupplierFaxNo.FormatFaxTelephone(string.Empty, currentInfo.SupplierFaxCountryNo),
                    string.Format("总金额：{0}", currentInfo.AggregateAmount.CurrencyToChineseUpper()),   
                    (double)currentInfo.AggregateAmount,
                    currentInfo.EnterFormatAddress,
                    currentInfo.ProjectName,
                    currentInfo.Remarks,
                    currentInfo.OurName,
                    currentInfo.OurContacterName,
                    PrintDataHelper.GetOurContactInfo(currentInfo),
                    currentInfo.OurFaxNo.FormatFaxTelephone(string.Empty, currentInfo.OurFaxCountryNo),
                    currentInfo.SupplierInfo==null?"":currentInfo.SupplierInfo.BusinessAddress
                });
                    break;
                case ModuleType.ReBateEnterWarehouse:
                    // This branch carries the other-party name and contact in place of the
                    // supplier fields and has no supplier address column.
                    baseInfoTable.Rows.Add(new object[]{
                    currentInfo.BillNo, 
                    currentInfo.EnterDate.FormatDateTime(), 
                    currentInfo.OtherEnterWarehouseName, 
                    currentInfo.OtherEnterWarehouseContacterName,
                    string.Format("总金额：{0}", currentInfo.AggregateAmount.CurrencyToChineseUpper()),   
                    (double)currentInfo.AggregateAmount,
                    currentInfo.EnterFormatAddress,
                    currentInfo.ProjectName,
                    currentInfo.Remarks,
                    currentInfo.OurName,
                    currentInfo.OurContacterName,
                    PrintDataHelper.GetOurContactInfo(currentInfo),
                    currentInfo.OurFaxNo.FormatFaxTelephone(string.Empty, currentInfo.OurFaxCountryNo)
                });
                    break;
            }
            // The detail table is added before the base-info table, so by index it is Tables[0]
            // and base info is Tables[1].
            set.Tables.Add(baseInfoTable);
            return set;
        }
    }
}
