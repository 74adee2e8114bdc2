/*
 * Builds a supplier purchase-order line report and its chart data. InitTableData runs one SQL
 * query for the selected date range and suppliers. It turns each row into a ReportFlowDetailInfo,
 * stores them in _list, and publishes them sorted by supplier and date as DataSourceFirst. Setting
 * SelectedSupplier rebuilds ArChartSource from ChartSourceAll as each product's share of that
 * supplier's amount. HideWindow reads _list, so what it shows depends on the last InitTableData
 * call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Autofac;
using Caliburn.Micro;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.ViewModels;
using Quabevo.Domain.Modules.Bills;
using System.IO;
using Quabevo.Core.Infrastructure;

namespace Quabevo.Module.Report.SupplierOrderJournalAccount
{

public class SupplierOrderJournalAccountActiveReportViewModel : SupplyActiveReportViewModel, ISupplierOrderJournalAccountActiveReportViewModel
{
    /// <summary>
    /// Rows from the last InitTableData call; null before the first load, and HideWindow treats
    /// null the same as empty.
    /// </summary>
    private IList<ReportFlowDetailInfo> _list;

    /// <summary>
    /// Each tuple holds supplier, product and amount; the SelectedSupplier setter filters on First,
    /// groups on Second and sums Third, so this must be set before a supplier is assigned.
    /// </summary>
    public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

    public SupplierOrderJournalAccountActiveReportViewModel(object objects)
    {
        // Only an IReportRepository argument is stored; any other object leaves _repository as it
        // was.
        if (objects is IReportRepository)
        {
            _repository = objects as IReportRepository;
         
        }
        ReportName = "SupplierOrderJournalAccount";
        DisplayName = "供应商订购流水明细表";
    }

    public override Stream ReportStream
    {
        get
        {
         
            // The resource name is the assembly name plus a fixed suffix, so for an assembly named
            // X it looks for X.ActiveReportSupplierOrderJournalAccount.rdlx.
            return this.GetType().Assembly.GetManifestResourceStream(String.Format("{0}.ActiveReportSupplierOrderJournalAccount.rdlx", this.GetType().Assembly.GetName().Name));
        }
    }

    public override string SelectedSupplier
    {
        get
        {
            return base.SelectedSupplier;
        }
        set
        {
            // Supplier names are matched with string Equals, so the match is exact and
            // case-sensitive.
            var tempList = ChartSourceAll
                                .Where(p => p.First.Equals(value))
                                .Select(p => new KeyValuePair<string, decimal>(p.Second, p.Third));
            // Amounts for the same product are merged and sorted largest first, so that cutting
            // the list keeps the biggest products.
            var chartData = tempList
                                .GroupBy(c => c.Key)
                                .Select(q => new KeyValuePair<string, decimal>(q.Key, q.Sum(p => p.Value)))
                                .OrderByDescending(x => x.Value)
                                .ToList();
            // For example, if 12 products total 1000 and the top ten sum to 900, the last two are
            // dropped and one remainder entry of 100 is added under the literal label.
            if (chartData.Count > 10)
            {
                decimal totalAmount = chartData.Sum(x => x.Value);
                decimal showAmount = chartData.Take(10).Sum(x => x.Value);
                chartData.RemoveRange(10, chartData.Count - 10);
                //根据公式：【比例=当前产品金额/筛选区间内的供应商订购总金额】
                chartData.Add(new KeyValuePair<string, decimal>("其他", totalAmount - showAmount));
            }
            // The remainder entry keeps the total unchanged, so each Amount is a fraction of the
            // supplier total, for example 100/1000 = 0.1; a zero total gives 0 and avoids dividing
            // by zero.
            decimal totalAmouontAr = chartData.Sum(x => x.Value);
            ArChartSource = new List<ActiiveRePortsChartDataInfo>();
            foreach (var chartItemCurrent in chartData)
            {
                ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                {
                    Amount = totalAmouontAr == 0 ? 0 : chartItemCurrent.Value / totalAmouontAr,
                    ProdName = chartItemCurrent.Key,
                    SupplierName = value

                });
            }

            // The base setter runs only after ArChartSource has been rebuilt for the new supplier.
            base.SelectedSupplier = value;
        }
    }

    private void RegisterType()
    {
        var cb = new ContainerBuilder();
        cb.RegisterType<SupplierOrderJournalAccountActiveReportViewModel>()
            .As<ISupplierOrderJournalAccountActiveReportViewModel>()
            .SingleInstance();
    }

    protected override void OnActivate()
    {
        base.OnActivate();
        InitSearchCondition();
    }

    public override void HideWindow()
    {
        // Passes true when nothing was loaded.
        HideReportViewByThreeState(_list == null || !_list.Any());
    }

    public override void InitTableData()
    {

        StringBuilder sbCmd = new StringBuilder();
        // An empty result means no supplier filter; otherwise the returned text is placed directly
        // inside the IN list.
        string suppplierCondition = GetSuppplierCondition();
        sbCmd.AppendLine("--供应商订购流水明细表");
        sbCmd.AppendLine("select d.CategoryName,b.SupplierName,b.PurchaseOrderDate BillDate,b.BillNo,");
        // substr is 1-based, so the custom number is BillNoCustomPart followed by BillNo without
        // its first two characters.
        sbCmd.AppendLine("b.BillNoCustomPart||substr(b.BillNo,3) CustomBillNo ,c.ProdName,c.ProdCustomNo,c.DescItem,c.Unit,cast(a.UnitPrice as float) UnitPrice,cast(a.Quantity as float) Quantity,cast(ifnull(a.DeductAmount,0) as float) DeductAmount,cast(a.Amount as float) Amount,a.Remarks,a.ProdNo");
        sbCmd.AppendLine("from BILL_PROD_INFO a");
        sbCmd.AppendLine(
            $"inner join  BILL_PURCHASE_ORDER b on {"a.FK_BILL_NO=b.BillNo"} " +
            $" and b.PurchaseOrderDate>=date('{StartDate.ToString("yyyy-MM-dd")}') and b.PurchaseOrderDate<date('{EndDate.ToString("yyyy-MM-dd")}','+1 day') " +
            $"and b.isDeleted=0");
        if (suppplierCondition != string.Empty)
        {
            // The supplier filter belongs to the join condition, so it restricts order headers
            // before the product join.
            sbCmd.AppendLine($"and b.SupplierName in ({suppplierCondition})");
        }
        sbCmd.AppendLine("inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
        // The derived table gives each level 1 to 3 category its full path joined with '>', such
        // as Top>Mid>Leaf; the inner join drops products whose category or any ancestor is
        // deleted.
        sbCmd.AppendLine("inner join ");
        sbCmd.AppendLine("(");
        sbCmd.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
        sbCmd.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
        sbCmd.AppendLine("	union all");
        sbCmd.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
        sbCmd.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
        sbCmd.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
        sbCmd.AppendLine("	union all");
        sbCmd.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
        sbCmd.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
        sbCmd.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
        sbCmd.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
        sbCmd.AppendLine(") d on c.[FK_CAT_CODE]=d.CatCode		");
        DataTable dt = GetData(sbCmd.ToString());

        // The list is reset on every call, so a null query result leaves it empty and HideWindow
        // hides the report.
        _list = new List<ReportFlowDetailInfo>();
        if (dt != null)
        {
            foreach (DataRow row in dt.Rows)
            {
                _list.Add(new ReportFlowDetailInfo()
                {
                   CategoryName= row["CategoryName"].ToString(),
                    SupplierName = row["SupplierName"].ToString(),
                    BillDate =Convert.ToDateTime(row["BillDate"].ToString()).ToString("yyyy-MM-dd"),
                    BillNo = row["CustomBillNo"].ToString(),
                    ProdNo = row["ProdNo"].ToString(),
                    ProdCustomNo = row["ProdCustomNo"].ToString(),
                    ProdName = row["ProdName"].ToString(),
                    DescItem = row["DescItem"].ToString(),
                    Unit = row["Unit"].ToString(),
                    UnitPrice = ConvertToNullable<decimal?>(row["UnitPrice"]),
                    Quantity = ConvertToNullable<double?>(row["Quantity"]),
                    DeductAmount = ConvertToNullable<decimal?>(row["DeductAmount"]),
                    Amount = row["Amount"].SafelyConvertTo<decimal>(),
                    Remarks = row["Remarks"].ToString()
                });
            }
            // Assigned only when the query returned a table; otherwise DataSourceFirst keeps its
            // earlier value.
            DataSourceFirst = _list.OrderBy(x => x.SupplierName)
                                   .ThenBy(x => x.BillDate)
                                   .ToList();
        }
        
    }

    #region UnUsed

    private void AddSupplyProdDetail(Dictionary<string, ReportFlowDetailInfo> list, ProdInfoOfBill prod, string supplierName, DateTime? billDate, string customBillNo)
    {
        // Entries are keyed by the product line Id; if the key already exists the entry is left
        // untouched, so the first call for a line wins.
        string key = prod.Id.ToString();
        ReportFlowDetailInfo item = list.ContainsKey(key) ? list[key] : new ReportFlowDetailInfo();
        if (!list.ContainsKey(key))
        {
            item.Index = key;
            item.SupplierName = supplierName;
            item.BillDate = Convert.ToDateTime(billDate).ToString("yyyy-MM-dd");
            item.BillNo = prod.BillNo;
            item.CustomBillNo = customBillNo;
            item.ProdNo = prod.ProdNo;
            item.ProdCustomNo = prod.ProdCustomNo;
            item.ProdName = prod.ProdName;
            item.DescItem = prod.DescItem;
            item.Unit = prod.Unit;
            item.UnitPrice = prod.UnitPrice;
            item.Quantity = prod.Quantity;
            item.DeductAmount = prod.DeductAmount;
            item.Amount = prod.Amount;
            item.Remarks = prod.Remarks;
            list.Add(key, item);
        }
    }

    #endregion

}

}
