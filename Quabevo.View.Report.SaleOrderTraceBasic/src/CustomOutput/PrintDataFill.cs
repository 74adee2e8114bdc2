/*
 * Turns the sale order trace report's data into a two-table DataSet for printing and spreadsheet
 * export. The constructor keeps the tuple it is given. GetData then builds a detail table with one
 * row per trace record, and a summary table with one row that holds the interval title and seven
 * totals. Column names and their order come from TableMataData for the module type. Row values are
 * placed by position, so both lists must line up with the value order used here.
 */
using System.Collections.Generic;
using System.Data;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using lib=Quabevo.Data.Service.Base;
using Quabevo.View.Report.CustomOutput;
using Quabevo.Core.WPF.Infrastructure.Controls;
namespace Quabevo.View.Report.SaleOrderTraceBasic.CustomOutput
{
    /// <summary>
    /// 销售订单跟踪报表打印填充数据类
    /// </summary>
    public class PrintDataFill: PrintDataFillBase
    {
        #region 属性、字段
        /// <summary>
        /// Holds the interval title (First), the trace records (Second) and seven totals (Third to
        /// Ninth). It is null when the constructor argument is not exactly this tuple type.
        /// </summary>
        public CommonTuple<string, IList<QuabevoSaleOrderTraceInfo>, decimal,decimal ,decimal ,decimal ,decimal ,decimal ,decimal > _currentInfo;
        #endregion
        #region 方法
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="ModuleType">当前调用打印功能的模块类型</param>
        /// <param name="currentInfo">报表数据集</param>
        /// <param name="_messagePopUpPanel">弹出框控件</param>
        public PrintDataFill(ModuleType ModuleType, object currentInfo, PopUpPanelControl _messagePopUpPanel) : base(ModuleType, currentInfo, _messagePopUpPanel)
        {
            //获取传入准备打印的源数据
            this._currentInfo = currentInfo as CommonTuple<string, IList<QuabevoSaleOrderTraceInfo>, decimal,decimal ,decimal ,decimal ,decimal ,decimal ,decimal >;
        }
        /// <summary>
        /// 拼接打印所需要的数据
        /// </summary>
        /// <returns>数据集</returns>
        public override DataSet GetData()
        {

            #region 定义数据集、数据表
            DataSet dataSet = new DataSet();
            DataTable tbTemp = new DataTable();
            tbTemp.TableName = "详细信息";
            #endregion
            #region 初始化数据表列名

            // Columns are created in the order the field names come back, and the values in each
            // Rows.Add below are matched to them by position. Passing more values than there are
            // columns makes Rows.Add throw.
            List<string> list = lib.TableMataData.LoadTableMataDataFields(this.ModuleType);
            foreach (var s in list)
            {
                switch (s)
                {
                    case "销售金额":
                    case "已出库金额":
                    case "未出库金额":
                    case "已收金额":
                    case "未收金额":
                    case "已开票金额":
                    case "未开票金额":
                        // The seven amount fields get double columns. Every other field takes
                        // DataColumn's default string type.
                        tbTemp.Columns.Add(s, typeof(double));
                        break;
                    default:
                        tbTemp.Columns.Add(s);
                        break;
                }
            }
            #endregion
            #region 打印时数据填充
            int I = 1;
            // After the view model's OnInitialize and before any query returns, Second is an empty
            // list, so the detail table has columns but no rows.
            foreach (var item in _currentInfo.Second)
            {
                // Nineteen values in a fixed order: date, number and customer, then the five
                // customer properties and the order amount. Next come outbound, payment and
                // invoice, each as a status, a done amount and a remaining amount. The project
                // comes last.
                tbTemp.Rows.Add(item.BillDate, item.BillCustomNo, item.CustomerName, item.CustomerPropValue1, item.CustomerPropValue2, item.CustomerPropValue3, item.CustomerPropValue4, item.CustomerPropValue5, item.OrderAmount, item.OutWareStatus, item.OutWareAmount, item.OutWareAmountRemain, item.PaymentStatus, item.PaymentAmount,item.PaymentAmountRemain,item.InvoiceStatus,item.InvoiceAmount,item.InvoiceAmountRemain,item.ProjectName);
                I++;
            }
            dataSet.Tables.Add(tbTemp);
            #endregion
            #region 基本信息表
            DataTable baseDataTable = new DataTable();
            baseDataTable.TableName = "基本信息";
            #region 初始化数据表列名

            // The title fields are matched by position to the eight values added below.
            List<string> titleList = lib.TableMataData.LoadTableMataDataTitles(this.ModuleType);
            foreach (var s in titleList)
            {
                switch (s)
                {
                    case "合计销售金额":
                    case "合计已出库金额":
                    case "合计未出库金额":
                    case "合计已收金额":
                    case "合计未收金额":
                    case "合计已开票金额":
                    case "合计未开票金额":
                        baseDataTable.Columns.Add(s, typeof(double));
                        break;
                    default:
                        baseDataTable.Columns.Add(s);
                        break;
                }
            }
            #endregion
            // The record list (Second) is skipped. The summary row is the interval title followed
            // by the seven totals, in the same order the view model sums them.
            baseDataTable.Rows.Add(_currentInfo.First, _currentInfo.Third,_currentInfo.Fourth,_currentInfo.Fifth,_currentInfo.Sixth,_currentInfo.Seventh,_currentInfo.Eighth,_currentInfo.Nineth);
            dataSet.Tables.Add(baseDataTable);
            #endregion

            return dataSet;
        }
        #endregion
    }

}
