/*
 * Builds the DataSet that fills the Excel export template for this report. GetData makes a detail
 * table whose columns come from the module's field metadata, with one row per aggregate record. It
 * then makes a basic-information table whose single row holds the interval text and the totals.
 * Both tables read the summary tuple that the constructor casts from the object it is given.
 */
namespace Quabevo.View.Report.PurchaseEnterwarehouseAggregateBasic.CustomOutput
{
    #region 命名空间

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Quabevo.Core.Infrastructure;
    using Quabevo.Core.WPF.Infrastructure.Controls;
    using Quabevo.Data.Entity;
    using Quabevo.Data.Service.Base;
    using Quabevo.View.Report.CustomOutput;

    #endregion

    public class PrintDataFill : PrintDataFillBase
    {
        #region Fields

        /// <summary>
        /// First is the interval text, Second the detail rows, Third the quantity total, Fourth the
        /// amount total, Fifth the entered-quantity total and Sixth the difference-quantity total,
        /// as packed by the view model.
        /// </summary>
        public CommonTuple<String, IList<PurchaseEnterwarehouseAggregateInfo>, Double, Decimal, Double, Double> _currentInfo;

        #endregion

        #region Constructors

        public PrintDataFill(ModuleType ModuleType, Object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // If the object is not this exact tuple type the cast yields null, and GetData then
            // throws when it reads Second.
            _currentInfo = currentInfo as CommonTuple<String, IList<PurchaseEnterwarehouseAggregateInfo>, Double, Decimal, Double, Double>;
        }

        #endregion

        #region Methods

        public override DataSet GetData()
        {
            var ds = new DataSet();
            var dt = new DataTable();

            dt.TableName = "详细信息";

            var controlNames = TableMataData.LoadTableMataDataFields(ModuleType);
            //生成数据
            foreach (var name in controlNames)
            {
                // The five quantity and money columns are typed double so the sheet receives
                // numbers; every other column is a string column.
                switch (name)
                {
                    case "数量":
                    case "单价":
                    case "金额":
                    case "已交付数量":
                    case "未交付数量":
                        dt.Columns.Add(name, typeof(double));
                        break;
                    default:
                        dt.Columns.Add(name);
                        break;
                }
            }

            foreach (var info in _currentInfo.Second)
            {
                // Values are positional, so these 22 must follow the column order of the field
                // metadata; passing more values than there are columns makes Rows.Add throw.
                dt.Rows.Add(info.BillDate,
                    info.BillCustomNo, info.SupplierName, info.ProdCustomNo,
                    info.ProdName, info.DescItem, info.Unit,
                    info.ProdPropValue1, info.ProdPropValue2,
                    info.ProdPropValue3, info.ProdPropValue4,
                    info.ProdPropValue5, info.Quantity,
                    info.UnitPrice, info.Amount, info.ProdRemarks, info.EnterQuantity,
                    info.DiffQuantity, info.ProjectName, info.PurchasePropValue1, info.PurchasePropValue2, info.PurchasePropValue3);
            }
            
            ds.Tables.Add(dt);
            
            var dt1 = new DataTable();
            dt1.TableName = "基本信息";
            var titles = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var t in titles)
            {
                switch (t)
                {
                    case "":
                        dt1.Columns.Add(t, typeof(double));
                        break;
                    default:
                        dt1.Columns.Add(t);
                        break;
                }
            }
           // One row holds the interval text and then the four totals, with Second skipped, so the
           // title metadata must list its columns in that order.
           dt1.Rows.Add(_currentInfo.First, _currentInfo.Third, _currentInfo.Fourth, _currentInfo.Fifth,_currentInfo.Sixth);
         

            ds.Tables.Add(dt1);
            return ds;
        }

        #endregion
    }
}
