/*
 * Builds a supplier return-rate comparison report. The constructor keeps a report repository if
 * one is passed, and ReportStream loads the report layout embedded in this assembly. Report stops
 * with a warning when no products are selected; otherwise it passes control to the base class.
 * InitTableData runs one SQL query that totals received and returned quantities per supplier
 * within the date range, and turns each row into a percentage rate. The results go into _list and
 * DataSourceFirst. The locate handler feeds these, plus chart and heading data, to the report's
 * named datasets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.ViewModels;
using Autofac;
using System.Text;
using System.IO;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Special.Theme.Views;
using GrapeCity.ActiveReports;

namespace Quabevo.Module.Report.SupplierReturnRateContrastTable
{
    /// <summary>
    /// 供应商退货率对比表
    /// </summary>
    public class SupplierReturnRateContrastTableActiveReportViewModel : PurchaseActiveReportViewModel, ISupplierReturnRateContrastTableActiveReportViewModel
    {
        /// <summary>
        /// Stays null until InitTableData runs. HideWindow treats null the same as an empty list.
        /// </summary>
        private IList<SupplierReturnRateInfo> _list = null;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="objects"></param>
        public SupplierReturnRateContrastTableActiveReportViewModel(object objects)
        {
            // The repository is only assigned when the argument implements the interface; any
            // other argument leaves _repository unchanged.
            if (objects is Interface.Report.Repositories.IReportRepository)
            {
                this._repository = objects as Interface.Report.Repositories.IReportRepository;
            }

            this.ReportName = "SupplierReturnRateContrastTable";
            this.DisplayName = "供应商退货率对比表";
        }

        public override Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name followed by the layout file name, so the
                // layout must be embedded in this same assembly under that name.
                string manifest = this.GetType().Assembly.GetName().Name;
                return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportSupplierReturnRateContrastTable.rdlx",
                    manifest));
            }
        }

        /// <summary>
        /// 传入窗口参数
        /// </summary>
        public object Filter { get; set; }

        // Register ViewModel
        private void RegisterType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<SupplierReturnRateContrastTableActiveReportViewModel>().As<ISupplierReturnRateContrastTableActiveReportViewModel>().SingleInstance();
        }

        /// <summary>
        /// 隐藏页面
        /// </summary>
        public override void HideWindow()
        {
            // Passes null when there is no data, and false when at least one supplier row exists.
            this.HideReportViewByThreeState(_list == null || _list.Any() == false ? (bool?) null : false);
        }

        /// <summary>
        /// 报表统计
        /// </summary>
        /// <param name="needQuery"></param>
        public override void Report(bool needQuery = true)
        {
            // Checked before base.Report so that no query is built or run with an empty product
            // selection.
            if (this.SelectedProds.Count == 0)
            {
                MessageDialogView.ShowWarning(SelfView, "抱歉，您需要先选择物品再进行报表统计！");
                return;
            }

            base.Report(needQuery);
        }

        /// <summary>
        /// 查询主表数据BaseActiveReportViewModel.DataSourceFirst=查询的数据
        /// </summary>
        public override void InitTableData()
        {
            #region SQL

            var builder = new StringBuilder();
            string prodCondition = GetProdCondition();
            builder.AppendLine("--供应商退货率对比表");
            builder.AppendLine("select a.SupplierName,");
            // Rows with BillType 1 come from receipts and rows with BillType 2 come from returns.
            // The outer query sums each kind separately per supplier.
            builder.AppendLine("cast(sum(case a.BillType when 1 then a.Quantity else 0 end) as float) ReceiveQuantity,");
            builder.AppendLine("cast(sum(case a.BillType when 2 then a.Quantity else 0 end) as float) ReturnQuantity,");
            builder.AppendLine("cast(sum(case a.BillType when 2 then a.BillCount else 0 end) as float) ReturnCount,");
            // Adding 0.0 forces decimal division. For example, 5 returned against 200 received
            // gives 0.025 rather than integer 0.
            builder.AppendLine("cast((sum(case a.BillType when 2 then a.Quantity else 0 end)+0.0)/(sum(case a.BillType when 1 then a.Quantity else 0 end)+0.0) as float) RateValue");
            builder.AppendLine("from ");
            builder.AppendLine("(");
            builder.AppendLine("\t\tselect b.SupplierName,");
            builder.AppendLine("\t\tcount(distinct b.[BillNo]) BillCount,");
            // The received quantity comes from the receiver detail table, which is joined on the
            // same ID as the product line.
            builder.AppendLine("\t\tsum(c.[ActualReceivedQuantity]) Quantity,1 BillType");
            builder.AppendLine("\t\tfrom BILL_PROD_INFO a");
            // The upper bound is the day after EndDate, exclusive, so every record on the end date
            // is included.
            builder.AppendLine(string.Format("\t\tinner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}') and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0\t",
                                            StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            builder.AppendLine("\t\tinner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
            // The product filter is only added when some condition text exists; the text is
            // inserted into the SQL as written.
            if (prodCondition != string.Empty)
            {
                builder.AppendLine(string.Format("where a.ProdNo in ({0})", prodCondition));
            }
            builder.AppendLine("\t\tgroup by b.SupplierName");
            // Union all keeps a receipt row and a return row that happen to have identical values,
            // so neither is dropped before summing.
            builder.AppendLine("\t\tunion all ");
            builder.AppendLine("\t\tselect b.SupplierName, ");
            builder.AppendLine("\t\tcount(distinct b.[BillNo]) BillCount,");
            builder.AppendLine("\t\tsum(a.[Quantity]) Quantity,2 BillType");
            builder.AppendLine("\t\tfrom BILL_PROD_INFO a");
            builder.AppendLine(string.Format("\t\tinner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0",
                                            StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            if (prodCondition != string.Empty)
            {
                builder.AppendLine(string.Format("where a.ProdNo in ({0})", prodCondition));
            }
            builder.AppendLine("\t\tgroup by b.SupplierName");
            builder.AppendLine(") a");
            builder.AppendLine("group by a.SupplierName");
            DataTable dt = GetData(builder.ToString());

            #endregion

            // The list is replaced on every call, even when the query returns no table, so
            // HideWindow sees the current result.
            _list = new List<SupplierReturnRateInfo>();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    _list.Add(new SupplierReturnRateInfo()
                        {
                            SupplierName = dr["SupplierName"].ToString(),
                            ReceiveQuantity = dr["ReceiveQuantity"].SafelyConvertTo<double>(),
                            ReturnQuantity = dr["ReturnQuantity"].SafelyConvertTo<double>(),
                            ReturnCount = dr["ReturnCount"].SafelyConvertTo<int>(),
                            RateValue = Math.Round(dr["RateValue"].SafelyConvertTo<decimal>() * 100, 2)
                        });
                }

                // Only assigned when a table came back; otherwise DataSourceFirst keeps whatever
                // it held before.
                DataSourceFirst = _list.OrderBy(x => x.SupplierName).ToList();
            };
        }

        #region Action

        void ReportOnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            #region DataSoucre源

            // Requests for any other data source, or any other dataset name, are left without
            // data.
            if (args.DataSourceName == "DataSource1")
            {
                switch (args.DataSetName)
                {
                    case "DataSet_Table1":
                        args.Data = DataSourceFirst;
                        break;
                    case "DataSet_ReportInfos":    //报表基础数据
                        // The report reads its chart text and time-range text from a single-row
                        // dataset.
                        List<ActiiveRePortsReportInfo> reportInfos = new List<ActiiveRePortsReportInfo>();
                        reportInfos.Add(new ActiiveRePortsReportInfo
                            {
                                ChartText = ChartText,
                                ReportText = TimeSegments,
                            });
                        args.Data = reportInfos;
                        break;
                    case "DataSet_Chart":
                        args.Data = ArChartSource;
                        break;
                }
            }
            #endregion
        }

        #endregion
    }
}
