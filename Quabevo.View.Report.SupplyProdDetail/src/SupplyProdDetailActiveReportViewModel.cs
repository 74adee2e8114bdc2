/*
 * Loads receipts and returns per supplier and product for the chosen suppliers and date range,
 * then fills the report table, a per-supplier product pie chart and a summary text. InitTableData
 * runs one SQLite query that nets received against returned quantity and amount, rounds each row
 * into _list and keeps the received and returned totals in two fields. BuildChart and
 * InitParseText then read _list, so they depend on InitTableData having run first. The
 * SelectedSupplier setter turns the sorted ChartSourceAll into chart slices for one supplier. A
 * supplier passed in through PassConditionInfo replaces the selection and reruns the report once
 * on activation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Core.Infrastructure;
using System.Text;
using System.Windows;
using Caliburn.Micro;
using System.Data;
using System.Linq.Expressions;
using Quabevo.Data.Service.Interface;
using Quabevo.Data.Service;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.View.Report.ViewModels;
using Quabevo.View.Interface;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.Collections;
using GrapeCity.ActiveReports;

namespace Quabevo.View.Report.SupplyProdDetail
{
	///<summary>
	///供应商供货明细表
	///</summary>
	public class SupplyProdDetailActiveReportViewModel : SupplyActiveReportViewModel,ISupplyProdDetailReportActiveViewModel
	{
        /// <summary>
        /// Rows of the last query in query order; null until InitTableData runs, and empty when the
        /// query returns nothing.
        /// </summary>
        IList<SupplyProdDetailInfo> _list;

	
		/// <summary>
		/// Each get opens a new stream on the embedded layout resource named after the assembly
		/// plus "ActiveReportSupplyProdDetail.rdlx"; GetManifestResourceStream gives null when no
		/// such resource exists.
		/// </summary>
		public override Stream ReportStream
        {
            get 
            {
                return GetType().Assembly.GetManifestResourceStream(
										 string.Format("{0}.{1}",
										 GetType().Assembly.GetName().Name,
										 "ActiveReportSupplyProdDetail.rdlx")
					);
            }
        }

		/// <summary>
		/// Received and returned amount sums over all rows, each rounded to 2 places once after
		/// summing; InitParseText prints them in the header.
		/// </summary>
		decimal receiverAmount;
		decimal returnAmount;

		public SupplyProdDetailActiveReportViewModel(object objects)
        { 
            // The argument is used only when it is an IReportRecordService; anything else is
            // ignored.
            if(objects is IReportRecordService)
                this.ReportRecordService= objects as IReportRecordService;


			ReportName = "SupplyProdDetail";
			DisplayName = "供应商供货明细表";
		}


        protected override void OnInitialize()
        {
            base.OnInitialize();
			DataSourceFirst = new List<SupplyProdDetailInfo>();
			NotifyOfPropertyChange(() => DataSourceFirst);
            // With no passed condition the report runs at once; otherwise the run is left to
            // InitSearchCondition, which Caliburn reaches on activation after OnInitialize, so the
            // report does not run twice.
            if (PassConditionInfo == null)
            {
                Report(true);
            }
        }

        protected override void  OnActivate()
        {
            base.OnActivate();
            InitSearchCondition();
               
        }

        private void InitSearchCondition()
        {
            // Clearing PassConditionInfo below makes this run once per passed supplier; later
            // activations keep the user's own conditions.
            if (PassConditionInfo != null)
            {
                SelectedSuppliers.Clear();
                SelectedSuppliers.Add( PassConditionInfo as SupplierInfo);
                DateTime dateNow = DateTime.Now;
                // The range becomes January 1 of the current year through today.
                StartDate =new DateTime(dateNow.Year,1,1);
                EndDate = dateNow.Date;
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
                PassConditionInfo = null;
                Report(true);
            }
        }


        public override void HideWindow()
        {
            // Passes true when the query gave no rows.
            base.HideReportViewByThreeState(_list == null || !_list.Any());
        }

		/// <summary>
		/// Supplier name, product name and net positive amount per pair, sorted by amount
		/// descending in BuildChart; the setter relies on that order to keep the ten largest.
		/// </summary>
		public List<CommonTuple<string, string, decimal>> ChartSourceAll {get;set;}

        public override string SelectedSupplier
        {
            get
            {
                return base.SelectedSupplier;
            }
            set
            {
                #region 供应商对图表Source壓進行過濾

                // Takes one supplier's products in descending amount, keeps the first ten and
                // folds the rest into one "其他" slice: 12 products totalling 100 whose first ten
                // make 90 give ten slices plus 其他 at 10.
                var chartData = (from p in ChartSourceAll
                                 where p.First.Equals(value)
                                 select new KeyValuePair<string, decimal>(p.Second, p.Third)).ToList();

                var countAll = chartData.Sum(x => x.Value);
                if (chartData.Count > 10)
                {
                    var topNAmount = chartData.Take(10).Sum(x => x.Value);
                    chartData.RemoveRange(10, chartData.Count - 10);
                    chartData.Add(new KeyValuePair<string, decimal>("其他", countAll - topNAmount));
                }


                ArChartSource = new List<ActiiveRePortsChartDataInfo>();
                foreach (var item in chartData)
                {
                    ArChartSource.Add(new ActiiveRePortsChartDataInfo()
                    {
                        Amount = countAll == 0 ? 0 : item.Value / countAll,
                        ProdName = item.Key,
                        SupplierName = value
                    });
                    // The base value is stored inside the loop, so a name with no chart rows, such
                    // as string.Empty, leaves it unchanged while ArChartSource becomes empty.
                    base.SelectedSupplier = value;
                } 
                #endregion
            }
        }

		public override void InitTableData()
		{
			StringBuilder sbSQl = new StringBuilder();
            string suppplierCondition = GetSuppplierCondition();

			sbSQl.AppendLine("--供应商供货明细表");

			sbSQl.AppendLine("select a.ProdNo,b.ProdCustomNo,b.ProdName,b.DescItem,b.Unit,a.SupplierName,a.Quantity,a.Amount,a.ReceivedQuantity,a.ReturnedQuantity,a.ReceiverAmount,a.ReturnedAmount");
			sbSQl.AppendLine("FROM");
			sbSQl.AppendLine("(");
			sbSQl.AppendLine("select a.SupplierName,a.ProdNo,	");
			// Pivots the two bill types, 1 for receipts and 2 for returns; net Amount and Quantity
			// are received minus returned, so 100 received and 30 returned gives 70. SQLite's
			// total() gives 0.0 rather than NULL when nothing is summed.
			sbSQl.AppendLine("	total(case a.BillType when 1 then a.Quantity else 0 end ) ReceivedQuantity,");
			sbSQl.AppendLine("	total(case a.BillType when 1 then a.Amount else 0 end ) ReceiverAmount ,");
			sbSQl.AppendLine("	total(case a.BillType when 2 then a.Quantity else 0 end ) ReturnedQuantity,");
			sbSQl.AppendLine("	total(case a.BillType when 2 then a.Amount else 0 end ) ReturnedAmount ,");
			sbSQl.AppendLine("	(total(case a.BillType when 1 then a.Amount else 0 end )-total(case a.BillType when 2 then a.Amount else 0 end )) Amount,");
			sbSQl.AppendLine("	(total(case a.BillType when 1 then a.Quantity else 0 end )-total(case a.BillType when 2 then a.Quantity else 0 end )) Quantity");
			sbSQl.AppendLine("	from ");
			sbSQl.AppendLine("	(");
			sbSQl.AppendLine("			select b.SupplierName,a.ProdNo,");
			// Receipt quantity comes from ActualReceivedQuantity in BILL_PROD_INFO_OF_RECEIVER,
			// matched on the bill line's ID, while the amount comes from BILL_PROD_INFO.
			sbSQl.AppendLine("			total(c.[ActualReceivedQuantity]) Quantity,total(a.[Amount]) Amount,1 BillType");
			sbSQl.AppendLine("			from (select * from BILL_PROD_INFO where isdeleted=0) a");
			// The upper bound is the day after EndDate, exclusive, so all of EndDate counts; both
			// dates go into the SQL as yyyy-MM-dd text.
			sbSQl.AppendLine(string.Format("			inner join  BILL_RECEIVER b on a.FK_BILL_NO=b.BillNo  and b.RECEIVERDATE>=date('{0}') and b.RECEIVERDATE<date('{1}','+1 day') and b.isDeleted=0	",
            StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd")));
            
            // The supplier filter joins the receipt join's ON clause right after the date
            // condition; an empty condition leaves suppliers unfiltered.
            if(suppplierCondition.IsNotNullOrEmpty())
            {
                sbSQl.AppendLine(string.Format("and b.SupplierName in ({0})",suppplierCondition));
            }

			sbSQl.AppendLine("			inner join BILL_PROD_INFO_OF_RECEIVER c on c.ID=a.ID");
			sbSQl.AppendLine("			group by b.SupplierName,a.ProdNo");
			sbSQl.AppendLine("			union all ");
			sbSQl.AppendLine("			select b.SupplierName,a.ProdNo,	");
			// Returns use the bill line's own Quantity.
			sbSQl.AppendLine("			total(a.[Quantity]) Quantity,total(a.[Amount]) Amount,2 BillType");
			sbSQl.AppendLine("			from (select * from BILL_PROD_INFO where isdeleted=0) a");
			sbSQl.AppendLine(string.Format("			inner join  BILL_RETURNED b on a.FK_BILL_NO=b.BillNo  and b.RETURNEDDATE>=date('{0}') and b.RETURNEDDATE<date('{1}','+1 day') and b.isDeleted=0", 
            StartDate.ToString("yyyy-MM-dd"),EndDate.ToString("yyyy-MM-dd")));

             if(suppplierCondition.IsNotNullOrEmpty())
            {
                sbSQl.AppendLine(string.Format("and b.SupplierName in ({0})",suppplierCondition));
            }
			sbSQl.AppendLine("			group by b.SupplierName,a.ProdNo");
			sbSQl.AppendLine("	) a");
			sbSQl.AppendLine("	group by a.SupplierName	,a.ProdNo");
			sbSQl.AppendLine(") a");
			sbSQl.AppendLine("inner join  PROD_INFO b on a.ProdNo=b.ProdNo");
			// Category paths for levels 1 to 3 serve only as a filter: a product stays only when
			// its FK_CAT_CODE matches an undeleted level 1, 2 or 3 category with undeleted
			// parents, and the built path is never selected.
			sbSQl.AppendLine("inner join ");
			sbSQl.AppendLine("(");
			sbSQl.AppendLine("	select a.[CategoryName] CategoryName,a.[CatCode]  from PROD_CATEGORY_INFO a");
			sbSQl.AppendLine("	where a.[Level]=1 and a.isdeleted=0");
			sbSQl.AppendLine("	union all");
			sbSQl.AppendLine("	select b.[CategoryName]||'>'|| a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
			sbSQl.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=1 and b.isdeleted=0");
			sbSQl.AppendLine("	where a.[Level]=2   and a.isdeleted=0");
			sbSQl.AppendLine("	union all");
			sbSQl.AppendLine("	select c.[CategoryName]||'>'||b.[CategoryName]||'>'||a.[CategoryName],a.[CatCode] from PROD_CATEGORY_INFO a");
			sbSQl.AppendLine("	inner join PROD_CATEGORY_INFO b on a.[ParentCatCode]=b.CatCode and b.[Level]=2 and b.isdeleted=0");
			sbSQl.AppendLine("	inner join PROD_CATEGORY_INFO c on b.[ParentCatCode]=c.CatCode and c.[Level]=1 and c.isdeleted=0");
			sbSQl.AppendLine("	where a.[Level]=3 and a.isdeleted=0");
			sbSQl.AppendLine(") c on b.[FK_CAT_CODE]=c.CatCode");
			sbSQl.AppendLine("order by a.SupplierName");


			// When GetData returns null, _list stays empty while DataSourceFirst and the two
			// totals keep their earlier values.
			var data =GetData(sbSQl.ToString());
			_list = new List<SupplyProdDetailInfo>();
			if (data != null)
			{
				receiverAmount=0;
				returnAmount=0;
				foreach (DataRow row in data.Rows)
				{
					_list.Add(new SupplyProdDetailInfo()
					{
					    SupplierName=row["SupplierName"].ToString(),
						ProdNo = row["ProdNo"].ToString(),
						ProdCustomNo = row["ProdCustomNo"].ToString(),
						ProdName = row["ProdName"].ToString(),
						DescItem = row["DescItem"].ToString(),
						Unit = row["Unit"].ToString(),
						ReceivedQuantity=Math.Round( row["ReceivedQuantity"].SafelyConvertTo<decimal>(),3,MidpointRounding.AwayFromZero),
						ReceiverAmount =Math.Round( row["ReceiverAmount"].SafelyConvertTo<decimal>(),2,MidpointRounding.AwayFromZero),
                        ReceiverAvgragePrice = row["ReceivedQuantity"].SafelyConvertTo<decimal>() == 0 ? 0 :
													     Math.Round ((row["ReceiverAmount"].SafelyConvertTo<decimal>() / row["ReceivedQuantity"].SafelyConvertTo<decimal>()),2,MidpointRounding.AwayFromZero),
												
						ReturnedQuantity = Math.Round(row["ReturnedQuantity"].SafelyConvertTo<decimal>(),3,MidpointRounding.AwayFromZero),
						ReturnedAmount = Math.Round(row["ReturnedAmount"].SafelyConvertTo<decimal>(),2,MidpointRounding.AwayFromZero),
						
						Quantity = ConvertToNullable<double?>(Math.Round (row["Quantity"].SafelyConvertTo<double>(),3,MidpointRounding.AwayFromZero)),
						Amount = Math.Round(row["Amount"].SafelyConvertTo<decimal>(),2,MidpointRounding.AwayFromZero),
                        AvgragePrice = row["Quantity"].SafelyConvertTo<decimal>() == 0 ? 0 :
													     Math.Round ((row["Amount"].SafelyConvertTo<decimal>() / row["Quantity"].SafelyConvertTo<decimal>()),2,MidpointRounding.AwayFromZero)
					}); 

					// Totals add unrounded row values and round once at the end, so they can
					// differ from the sum of the rounded row amounts.
					receiverAmount += row["ReceiverAmount"].SafelyConvertTo<decimal>();
					returnAmount += row["ReturnedAmount"].SafelyConvertTo<decimal>();
				}
			    receiverAmount = Math.Round(receiverAmount,2,MidpointRounding.AwayFromZero);
                returnAmount = Math.Round(returnAmount, 2, MidpointRounding.AwayFromZero);
				// A deferred sorted query over _list, read each time the source is enumerated.
				DataSourceFirst =
                    _list.OrderBy(p => p.SupplierName).ThenBy(p => p.ProdCustomNo).ThenBy(p => p.ProdName).ThenBy(p => p.DescItem).ThenBy(p => p.Unit);
			}
		}

        public override void BuildChart()
        {
            // Pairs with zero or negative net amount are dropped, so a supplier whose products all
            // net at or below zero is missing from SupplierSource.
            ChartSourceAll =
                ProdNameHandler(_list.ToList())
                .Where(c => c.Amount > 0).Select(c => new CommonTuple<string, string, decimal>(c.SupplierName, c.ProdName, c.Amount))
                .OrderByDescending(x => x.Third).ToList();
          
            SupplierSource = ChartSourceAll.Select(p => p.First).Distinct().OrderBy(x => x).ToList();

            // A supplier still listed stays selected; otherwise the first name alphabetically is
            // chosen, or null when no supplier has a positive amount.
            if (SupplierSource.All(c => c != SelectedSupplier))
            {
                SelectedSupplier = SupplierSource.FirstOrDefault();
            }
            else
            {
                // Assigning string.Empty and then the saved name reruns the setter, so
                // ArChartSource is rebuilt from the new ChartSourceAll for the same supplier.
                var temp = SelectedSupplier;
                SelectedSupplier = string.Empty;
                SelectedSupplier = temp;
            }
            NotifyOfPropertyChange(() => SupplierSource);
          
        }

      
        public override void InitParseText()
        {
            var footFormatStr = @"
    数据来源：收货单、退货单";

            if (_list.Count > 0)
            {
                // Net amount per supplier over all its products.
                var groupData = from c in _list
                                group c by c.SupplierName
                                    into g
                                    select new { SupplierName = g.Key, Amount = g.Sum(p => p.Amount) };

                // The supplier count is the selection size, or every supplier from
                // GetSuppplierInfos when nothing is selected.
                var headerStr = string.Format(@"    自{0}-{1}，您选择的{2}个供应商，累计收货金额{3}元，累计退货金额{4}元，供货金额{5}元", 
                    StartDate.ToString("yyyy年MM月dd日"),
                    EndDate.ToString("yyyy年MM月dd日"), 
                    SelectedSuppliers.Count>0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count,
                    receiverAmount, returnAmount,
                    _list.Sum(x => x.Amount));
                // When no supplier nets above zero, only the header and the data-source footer are
                // shown.
                if (groupData.All(x => x.Amount <= 0))
                {
                    ChartText = string.Format("{0}。{1}", headerStr, footFormatStr);
                }
                else
                {
                    var maxAmount = groupData.Max(x => x.Amount);
                    // Ties on the top amount name every tied supplier.
                    var moreSuppliers = groupData.Where(x => x.Amount == maxAmount).Select(x => x.SupplierName);
                    var supplierNameStr = MargeStrBySign(moreSuppliers);
                    // When any supplier nets below zero, the share percentage is left out.
                    if (groupData.Any(x => x.Amount <0))
                    {
                        ChartText = string.Format(@"{0}，其中{1}供货金额最高，{4}达到{2}元。{3}",
                         headerStr, supplierNameStr, maxAmount, footFormatStr, GetMoreAdd(moreSuppliers));
                    } 
                    else 
                    {
                         // The share is the top amount times 100 over the total net amount,
                         // rounded to 2 places: 300 of 1200 gives 25.
                         ChartText = string.Format(@"{0}，其中{1}供货金额最高，{5}达到{2}元，{5}占比{3}%。{4}",
                        headerStr ,supplierNameStr, maxAmount,
                        _list.Sum(x => x.Amount)==0?0:Math.Round( maxAmount * 100 / _list.Sum(x => x.Amount),2,MidpointRounding.AwayFromZero),
                        footFormatStr, GetMoreAdd(moreSuppliers));
                    }
                  
                }

            }
            else
            {
                // Text for an empty result, with the same supplier count rule.
                ChartText = string.Format(@"    自{0}-{1}，您选择的{2}个供应商均无供货记录。{3}",
                    StartDate.ToString("yyyy年MM月dd日"),
                    EndDate.ToString("yyyy年MM月dd日"),
                    SelectedSuppliers.Count > 0 ? SelectedSuppliers.Count : GetSuppplierInfos().Count,
                    footFormatStr);
            }
			NotifyOfPropertyChange(() => ChartText);
        }

		
    }
}
