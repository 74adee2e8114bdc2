/*
 * Builds a purchase-order summary per supplier for the report viewer. On activation the search
 * conditions are initialized, and InitTableData turns the chosen date range and supplier filter
 * into a SQL query, runs it through GetData, and maps each row to a ReportSummaryInfo in _list.
 * That sorted list becomes DataSourceFirst, and HideWindow reads the same list to set the view's
 * empty state. The layout comes from an embedded .rdlx resource.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Autofac;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Report.ViewModels;

namespace Quabevo.Module.Report.SupplierPurchaseOrderAggregate
{
    public class SupplierPurchaseOrderAggregateActiveReportViewModel : SupplyActiveReportViewModel, ISupplierPurchaseOrderAggregateActiveReportViewModel
    {
        private IList<ReportSummaryInfo> _list;

        /// <summary>
        /// The repository is kept only when the argument implements IReportRepository; any other
        /// argument leaves _repository unchanged.
        /// </summary>
        public SupplierPurchaseOrderAggregateActiveReportViewModel(object objects)
        {
            if (objects is Quabevo.Module.Interface.Report.Repositories.IReportRepository)
                this._repository = objects as Quabevo.Module.Interface.Report.Repositories.IReportRepository;
            this.ReportName = "SupplierPurchaseOrderAggregate";
            this.DisplayName = "供应商订购汇总表";
        }

        private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

        public override System.IO.Stream ReportStream
        {
            get
            {
                // The resource name is the assembly name followed by a fixed file name;
                // GetManifestResourceStream yields null if no such resource is embedded.
                return this.GetType().Assembly.GetManifestResourceStream(
                    string.Format("{0}.ActiveReportSupplierPurchaseOrderAggregate.rdlx",
                        this.GetType().Assembly.GetName().Name));
            }
        }

        private void RegisterType()
        {
            var containerBuilder = new ContainerBuilder();
            containerBuilder.RegisterType<SupplierPurchaseOrderAggregateActiveReportViewModel>()
                            .As<ISupplierPurchaseOrderAggregateActiveReportViewModel>().SingleInstance();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            this.InitSearchCondition();
        }

        public override void HideWindow()
        {
            // Before InitTableData runs, _list is null, so the view is treated as empty just as it
            // is for a query with no rows.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }

        public override void InitTableData()
        {
            StringBuilder sb = new StringBuilder();
            string supplierConditions = GetSuppplierCondition();
            sb.AppendLine("--供应商订购汇总表");
            sb.AppendLine("select b.SupplierName,count(DISTINCT b.BillNo) BillCount,cast(sum(a.Quantity) as float) Quantity,cast(sum(a.Amount) as float) Amount");
            sb.AppendLine("from BILL_PROD_INFO a");
            // The end bound adds one day and uses "<", so orders on any time of the end date are
            // included while the next day is excluded.
            sb.AppendLine(string.Format("inner join  BILL_PURCHASE_ORDER b on a.FK_BILL_NO=b.BillNo  and b.PurchaseOrderDate>=date('{0}') and b.PurchaseOrderDate<date('{1}','+1 day') and b.isDeleted=0\t",
                StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            // The supplier filter is added only when some condition text exists, and it joins the
            // ON clause of the inner join above.
            if (supplierConditions != string.Empty)
                sb.AppendLine(string.Format("and b.SupplierName in ({0})", supplierConditions));
            sb.AppendLine("group by  b.SupplierName");
            sb.AppendLine("order by b.SupplierName");
            DataTable dt = GetData(sb.ToString());
            _list = new List<ReportSummaryInfo>();
            // When GetData returns null, _list stays an empty list and DataSourceFirst keeps its
            // previous value.
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    _list.Add(new ReportSummaryInfo()
                    {
                        SupplierName = dr["SupplierName"].ToString(),
                        BillCount = dr["BillCount"].SafelyConvertTo<Int32>(),
                        Quantity = ConvertToNullable<double?>(dr["Quantity"]),
                        Amount = dr["Amount"].SafelyConvertTo<decimal>()
                    });
                }
                this.DataSourceFirst = _list.OrderBy(x => x.SupplierName).ToList();
            }
        }

    }
}
