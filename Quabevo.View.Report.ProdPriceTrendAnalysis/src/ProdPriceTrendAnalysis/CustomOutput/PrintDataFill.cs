/*
 * Builds the DataSet a print report is filled from, taking a tuple whose second item lists price
 * trend records and whose first item is a single heading value. Column names come from table
 * metadata for the module type: a "详细信息" table gets one row per record, and a "基本信息" table gets
 * one row carrying the tuple's first value.
 */
using System.Collections.Generic;
using System.Data;

using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.View.Report.CustomOutput;
using Quabevo.Data.Service.Base;

namespace Quabevo.View.Report.ProdPriceTrendAnalysis.CustomOutput
{
    /// <summary>
    /// 打印报表数据填充类
    /// </summary>
    public class PrintDataFill : PrintDataFillBase
    {
        public CommonTuple<string, IList<PurchaseProdPriceTrendAnalysisInfo>> _currentInfo;

        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel)
            : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            // The "as" cast leaves this null when the argument is not this exact tuple type.
            _currentInfo = currentInfo as CommonTuple<string, IList<PurchaseProdPriceTrendAnalysisInfo>>;
        }

        #region IPrintDataFill 成员

        public override DataSet GetData()
        {
            DataSet ds = new DataSet();

            //详细信息
            DataTable dtDetail = new DataTable();
            dtDetail.TableName = "详细信息";

            // Rows are filled by position, so these field names must be listed in the same order
            // as the fourteen record values added below.
            List<string> monthlyPurchaseFields = TableMataData.LoadTableMataDataFields(ModuleType);

            foreach (string field in monthlyPurchaseFields)
            {
                switch (field)
                {
                    case "数量":
                    case "单价":
                        // Only these two columns are typed as double; every other column uses the
                        // default string type.
                        dtDetail.Columns.Add(field, typeof(double));
                        break;

                    default:
                        dtDetail.Columns.Add(field);
                        break;
                }
            }

            foreach (PurchaseProdPriceTrendAnalysisInfo item in _currentInfo.Second)
            {
                // Values are matched to columns by position; passing more values than there are
                // columns makes Add throw.
                dtDetail.Rows.Add(
                item.ProdCustomNo
                ,item.ProdName
                ,item.DescItem
                ,item.Unit
                ,item.ProdPropValue1
                ,item.ProdPropValue2
                ,item.ProdPropValue3
                ,item.ProdPropValue4
                ,item.ProdPropValue5
                ,item.Date
                ,item.MaxSupplierName
                ,item.MaxQuantity
                ,item.MaxUnitPrice
                ,item.ProjectName
                );
            }

            ds.Tables.Add(dtDetail);

            //基本信息
            DataTable dtBaseInfo = new DataTable();
            dtBaseInfo.TableName = "基本信息";

            List<string> baseInfoFileds = TableMataData.LoadTableMataDataTitles(ModuleType);

            foreach (string filed in baseInfoFileds)
            {
                dtBaseInfo.Columns.Add(filed);
            }

            // A single value fills only the first title column, and the remaining columns stay
            // null.
            dtBaseInfo.Rows.Add(_currentInfo.First);

            ds.Tables.Add(dtBaseInfo);

            return ds;
        }

        #endregion 
    }
}
