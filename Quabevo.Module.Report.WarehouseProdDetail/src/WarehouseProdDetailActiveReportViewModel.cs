/*
 * Builds a goods entry and exit detail report. It queries warehouse entry and exit bills between
 * StartDate and EndDate, turns each result row into a WarehouseDetailReportInfo, and gives the
 * sorted list to the base report as DataSourceFirst. The layout comes from an rdlx resource
 * embedded in the assembly. HideWindow reads the list that InitTableData fills, so InitTableData
 * must run first for the report to be shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xaml;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.ReportInfo;
using Quabevo.Module.Interface.Report;
using Quabevo.Module.Interface.Report.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Report.ViewModels;
using Autofac;
using Caliburn.Micro;
using Action = System.Action;
using DateTime = System.DateTime;

namespace Quabevo.Module.Report.WarehouseProdDetail
{
	public class WarehouseProdDetailActiveReportViewModel : PurchaseActiveReportViewModel, IWarehouseDetailReportActiveViewModel
	{
		/// <summary>
		/// Holds the product found by SetDefaultCondition and stays unchanged when no product
		/// matches.
		/// </summary>
		public object PassConditionInfo;

		/// <summary>
		/// Null until InitTableData runs; after that it is a list, which is empty when the query
		/// returned no table.
		/// </summary>
		private IList<WarehouseDetailReportInfo> _list;
		
		public WarehouseProdDetailActiveReportViewModel(object objects)
		{
			// Only an IReportRepository argument is kept; any other object leaves _repository as
			// it was.
			if (objects is IReportRepository)
			{
				_repository = objects as IReportRepository;
			}
			ReportName = "WarehouseProdDetail";

			DisplayName = "物品出入库明细表";
		}

		public List<CommonTuple<string, string, decimal>> ChartSourceAll { get; set; }

		private List<KeyValuePair<string, decimal>> ChartParseSource { get; set; }

		public override System.IO.Stream ReportStream
		{
			get
			{
				// The resource name is the assembly name plus the rdlx file name, and the stream
				// is null if no such resource is embedded.
				return this.GetType().Assembly.GetManifestResourceStream(string.Format("{0}.ActiveReportWarehouseProdDetail.rdlx",
				  this.GetType().Assembly.GetName().Name));
			}
		}

		public void SetDefaultCondition(WarehouseInfo info)
		{
			// SingleOrDefault gives null when no product has this number and throws when more than
			// one does.
			var prod =
				_repository.Query<ProdInfo>(p => p.ProdNo == info.ProdNo, false).SingleOrDefault();
			if (prod != null)
				PassConditionInfo = prod;
		}

		private void RegisterType()
		{
			ContainerBuilder builder = new ContainerBuilder();
			builder.RegisterType<WarehouseProdDetailActiveReportViewModel>().As<IWarehouseDetailReportActiveViewModel>().SingleInstance();
		}

		protected override void OnActivate()
		{
			base.OnActivate();

			InitSearchCondition();
		}

		public override void InitTableData()
		{
			var sql = new System.Text.StringBuilder();
			var ProdCon = GetProdCondition();
			sql.AppendLine("--物品出入库明细表");
			sql.AppendLine("select a.ProdNo,c.ProdCustomNo,d.CategoryName,c.ProdName,c.DescItem,c.Unit,a.SupplierName,a.EnterCount,cast(a.EnterQuantity as float) EnterQuantity,cast(a.EnterAmount as float) Amount,cast(a.EnterAvgragePrice as float) AvgragePrice,a.OutCount,cast(a.OutQuantity as float) OutQuantity ");
			sql.AppendLine("from ");
			sql.AppendLine("(");
			sql.AppendLine("	select a.[ProdNo],a.[SupplierName],sum(EnterAvgragePrice) EnterAvgragePrice,");
			sql.AppendLine("	sum(EnterQuantity) EnterQuantity,sum(EnterAmount) EnterAmount,sum(EnterCount) EnterCount,sum(OutQuantity) OutQuantity,sum(OutCount) OutCount from ");
			sql.AppendLine("	(");
			sql.AppendLine("		select a.[ProdNo],b.[SupplierName],");
			// Weighted average price per product and supplier: amounts summing to 10 over a
			// quantity of 4 give 2.5, and a quantity of zero yields 0 instead of a division error.
			sql.AppendLine("		case when sum(a.[Quantity])= 0 then 0 else (sum(a.[Amount])+0.0)/(sum(a.[Quantity])+0.0) end  EnterAvgragePrice,");
			sql.AppendLine("		sum(a.[Quantity]) EnterQuantity ,");
			sql.AppendLine("		sum(a.[Amount]) EnterAmount,count(distinct b.[BillNo]) EnterCount,0 OutQuantity,0 OutCount");
			sql.AppendLine("		from BILL_PROD_INFO a");
			// The upper bound is the day after EndDate and is exclusive, so bills on the whole end
			// day are counted.
			sql.AppendLine(string.Format("		inner join  BILL_ENTERWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.EnterDate>=date('{0}') and b.EnterDate<date('{1}','+1 day') and b.isDeleted=0		",
				StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
			// The product filter is added only when GetProdCondition returned text, which is
			// pasted in as the list inside in (...).
			if (ProdCon != string.Empty)
			{
				sql.AppendLine(string.Format("where a.ProdNo in ({0})", ProdCon));
			}
			sql.AppendLine("		group by a.[ProdNo],b.[SupplierName]");
			sql.AppendLine("		union all ");
			// Exit rows carry an empty supplier and zero entry figures, so they match the column
			// layout of the entry rows in the union.
			sql.AppendLine("		select a.[ProdNo],'' SupplierName,0 EnterAvgragePrice,0 EnterQuantity,0 EnterAmount,0 EnterCount,sum(a.[Quantity]) OutQuantity ,count(distinct b.[BillNo]) OutCount");
			sql.AppendLine("		from BILL_PROD_INFO a");
			sql.AppendLine(string.Format("		inner join  BILL_OUTWAREHOUSE b on a.FK_BILL_NO=b.BillNo  and b.OUTDATE>=date('{0}') and b.OUTDATE<date('{1}','+1 day') and b.isDeleted=0",
				StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
			if (ProdCon != string.Empty)
			{
				sql.AppendLine(string.Format("where a.ProdNo in ({0})", ProdCon));
			}
			sql.AppendLine("		group by a.[ProdNo]");
			sql.AppendLine("	) a");
			// Because exit rows have an empty supplier, a product's exits form their own row,
			// unless it also has entries from a supplier with an empty name, in which case the two
			// rows merge.
			sql.AppendLine("	group by  a.[ProdNo],a.[SupplierName]");
			sql.AppendLine(") a");
			sql.AppendLine("inner join  PROD_INFO c on a.ProdNo=c.ProdNo");
			sql.AppendLine("inner join ");
			sql.AppendLine("(");
			sql.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
			sql.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
			sql.AppendLine("	union all");
			// Category names are joined with '>' into full paths of up to three levels; for
			// example, parent 'A' and child 'B' give 'A>B'.
			sql.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
			sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
			sql.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
			sql.AppendLine("	union all");
			sql.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
			sql.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
			sql.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
			sql.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
			// The inner joins drop products missing from PROD_INFO and products whose category
			// path cannot be built from non-deleted categories.
			sql.AppendLine(") d on c.[FK_CAT_CODE]=d.CatCode");
			var data = GetData(sql.ToString());
			_list = new List<WarehouseDetailReportInfo>();
			// When GetData gives null, _list stays empty and DataSourceFirst keeps its earlier
			// value.
			if (data != null)
			{
				foreach (DataRow dr in data.Rows)
				{
					_list.Add(new WarehouseDetailReportInfo()
					{
						CategoryName = dr["CategoryName"].ToString(),
						ProdNo = dr["ProdNo"].ToString(),
						ProdCustomNo = dr["ProdCustomNo"].ToString(),
						ProdName = dr["ProdName"].ToString(),
						DescItem = dr["DescItem"].ToString(),
						Unit = dr["Unit"].ToString(),
						SupplierName = dr["SupplierName"].ToString(),
						AvgragePrice = dr["AvgragePrice"].SafelyConvertTo<decimal>(),
						EnterQuantity = ConvertToNullable<double?>(dr["EnterQuantity"]),
						Amount = dr["Amount"].SafelyConvertTo<decimal>(),
						EnterCount = ConvertToNullable<int?>(dr["EnterCount"]),
						OutCount = ConvertToNullable<int?>(dr["OutCount"]),
						OutQuantity = ConvertToNullable<double?>(dr["OutQuantity"]),
					});
				}
				// Rows are sorted by category path, then by custom number, name, description and
				// unit, so a product's supplier rows and exit row stay together.
				DataSourceFirst = _list.OrderBy(p => p.CategoryName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
			}
		}

		/// <summary>
		/// 根据状态判断是否显示报表列表界面
		/// </summary>
		public override void HideWindow()
		{
			// Passes true when InitTableData has not run or found no rows.
			HideReportViewByThreeState(_list == null || _list.ToList().Count() <= 0);
		}
	}
}
