/*
 * Builds the two-table DataSet that a warehouse bill is printed from: a "详细信息" table with one row
 * per product line and a "基本信息" table holding a single header row. The bill's OutType picks the
 * ModuleType. That choice decides which column lists are loaded from TableMataData and which
 * header row layout GetData writes. Product and bill custom properties from ICustomPropService are
 * added as extra columns after the metadata columns. Page orientation and size are fixed overrides
 * that do not depend on the bill.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GrapeCity.Windows.SpreadSheet.Data;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using Quabevo.Module.Bill.Base;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service.Base;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.Core.Infrastructure.Helpers;


namespace Quabevo.View.PrintData
{
    public class OutWarehouseBillPrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// The bill being printed. moduleType reads it on every access and GetData reads it
        /// throughout, so it must be set before either is used.
        /// </summary>
        public OutWarehouseBillInfo currentInfo;
        /// <summary>
        /// Stores the bill and hands the panel and the product custom property list to the base
        /// class. No data is read until GetData is called.
        /// </summary>
        public OutWarehouseBillPrintDataFill(OutWarehouseBillInfo _currentInfo,PopUpPanelControl _messagePopUpPanel,List<CustomPropInfo> _propInfos)
        {
            this.PropInfos = _propInfos;
            this.MessagePopUpPanel = _messagePopUpPanel;
            this.currentInfo = _currentInfo;
        }

        public override ModuleType moduleType
        {
            get
            {
                // Three OutType values map to their own module, and every other value is printed
                // as OutWarehouseBill. The getter runs again on each access, so GetData always
                // uses the bill's current OutType.
                switch (this.currentInfo.OutType)
                { 
                    case OutType.InWarehouse:
                        return ModuleType.InWarehouseBill;
                    case OutType.RefundFromCustomer:
                        return ModuleType.RefundFromCustomer;
                    case OutType.TransferOut:
                        return ModuleType.TransferOut;
                    default:
                        return ModuleType.OutWarehouseBill;
                        
                }
            }
        }
        public override PrintPageOrientation PageOrientation
        {
            get
            {
                return PrintPageOrientation.Landscape;
            }
        }

        /// <summary>
        /// Fixed values returned whatever the bill type.
        /// </summary>
        public override int height
        {
            get { return 750; }
        }

        public override int width
        {
            get { return 1200; }
        }

        /// <summary>
        /// Fills the detail table first, then the header table, and returns both in one DataSet.
        /// Each table's columns come from the metadata for the current moduleType. Rows are written
        /// by position, so the order of the values below must follow the order of the metadata
        /// fields and titles.
        /// </summary>
        public override DataSet GetData()
        {                       
            DataSet dataSet = new DataSet();
            DataTable detailTable = new DataTable();
            detailTable.TableName = "详细信息";
            List<string> fields = TableMataData.LoadTableMataDataFields(moduleType);
            foreach (var field in fields)
            {
                // These four fields become double columns, so the double values cast in the row
                // below are stored as numbers. Every other field is added with the default string
                // type.
                switch (field)
                { 
                    case "单价":
                    case "优惠金额":
                    case "金额":
                    case "出库数量":
                        detailTable.Columns.Add(field, typeof(double)); 
                        break;
                    default: 
                        detailTable.Columns.Add(field);
                        break;
                }                
            }

            // Product custom properties are added after the metadata columns. A name that clashes
            // with an existing column gets the "(自定义)" suffix, so a property 颜色 next to an
            // existing 颜色 column becomes "颜色(自定义)". If the suffixed name clashes as well,
            // Columns.Add throws DuplicateNameException.
            var customProps = ClassFactory.GetInstance<ICustomPropService>().ProdCustomPropInfos;
            if (customProps != null)
            {
                foreach (var customProp in customProps)
                {
                    if (!detailTable.Columns.Contains(customProp.PropName))
                    {
                        detailTable.Columns.Add(customProp.PropName);
                    }
                    else
                    {
                        detailTable.Columns.Add(customProp.PropName + "(自定义)");
                    }
                }
            }

            // Serial numbers start at 1 and follow the order of UIProdInfos.
            var serialNumber = 1;
            var productService = ClassFactory.GetInstance<IProdInfoService>();
            foreach (var prodInfo in currentInfo.UIProdInfos)
            {
                // The catalogue record supplies the barcode, the product remarks and PropValue1 to
                // PropValue5, which the bill line does not carry.
                ProdInfo mainProdInfo = productService.GetProdInfo(prodInfo.ProdNo);
                // Seventeen values are filled by position. A missing quantity, unit price or
                // deduction becomes 0, and decimal amounts are cast to double to match the typed
                // columns, so a line with no UnitPrice stores 0.0 as its unit price. Any columns
                // after the seventeenth, such as the custom property columns, are left empty.
                detailTable.Rows.Add(
                    serialNumber,
                    prodInfo.ProdCustomNo,
                    mainProdInfo.ProBarcode,
                    prodInfo.ProdName,
                    prodInfo.DescItem,
                    prodInfo.Unit,
                    prodInfo.Quantity.HasValue ? (double)prodInfo.Quantity.Value : 0d,
                    (double)(prodInfo.UnitPrice.HasValue ? prodInfo.UnitPrice.Value : 0m),
                    (double)(prodInfo.DeductAmount.HasValue ? prodInfo.DeductAmount.Value : 0m),
                    (double)prodInfo.Amount,
                    prodInfo.Remarks,
                    mainProdInfo.Remarks,
                    mainProdInfo.PropValue1,
                    mainProdInfo.PropValue2,
                    mainProdInfo.PropValue3,
                    mainProdInfo.PropValue4,
                    mainProdInfo.PropValue5
                    );

                serialNumber++;
            }
            dataSet.Tables.Add(detailTable);
            DataTable basicTable = new DataTable();
            basicTable.TableName = "基本信息";

            //填充基本信息标题
            var titles = TableMataData.LoadTableMataDataTitles(moduleType);
            foreach (var title in titles)
            {
                // Only "总金额小写" is typed double and holds AggregateAmount as a number. The
                // spelled-out amount from CurrencyToChineseUpper goes into a string column.
                if (title == "总金额小写")
                {
                    basicTable.Columns.Add(title, typeof(double));
                }
                else
                {
                    basicTable.Columns.Add(title);
                } 
            }

            // Bill-level custom properties are added to the header table in the same way, with the
            // same suffix rule for clashing names.
            var customProps2 = ClassFactory.GetInstance<ICustomPropService>().BillCustomPropInfos;
            if (customProps2 != null)
            {
                foreach (var customProp in customProps2)
                {
                    if (!basicTable.Columns.Contains(customProp.PropName))
                    {
                        basicTable.Columns.Add(customProp.PropName);
                    }
                    else
                    {
                        basicTable.Columns.Add(customProp.PropName + "(自定义)");
                    }
                }
            }

            //填充数据
            switch (moduleType)
            {
                // Inbound bills fill the slots after the date with the supplier's name, contact
                // person and contact info, giving thirteen values in all.
                case ModuleType.InWarehouseBill:
                    basicTable.Rows.Add(
                            currentInfo.BillNo,
                            ExcelHelper.FormatDateTime(currentInfo.OutDate),                        
                            currentInfo.SupplierName,
                            currentInfo.SupplierContacterName,
                            PrintDataHelper.GetSupplierContactInfo(currentInfo),
                            currentInfo.OurName,
                            currentInfo.OurContacterName,
                            PrintDataHelper.GetOurContactInfo(currentInfo),
                            ExcelHelper.FormatFaxTelephone(currentInfo.OurFaxNo, string.Empty, currentInfo.OurFaxCountryNo),
                            string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(currentInfo.AggregateAmount)),
                            (double)currentInfo.AggregateAmount,
                            currentInfo.ProjectName,
                            currentInfo.Remarks
                            );
                    break;                    
                // Customer refunds put the customer's name, contact person and contact info in the
                // same slots the inbound layout uses for the supplier.
                case ModuleType.RefundFromCustomer:
                    basicTable.Rows.Add(
                            currentInfo.BillNo,
                            ExcelHelper.FormatDateTime(currentInfo.OutDate),
                            currentInfo.CustomerName,
                            currentInfo.CustomerContacterName,
                            currentInfo.CustomerContactInfo,
                            currentInfo.OurName,
                            currentInfo.OurContacterName,
                            PrintDataHelper.GetOurContactInfo(currentInfo),
                            ExcelHelper.FormatFaxTelephone(currentInfo.OurFaxNo, string.Empty, currentInfo.OurFaxCountryNo),
                            string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(currentInfo.AggregateAmount)),
                            (double)currentInfo.AggregateAmount,
                            currentInfo.ProjectName,
                            currentInfo.Remarks
                            );
                    break;
                // OutWarehouseBill and TransferOut share this layout. It has no counterparty and
                // adds UseDepartment and UsePerson after the project name, giving twelve values
                // instead of thirteen. The metadata titles for these two modules must be ordered
                // to match.
                default:                    
                    basicTable.Rows.Add(
                            currentInfo.BillNo,
                            ExcelHelper.FormatDateTime(currentInfo.OutDate),
                            currentInfo.OurName,
                            currentInfo.OurContacterName,
                            PrintDataHelper.GetOurContactInfo(currentInfo),
                            ExcelHelper.FormatFaxTelephone(currentInfo.OurFaxNo, string.Empty, currentInfo.OurFaxCountryNo),
                            string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(currentInfo.AggregateAmount)),
                            (double)currentInfo.AggregateAmount,
                            currentInfo.ProjectName,
                            currentInfo.UseDepartment,
                            currentInfo.UsePerson,
                            currentInfo.Remarks                       
                            );
                    break;
            }
            dataSet.Tables.Add(basicTable);
            return dataSet;
        }


    }
}
