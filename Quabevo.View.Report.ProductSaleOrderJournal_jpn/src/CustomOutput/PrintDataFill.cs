/*
 * Builds the DataSet for a product sale order journal printout, in one of four layouts chosen by
 * the module type. The constructor unpacks the tuple passed in as current info. GetData builds a
 * detail table, with columns from the table metadata fields and one row per detail record, and a
 * summary table holding the condition text and the two totals. Rows are filled by position, so the
 * argument order in each Rows.Add call must match the column order the metadata returns for that
 * module type.
 */
using System.Collections.Generic;
using System.Data;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;

namespace Quabevo.View.Report.ProductSaleOrderJournal_jpn.CustomOutput
{
    public class PrintDataFill : PrintDataFillBase
    {
        /// <summary>
        /// First is the condition text, Second the detail records, Third the total quantity and
        /// Fourth the total amount. It is null when the constructor argument is not exactly this
        /// tuple type, and GetData then throws a NullReferenceException when it reads Second.
        /// </summary>
        public CommonTuple<string, IList<ProductSaleOrderJournalAccountDetailInfo>, double, decimal> _currentInfo;

        public PrintDataFill(ModuleType moduleType, object currentInfo,
            PopUpPanelControl _messagePopUpPanel)
            : base(moduleType, currentInfo, _messagePopUpPanel)
        {
            // The as cast returns null on a type mismatch instead of throwing, so a wrong argument
            // only fails later, in GetData.
            _currentInfo =
                currentInfo as
                    CommonTuple<string, IList<ProductSaleOrderJournalAccountDetailInfo>, double, decimal>;
        }

        public override DataSet GetData()
        {
            DataSet _ds = new DataSet();
            //详细信息
            var _dt = new DataTable();
            _dt.TableName = "详细信息";

            // This sets the column names and their order for the current module type.
            // DataRowCollection.Add throws ArgumentException when given more values than there are
            // columns. With fewer values, the trailing columns keep their defaults, so each layout
            // below must supply exactly as many values as there are fields.
            var dtTitles = TableMataData.LoadTableMataDataFields(ModuleType);
            foreach (var item in dtTitles)
            {
                // Only the quantity, unit price and amount columns are typed double, which keeps
                // them numeric. Every other column takes the DataColumn default type of string.
                switch (item)
                {
                    case "数量":
                    case "单价":
                    case "金额":
                        _dt.Columns.Add(item, typeof (double));
                        break;

                    default:
                        _dt.Columns.Add(item);
                        break;
                }
            }
            // Each record adds exactly one row. A ModuleType outside the four cases adds nothing,
            // which leaves a table with columns but no rows.
            foreach (var row in _currentInfo.Second)
            {
                // Amount is read once here and passed in the amount position of every layout.
                var amount = row.Amount;
                switch (ModuleType)
                {
                    // The default layout starts with date, order number and customer, then the
                    // product fields. It passes 22 values in total.
                    case ModuleType.Report_ProductSaleOrderJournalOfDefault:

                        _dt.Rows.Add(row.BillDate    //'日期'
                        , row.BillCustomNo//'受注                                    
                        , row.CustomerName//'客户
                        , row.ProdCustomNo//'产品编号
                        , row.ProdName//'产品名称
                        , row.DescItem//'规格
                        , row.Unit//'单位
                        , row.ProdPropValue1//,'产品属性1'
                        , row.ProdPropValue2//,'产品属性2'
                        , row.ProdPropValue3 //,'产品属性3'
                        , row.ProdPropValue4 //,'产品属性4'
                        , row.ProdPropValue5 //,'产品属性5'                                    
                        , row.Quantity//'数量
                        , row.UnitPrice//'单价
                        , amount//'金额
                        , row.ProdRemarks
                        , row.ProjectName
                        , row.SalePropValue1
                        , row.SalePropValue2
                        , row.SalePropValue3
                        , row.ContacterName
                        , row.Remarks);

                        break;

                    // The product layout moves the product fields to the front, followed by date,
                    // order number and customer. The rest of the order is the same as in the
                    // default layout.
                    case ModuleType.Report_ProductSaleOrderJournalOfProd:

                        _dt.Rows.Add(row.ProdCustomNo//'产品编号
                        , row.ProdName//'产品名称
                        , row.DescItem//'规格
                        , row.Unit//'单位
                        , row.ProdPropValue1//'产品属性1
                        , row.ProdPropValue2//'产品属性2
                        , row.ProdPropValue3//'产品属性3
                        , row.ProdPropValue4//'产品属性4
                        , row.ProdPropValue5//'产品属性5
                        , row.BillDate//'日期
                        , row.BillCustomNo//'受注                                    
                        , row.CustomerName//'客户
                        , row.Quantity//'数量
                        , row.UnitPrice//'单价
                        , amount//'金额                                    
                        , row.ProdRemarks
                        , row.ProjectName
                        , row.SalePropValue1
                        , row.SalePropValue2
                        , row.SalePropValue3
                        , row.ContacterName
                        , row.Remarks);
                        break;
                    // The customer layout puts the customer name first, ahead of the date and
                    // order number.
                    case ModuleType.Report_ProductSaleOrderJournalOfCustomer:

                        // A zero quantity becomes null, and DataRowCollection.Add stores null as
                        // DBNull, so the cell prints empty instead of 0. For example, 0 gives
                        // null, 3.5 stays 3.5 and null stays null. Only this layout and the
                        // project layout blank zeros this way.
                        double? dTypeValue = row.Quantity != null && row.Quantity == 0
                            ? (double?) null
                            : row.Quantity;
                        _dt.Rows.Add(row.CustomerName //,'客户'
                        , row.BillDate//' 受注日
                        , row.BillCustomNo//' 受注编号
                        , row.ProdCustomNo//'产品编号
                        , row.ProdName//'产品名称
                        , row.DescItem//'规格
                        , row.Unit //'单位
                        , row.ProdPropValue1//'产品属性1
                        , row.ProdPropValue2//'产品属性2
                        , row.ProdPropValue3//'产品属性3
                        , row.ProdPropValue4//'产品属性4
                        , row.ProdPropValue5//'产品属性5                                 
                        , dTypeValue//'数量
                        , row.UnitPrice//'单价
                        , amount//'金额                                                                
                        , row.ProdRemarks
                        , row.ProjectName
                        , row.SalePropValue1
                        , row.SalePropValue2
                        , row.SalePropValue3
                        , row.ContacterName
                        , row.Remarks);
                        break;
                    // The project layout puts the project name first and leaves it out after
                    // ProdRemarks. That keeps the count at 22 values, like the other layouts.
                    case ModuleType.Report_ProductSaleOrderJournalOfProject:
                        // The zero-to-null rule here is the same as in the customer layout. It
                        // uses a separate variable because both case sections share one switch
                        // scope, so the name could not be declared twice.
                        double? dTypeValue0 = row.Quantity != null && row.Quantity == 0
                            ? (double?) null
                            : row.Quantity;

                        _dt.Rows.Add(row.ProjectName//'付款条件
                        , row.BillDate//' 日期
                        , row.BillCustomNo//' 受注编号
                        , row.CustomerName//'客户
                        , row.ProdCustomNo//'产品编号
                        , row.ProdName//'产品名称
                        , row.DescItem//'规格
                        , row.Unit//'单位
                        , row.ProdPropValue1//'产品属性1
                        , row.ProdPropValue2//'产品属性2
                        , row.ProdPropValue3//'产品属性3
                        , row.ProdPropValue4//'产品属性4
                        , row.ProdPropValue5//'产品属性5
                        , dTypeValue0//'数量
                        , row.UnitPrice//'单价
                        , amount//'金额
                        , row.ProdRemarks
                        , row.SalePropValue1
                        , row.SalePropValue2
                        , row.SalePropValue3
                        , row.ContacterName
                        , row.Remarks);
                        break;
                }
            }
            _ds.Tables.Add(_dt);
            // The summary table receives at most one row, holding the values for the header and
            // totals.
            var _infoDt = new DataTable();
            _infoDt.TableName = "基本信息";

            // These columns come from the metadata titles rather than the fields list. Of them,
            // only the total quantity and total amount columns are typed double.
            var titles = TableMataData.LoadTableMataDataTitles(ModuleType);
            foreach (var item in titles)
            {
                switch (item)
                {
                    case "合计数量":
                    case "合计金额":
                        _infoDt.Columns.Add(item, typeof (double));
                        break;

                    default:
                        _infoDt.Columns.Add(item);
                        break;
                }
            }
            // Every layout adds the same three values (First, Third and Fourth) in the same order.
            // Only the meaning of First, as the existing comments describe it, changes with the
            // layout. An unknown module type leaves this table without rows.
            switch (ModuleType)
            {
                case ModuleType.Report_ProductSaleOrderJournalOfDefault:
                    _infoDt.Rows.Add(_currentInfo.First    //日期查询条件
                    , _currentInfo.Third //合计数量
                    , _currentInfo.Fourth //合计金额
                        );
                    break;
                case ModuleType.Report_ProductSaleOrderJournalOfProd:
                    _infoDt.Rows.Add(_currentInfo.First
                        , _currentInfo.Third //合计数量
                        , _currentInfo.Fourth //合计金额
                        );
                    break;
                case ModuleType.Report_ProductSaleOrderJournalOfCustomer:
                    _infoDt.Rows.Add(_currentInfo.First    //得意先
                        , _currentInfo.Third //得意先合計数量
                        , _currentInfo.Fourth //得意先合計金額
                        );
                    break;
                case ModuleType.Report_ProductSaleOrderJournalOfProject:
                    _infoDt.Rows.Add(_currentInfo.First    //付款条件
                        , _currentInfo.Third //付款条件合計数量
                        , _currentInfo.Fourth //付款条件合計金額
                        );
                    break;
            }
            // The detail table is added before the summary table, so they sit at indexes 0 and 1
            // of the returned DataSet.
            _ds.Tables.Add(_infoDt);
            return _ds;
        }
    }
}
