/*
 * Builds a chart report of purchase-order amounts per supplier over time. InitTableData queries
 * the orders between StartDate and EndDate and sums them per supplier and month. It then gives the
 * largest supplier every month in the range and regroups the rows by month, quarter or year into
 * DataSourceFirst. The same rows and a caption go into _currentInfo, which ExportToXls hands to
 * the print fill; InitSheetColumns then widens the template sheet to one column per period. Export
 * relies on a prior query, because _firstSupplier, set by InitTableData, decides which periods
 * become columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.ReportInfo;
using Quabevo.Data.Service.Interface;
using Quabevo.View.PrintData;
using Quabevo.View.Report.CustomOutput;
using Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic;
using Quabevo.View.Report.PurchaseOrderAggregateBySupplierBasic.CustomOutput;
using Quabevo.View.Report.ViewModels;
using Caliburn.Micro;
using GrapeCity.Windows.SpreadSheet.Data;
using GrapeCity.Windows.SpreadSheet.UI;

namespace Quabevo.View.Report.PurchaseAggregateBySupplierChart {
	public class PurchaseAggregateBySupplierChartActiveReportViewModel : PurchaseActiveReportViewModel,
																		  IPurchaseOrderAggregateBySupplierBasicActiveReportViewModel {

		#region Parameter

		private string _selectedDateType;

		/// <summary>
		/// Monthly rows from the last query. Null before any query, which HideWindow treats the
		/// same as an empty result.
		/// </summary>
		private IList<PurchaseAggregateBySupplierChartInfo> _list; 

		/// <summary>
		/// Caption and rows read by PrintDataFill on export. Created in OnInitialize, which must
		/// run before InitTableData writes to it through InitCurrentInfoForXls.
		/// </summary>
		private CommonTuple<string, IList<PurchaseAggregateBySupplierChartInfo>> _currentInfo;

		/// <summary>
		/// The supplier of the single largest monthly amount. Its periods become the spreadsheet
		/// columns.
		/// </summary>
		private PurchaseAggregateBySupplierChartInfo _firstSupplier;

		#endregion Parameter

		#region Implementation of IHaveTimeDateType
		public IList<string> DateTimeSource { get; set; }

		/// <summary>
		/// Read by the switch in InitTableData. A value other than "月", "季" or "年" hits the default
		/// branch and leaves DataSourceFirst as it was.
		/// </summary>
		public string SelectedDateType {
			get { return _selectedDateType; }
			set {
				this._selectedDateType = value;
				NotifyOfPropertyChange(() => SelectedDateType);
			}
		}
		#endregion Implementation of IHaveTimeDateType

		public override string DataSources {
			get { return "采购订单"; }
		}

		/// <summary>
		/// ReportRecordService is assigned only when the argument implements IReportRecordService;
		/// otherwise it keeps whatever the base class holds.
		/// </summary>
		public PurchaseAggregateBySupplierChartActiveReportViewModel(object objects) {
			if (objects is IReportRecordService) {
				ReportRecordService = objects as IReportRecordService;
			}
			ReportName = "PurchaseAggregateBySupplierChart";
		}


		public override Stream ReportStream {
			get {
				// The resource name is the assembly name plus the report file name.
				// GetManifestResourceStream returns null if no such resource is embedded.
				return GetType().Assembly.GetManifestResourceStream(string.Format("{0}.{1}.rdlx", GetType().Assembly.GetName().Name, "ActiveReportPurchaseAggregateBySupplierChart"));
			}
		}

		protected override void OnActivate() {
			base.OnActivate();
			this.InitSearchCondition();
		}

		protected override void OnInitialize() {
			base.OnInitialize();
			var now = DateTime.Now;
			// Day 1 of the same month one year earlier, so the date is always valid and the
			// default range spans about thirteen calendar months.
			this.StartDate = new DateTime(now.Year - 1, now.Month, 1);
			this.EndDate = now.Date;

			this.DateTimeSource = new List<string> { "月", "季", "年" };
			this.NotifyOfPropertyChange(() => this.DateTimeSource);

			this.SelectedDateType = "月";

			this._currentInfo = new CommonTuple<string, IList<PurchaseAggregateBySupplierChartInfo>>();

			DataSourceFirst = new List<PurchaseAggregateBySupplierChartInfo>();
			NotifyOfPropertyChange(() => DataSourceFirst);
			// When a passed condition exists, the query is left to OnActivate through
			// InitSearchCondition, so the report is not run twice.
			if (PassConditionInfo == null) {
				Report(true);
			}
		}

		//隐藏无有效信息的界面
		public override void HideWindow() {
			HideReportViewByThreeState(_list == null || !_list.ToList().Any());
		}

		private void InitCurrentInfoForXls(string summaryDate, IList<PurchaseAggregateBySupplierChartInfo> infos) {
			_currentInfo.First = summaryDate;
			_currentInfo.Second = infos;
		}

		public override void ExportToXls() {
			ModuleType moduleType = ModuleType.Report_PurchaseAggregateBySupplierChart;
			PrintDataHelper.CheckSystemFile(moduleType);
			var customPrintTemplateInfo = GetCustomPrintTemplate(moduleType.ToString());
			// Falls back to the default template from the database when the custom template file
			// is missing on disk.
			if (!File.Exists(customPrintTemplateInfo.AbTemplatePath)) {
				customPrintTemplateInfo = GetDBDefaultCustomPrintTemplate(moduleType.ToString());
			}
			PrintBuilder printBuilder = new PrintBuilder(customPrintTemplateInfo, SelfView,
				new PrintDataFill(moduleType, _currentInfo, MessagePopUpPanel));
			GcSpreadSheet spreadSheet = printBuilder.LoadspreadSheet(VisibilityDictionary);
            // Must run after LoadspreadSheet and before ExportExcel so the added columns reach the
            // exported file.
            InitSheetColumns(spreadSheet);
            printBuilder.ExportExcel(string.Format("Evdevex_{0}", DateTime.Now.ToString("yyyyMMddHHmmss")));
		}

	    private void InitSheetColumns(GcSpreadSheet spreadSheet)
	    {
	        var fieldList = this.DataSourceFirst as List<PurchaseAggregateBySupplierChartInfo>;
	        // With no query yet, or an empty first query, the template is exported unchanged.
	        if (this._firstSupplier == null)
	        {
	            return;
	        }

	        var fields = fieldList.Where(x => x.SupplierNo == this._firstSupplier.SupplierNo).ToList();

	        // Each pass inserts a column at 2+j, copies column 1+j into it and writes that
	        // period's header into row 2, column 1+j. The template column thus moves right each
	        // time and ends at 1+fields.Count, where it is removed. For 3 periods, headers land in
	        // columns 1–3 and the template column at 4 is removed.
	        for (int j = 0; j < fields.Count; j++) {
	            spreadSheet.ActiveSheet.AddColumns(2 + j, 1);
	            spreadSheet.ActiveSheet.CopyTo(-1, 1 + j, -1, 2 + j, -1, 1, (CopyToOption)507);

	            spreadSheet.ActiveSheet.SetValue(2, 1 + j, fields[j].PurchaseMonth);
	        }
	        spreadSheet.ActiveSheet.RemoveColumns(1 + fields.Count, 1);
	        // Rows 0 and 1 span the label column plus every period column.
	        spreadSheet.ActiveSheet.AddSpanCell(new CellRange(0, 0, 1, fields.Count + 1), SheetArea.Cells);
	        spreadSheet.ActiveSheet.AddSpanCell(new CellRange(1, 0, 1, fields.Count + 1), SheetArea.Cells);
            var supplierNoList = new List<string>();
	        var row = 0;
	        var dict = new Dictionary<string, decimal>();
            // Suppliers get rows in first-seen order, starting at row 3. A period with no row for
            // that supplier is written as 0, and dict keeps a running total per period.
            foreach (var info in fieldList)
            {
                if (!supplierNoList.Any(x => x == info.SupplierNo))
                {
                    supplierNoList.Add(info.SupplierNo);
                    row++;
                    for (int i = 0; i < fields.Count; i++)
                    {
                        var item = fieldList.FirstOrDefault(x => x.SupplierNo == info.SupplierNo && x.PurchaseMonth == fields[i].PurchaseMonth);
                        var amount = item == null ? 0 : item.Amount;
                        spreadSheet.ActiveSheet.SetValue(2 + row, 1 + i, amount);
                        if (!dict.ContainsKey(fields[i].PurchaseMonth)) {
                            dict[fields[i].PurchaseMonth] = 0;
                        }
                        dict[fields[i].PurchaseMonth] += amount;
                    }
                }
            }

	        // The totals row goes directly under the last supplier. With two suppliers, those are
	        // rows 3 and 4 and totals go to row 5.
	        var z = 0;
	        foreach (var item in dict) {
	            spreadSheet.ActiveSheet.SetValue(2 + row + 1, 1 + z++, item.Value);
	        }
	    }

		private void InitSearchCondition() {
			// Acts only on a passed condition. PassConditionInfo is cleared before Report so the
			// next activation does not reset the dates again.
			if (PassConditionInfo != null) {
				var now = DateTime.Now;
				this.StartDate = new DateTime(now.Year - 1, now.Month, 1);
				this.EndDate = now.Date;
                NotifyOfPropertyChange(() => SelectedProds);
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => EndDate);
				PassConditionInfo = null;
				Report(true);
			}
		}


		public override void InitTableData() {
			string localNos;
			// Supplier names placed inside the IN clause; an empty result means no supplier
			// filter.
			string localNosIsNotEmpty = GetSupplierConditionOfNameEmptyToAll();
			if (localNosIsNotEmpty.IsNotNullOrEmpty()) {
				localNos = "and s.SupplierName in (" + localNosIsNotEmpty + ")";
			} else {
				localNos = string.Empty;
			}

			// The inner query keeps non-deleted orders dated on or after the start and before the
			// day after the end, so the whole end day counts. strftime turns each date into
			// 'YYYY-MM' text, which becomes PurchaseMonth; sums are grouped by that month and
			// supplier name.
			var sql = string.Format(@"select b.[SupplierNo] SupplierNo, b.[SupplierName] SupplierName,b.PurchaseOrderDate PurchaseMonth,
sum(Amount) Amount
from
(
select s.[SupplierNo] SupplierNo,s.[SupplierName] SupplierName,
t.[AggregateAmount] Amount,strftime('%Y-%m',t.[PurchaseOrderDate]) PurchaseOrderDate 
from
(
select * from BILL_PURCHASE_ORDER p where p.IsDeleted=0 and p.PurchaseOrderDate>=date('{1}') and p.PurchaseOrderDate<date('{2}','+1 day')
) t
inner join SUPPLIER_INFO s on t.[FK_SUPPLIER_NO]=s.[SupplierNo] where s.IsDeleted=0 {0}
) b
group by b.PurchaseOrderDate,b.SupplierName",
				localNos, this.StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd"));
			var dataTable = GetData(sql);
			this._list = new List<PurchaseAggregateBySupplierChartInfo>();
			// A null table leaves _list empty and DataSourceFirst and the export caption
			// untouched.
			if (dataTable == null) {
				return;
			}

			foreach (DataRow row in dataTable.Rows) {
				var purchaseAggregateBySupplierInfo = new PurchaseAggregateBySupplierChartInfo {
					SupplierNo = row["SupplierNo"].ToString(),
					SupplierName = row["SupplierName"].ToString(),
					Amount = FormatMoney(Convert.ToDecimal(row["Amount"])),
                    PurchaseMonth = row["PurchaseMonth"].ToString()
				};
				this._list.Add(purchaseAggregateBySupplierInfo);
			}
			// Sorted descending so the first row holds the largest monthly amount.
			this._list = this._list.OrderByDescending(x => x.Amount).ToList();

			if(this._list.Count == 0) {
			    this.DataSourceFirst = this._list;
                InitCurrentInfoForXls(string.Format("统计区间：{0:D}-{1:D}", StartDate, EndDate), DataSourceFirst as List<PurchaseAggregateBySupplierChartInfo>);
				return;
			}
            
			//初始化结果集
			this._firstSupplier = this._list.FirstOrDefault();
			if(this._firstSupplier == null) {
				return;
			}
			// Walks month starts from day 1 of StartDate's month while before the day after
			// EndDate. Each month the top supplier lacks gets a zero-amount copy. DateTime.Parse
			// reads 'YYYY-MM' as day 1 of that month. A range from the 20th of one month to the
			// 5th three months later checks four months.
			var tempList = this._list.Where(x => x.SupplierNo == this._firstSupplier.SupplierNo).ToList();
			var startMothday = new DateTime(this.StartDate.Year, this.StartDate.Month, 1);
			var newStartday = startMothday;
			while(newStartday < this.EndDate.AddDays(1)) {
				var isExist = tempList.Any(x => {
					var purchaseOrderDay = DateTime.Parse(x.PurchaseMonth);
					return purchaseOrderDay.Year == newStartday.Year && purchaseOrderDay.Month == newStartday.Month;
				});
				if(!isExist) {
					var supplier = PurchaseAggregateBySupplierChartInfo.Copy(this._firstSupplier);
					supplier.PurchaseMonth = newStartday.ToString("yyyy-MM");
					supplier.Amount = 0;
					this._list.Add(supplier);
				}
				newStartday = newStartday.AddMonths(1);
			}

			switch(this.SelectedDateType) {
				case "年":
					var tmpList = new List<PurchaseAggregateBySupplierChartInfo>();
					var supplierNoList = this._list.Select(x => x.SupplierNo).Distinct().ToList();
					// Year buckets start on 1 January of StartDate's year and step 12 months past
					// EndDate. Every supplier gets one row per year, zero included, built from a
					// copy of its first row.
					var startMonthday = new DateTime(this.StartDate.Year, 1, 1);
					foreach(var localNo in supplierNoList) {
						var supplier = this._list.FirstOrDefault(x => x.SupplierNo == localNo);
						if(supplier == null) {
							throw new Exception("供应商匹配失败！");
						}
						var dt = new DateTime(startMonthday.Year, 1, 1);
						DateTime endMonthday = this.EndDate.AddDays(1);
						while(dt < endMonthday) {
							// Sums the supplier's monthly rows whose month start falls in [dt,
							// dt+12 months).
							var result = this._list.Where(x => x.SupplierNo == localNo).ToList().Where(x => {
								var tempDay = DateTime.Parse(x.PurchaseMonth);
								return tempDay >= dt && tempDay < dt.AddMonths(12);
							}).Sum(x => x.Amount);
							var supplierTmp = PurchaseAggregateBySupplierChartInfo.Copy(supplier);
							supplierTmp.PurchaseMonth = dt.Year.ToString();
							supplierTmp.Amount = result;
							tmpList.Add(supplierTmp);
							dt = dt.AddMonths(12);
						}
					}
					// The plain 'YYYY' text sorts chronologically.
					DataSourceFirst = tmpList.OrderBy(p => p.PurchaseMonth).ToList();
					break;
				case "季":
					var tmpList2 = new List<PurchaseAggregateBySupplierChartInfo>();
					var supplierNoList2 = this._list.Select(x => x.SupplierNo).Distinct().ToList();
					var startMonthday2 = new DateTime(this.StartDate.Year, 1, 1);
					// Aligns to the first month of StartDate's quarter; for example, month 5
					// starts the walk in April.
					if(this.StartDate.Month <= 3) {
						startMonthday2 = new DateTime(this.StartDate.Year, 1, 1);
					} else if(this.StartDate.Month <= 6) {
						startMonthday2 = new DateTime(this.StartDate.Year, 4, 1);
					} else if(this.StartDate.Month <= 9) {
						startMonthday2 = new DateTime(this.StartDate.Year, 7, 1);
					} else{
						startMonthday2 = new DateTime(this.StartDate.Year, 10, 1);
					}
					foreach(var localNo in supplierNoList2) {
						var supplier = this._list.FirstOrDefault(x => x.SupplierNo == localNo);
						if(supplier == null) {
							throw new Exception("供应商匹配失败！");
						}
						var dt = new DateTime(startMonthday2.Year, startMonthday2.Month, 1);
						var endMonthday = this.EndDate.AddDays(1);
						while(dt < endMonthday) {
							var result = this._list.Where(x => x.SupplierNo == localNo).ToList().Where(x => {
								var tempDay = DateTime.Parse(x.PurchaseMonth);
								return tempDay >= dt && tempDay < dt.AddMonths(3);
							}).Sum(x => x.Amount);
							var supplierTmp = PurchaseAggregateBySupplierChartInfo.Copy(supplier);
							// The period label comes from SysHelper.CalcSeason rather than a date
							// format.
							supplierTmp.PurchaseMonth = SysHelper.CalcSeason(dt);
							supplierTmp.Amount = result;
							tmpList2.Add(supplierTmp);
							dt = dt.AddMonths(3);
						}
					}
					DataSourceFirst = tmpList2.OrderBy(p => p.PurchaseMonth).ToList();
					break;
				case "月":
					// The month view also replaces _list with the sorted list, so the 'YYYY-MM'
					// text orders the rows chronologically.
					DataSourceFirst = this._list = this._list.OrderBy(p => p.PurchaseMonth).ToList();
					break;
				default:
					break;
			}

			// {0:D} formats both dates with the current culture's long date pattern.
			this.InitCurrentInfoForXls(string.Format("统计区间：{0:D}-{1:D}", StartDate, EndDate), DataSourceFirst as List<PurchaseAggregateBySupplierChartInfo>);
		}

		public override void ReportWithoutQuery() {
			Report(true);
		}
	}
}
