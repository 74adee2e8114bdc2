/*
 * Part of the product list view model that keeps the custom-property selection, moves a product to
 * the deleted list, builds the product filter, opens reports and bill editors for the current
 * product, and loads returned-goods history from SQLite. FilterInfos copies the live search values
 * into UsingSearchList and then installs one predicate. The predicate checks the text filters, the
 * price range and the custom property, and then the category chosen by LeftFilterKey. The report
 * methods, the bill methods and ReadReturnedBill resolve their services from IocApp and act on the
 * current product or bill. Returned-history rows go through ConvertToNullable and replace the
 * contents of ReturnedHises.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.CustomProperty;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.BaseBill.Repositories;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Interface.ReturnedInfo.Repositories;
using Quabevo.Module.Interface.ReturnedInfo.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.Product.ViewModels
{
	partial class NormalProductListManagerViewModel
		: NormalStatusListManagerViewModel<ProdInfo>, INormalProductListManagerViewModel
	{
		public IList<ProdCustomPropInfo> ProdCustomPropInfos { get; set; }
		/// <summary>
		/// Maps each non-empty custom property name to itself. InitCustomPropNames rebuilds it.
		/// </summary>
		public Dictionary<string, string> CustomPropNames
		{
			get
			{
				return _customPropNames;
			}
		}
		/// <summary>
		/// Read-only here; only InitCustomPropNames changes it. FilterInfos uses 0, 1 and 2 to
		/// choose PropValue1, PropValue2 or PropValue3.
		/// </summary>
		public int SelectedPropIndex
		{
			get { return _selectedPropIndex; }
		}
		/// <summary>
		/// True only when the list is loaded and none of its entries has a name. A null list gives
		/// false, so an unloaded list does not count as having no properties.
		/// </summary>
		public bool HaveNoCustomProp
		{
			get
			{
				if (ProdCustomPropInfos != null)
				{
					return !ProdCustomPropInfos.Any(x => x.PropName.IsNotNullOrEmpty());
				}
				return false;
			}
		}

		/// <summary>
		/// Needs ProdCustomPropInfos to be non-null and SelectedPropIndex to be inside its range.
		/// Example: names "", "Color", "Size" with index 0 give the dictionary {Color, Size}, set
		/// the filter name to "Color" and move the index to 1.
		/// </summary>
		public void InitCustomPropNames()
		{
			if (CustomPropNames == null)
			{
				_customPropNames = new Dictionary<string, string>();
			}
			// Two entries with the same name make ToDictionary throw ArgumentException.
			_customPropNames = ProdCustomPropInfos.Where(info => info.PropName.IsNotNullOrEmpty())
				.Select(info => new { Key = info.PropName, Value = info.PropName })
				.ToDictionary(x => x.Key, x => x.Value);
			// Keeps the selected entry when it has a name. Otherwise it falls back to the first
			// named entry. If no entry has a name, neither the search value nor the index changes.
			if (ProdCustomPropInfos[SelectedPropIndex].PropName.IsNotNullOrEmpty())
			{
				SetSearchValue(FilterCustomPropName, ProdCustomPropInfos[SelectedPropIndex].PropName);
			}
			else
			{
				var firstProd = ProdCustomPropInfos.FirstOrDefault(x => x.PropName.IsNotNullOrEmpty());
				if (firstProd != null)
				{
					SetSearchValue(FilterCustomPropName, firstProd.PropName);
					_selectedPropIndex = ProdCustomPropInfos.IndexOf(firstProd);
				}
			}
		}

		#region [ (override) DeleteToRecycle 移动数据项至回收站 ]
		/// <summary>
		/// 移动数据项至回收站
		/// </summary>
		public override void DeleteToRecycle()
		{
			// With no current product nothing happens.
			var info = GetCurrentInfo();
			if (info == null)
			{
				return;
			}
			// The product number is read here and used by the follow-up steps to drop the product
			// from the warehouse list view model.
			var deleteNo = info.ProdNo;
			// Passes a confirmation message key and the follow-up steps to UpdateStatus. The steps
			// remove the product here, move it to the deleted view, show a notice and update the
			// warehouse list.
			UpdateStatus(info, Status.已删除, "Message_ConfirmDelete?", () =>
			{
				RemoveInfo(info);
				NotifyAll();
				//添加到已删除管理视图
				var otherListManagerViewModel = OtherListManagerViewModel as ListManagerViewModel<ProdInfo>;
				if (otherListManagerViewModel != null)
				{
					otherListManagerViewModel.AddInfo(info);
				}
				ContainerViewModel.MessagePopUpPanel.Show("已成功删除，可在“已删除物品”中查看。");
				var CachedWarehouseInfoList = IocApp.Get<IWarehouseInfoListManagerViewModel>();
				CachedWarehouseInfoList.DeleteFromList(deleteNo);
			});
		}
		#endregion

		#region [ (override) RemoveInfo 移除数据项 ]
		/// <summary>
		/// 移除数据项
		/// </summary>
		/// <param name="info">数据项</param>
		public override void RemoveInfo(ProdInfo info)
		{
			base.RemoveInfo(info);

			// Runs after the base removal, so the count is taken with the product already gone
			// from the list.
			StatisticCategoryProdCount(info);
		}
		#endregion

		#region [ (override) FilterInfos 物品筛选 ]

		/// <summary>
		/// 物品筛选
		/// </summary>
		public override void FilterInfos(KeyEventArgs e = null)
		{
			// Filtering runs on the Enter key or when called with no event. Any other key, or a
			// missing collection view, leaves the current filter as it is.
			if ((e != null && e.Key != Key.Return)
				|| this.InfoCollectionView == null)
			{
				return;
			}

			// Rejects an inverted range, such as from 50 and to 20, before any filtering starts.
			// Text that is not a number is rejected the same way.
			decimal priceFrom, priceTo;
			if (GetSearchValue(FilterReferencePriceFrom).IsNotNullOrEmpty()
				&& GetSearchValue(FilterReferencePriceTo).IsNotNullOrEmpty()
				&& (!decimal.TryParse(GetSearchValue(FilterReferencePriceFrom), out priceFrom)
					|| !decimal.TryParse(GetSearchValue(FilterReferencePriceTo), out priceTo)
					|| priceFrom > priceTo))
			{
				MessageDialogView.ShowWarning(this.SelfView, "请输入正确的价格查询范围！", MessageDialogButton.确定);
				return;
			}

			//是否开始了批量数据筛选
			if (this._isStartedSearchInfos)
			{
				return;
			}
			this._isStartedSearchInfos = true;
			// The predicate reads its values through GetUsingSearchValue from this copy, so later
			// edits to SearchList take effect only on the next FilterInfos call.
			this.UsingSearchList = this.SearchList.ToDictionary(searchItem => searchItem.Key, searchItem => searchItem.Value);
			// Each check returns false as soon as it fails. A row is kept only when every
			// filled-in filter matches and the category test passes.
			this.InfoCollectionViewFilter(p => p.SaftyGetProperty<bool, ProdInfo>(info =>
			{
				#region --通用查询[物品编号/物品名称]--
				// Matches when either ProdCustomNo or ProdName contains the text. Empty text skips
				// this check.
				if ((GetUsingSearchValue(FilterProd).IsNotNullOrEmpty()
						 && (info.ProdCustomNo.CompareContains(GetUsingSearchValue(FilterProd)) == false
						 && info.ProdName.CompareContains(GetUsingSearchValue(FilterProd)) == false)))
				{
					return false;
				}
				#endregion

				#region --物品描述--
				if ((GetUsingSearchValue(FilterDescItem).IsNotNullOrEmpty()
						 && info.DescItem.CompareContains(GetUsingSearchValue(FilterDescItem)) == false))
				{
					return false;
				}
				#endregion

				#region -- 参考价格 --
				// Both range bounds are inclusive. Each bound applies only when it is filled in; a bound
				// whose text is not a number rejects the row.
				decimal priceBound;
				if (GetUsingSearchValue(FilterReferencePriceFrom).IsNotNullOrEmpty()
						 && (decimal.TryParse(GetUsingSearchValue(FilterReferencePriceFrom), out priceBound) && info.ReferencePrice >= priceBound) == false)
				{
					return false;
				}
				if (GetUsingSearchValue(FilterReferencePriceTo).IsNotNullOrEmpty()
						 && (decimal.TryParse(GetUsingSearchValue(FilterReferencePriceTo), out priceBound) && info.ReferencePrice <= priceBound) == false)
				{
					return false;
				}
				#endregion

				#region -- 自定义属性 --
				// The value is compared with the property slot picked by SelectedPropIndex. For an
				// index outside 0 to 2 this filter does not apply.
				var customValue = GetUsingSearchValue(FilterCustomProp);
				if (customValue.IsNotNullOrEmpty())
				{
					switch (SelectedPropIndex)
					{
						case 0:
							if (info.PropValue1.CompareContains(customValue) == false)
							{
								return false;
							}
							break;
						case 1:
							if (info.PropValue2.CompareContains(customValue) == false)
							{
								return false;
							}
							break;
						case 2:
							if (info.PropValue3.CompareContains(customValue) == false)
							{
								return false;
							}
							break;
						default:
							break;
					}
				}
				#endregion

				// Example: MenuAllManager keeps every row, and MenuOther needs an exact CatCode.
				// "120000" keeps codes starting with "12", "123400" keeps codes starting with
				// "1234", and "123456" needs an exact match. The "0000" test must come before "00"
				// because every key ending in "0000" also ends in "00".
				if (LeftFilterKey == MenuAllManager)
				{
					#region -- 物品全部管理 --
					return true;
					#endregion
				}
				else if (LeftFilterKey == MenuOther)
				{
					#region -- 其他物品 --
					return (info.CategoryInfo.CatCode == MenuOther);
					#endregion
				}
				else if (LeftFilterKey.EndsWith("0000"))
				{
					#region -- 物品大类 --
					return info.CategoryInfo.CatCode.StartsWith(LeftFilterKey.Substring(0, 2));
					#endregion
				}
				else if (LeftFilterKey.EndsWith("00"))
				{
					#region -- 物品中类 --
					return info.CategoryInfo.CatCode.StartsWith(LeftFilterKey.Substring(0, 4));
					#endregion
				}
				else
				{
					#region -- 物品小类 --
					return (info.CategoryInfo.CatCode == LeftFilterKey);
					#endregion
				}
			}));

			// The base method applies the installed predicate; the re-entry flag is cleared only
			// after it returns.
			base.FilterInfos(e);
			this._isStartedSearchInfos = false;
		}

		#endregion

		#region [--物品流水账--]
		/// <summary>
		/// 显示物品采购流水账明细
		/// </summary>
		public void OpenProdFlowDetail()
		{
			// Passes a report name and the current product, which may be null, to the report
			// builder.
			var orderDetailReport = IocApp.Get<IReportBuilder>();
			orderDetailReport.LoadReport("PurchaseProdJournalAccount", GetCurrentInfo());
		}

		/// <summary>
		/// 显示物品出库流水账明细
		/// </summary>
		public void OpenWareHouseProdDetail()
		{
			var orderDetailReport = IocApp.Get<IReportBuilder>();
			orderDetailReport.LoadReport("WarehouseProdJournalAccount", GetCurrentInfo());
		}
		#endregion

		/// <summary>
		/// 打开要货明细流水账
		/// </summary>
		public void OpenProductOrderDetail()
		{
			var orderDetailReport = IocApp.Get<IReportBuilder>();
			orderDetailReport.LoadReport("ProductOrderJournalAccount", GetCurrentInfo());
		}

		#region [ (override) SetLoading 设置鼠标加载状态 ]
		/// <summary>
		/// 设置鼠标加载状态
		/// </summary>
		/// <param name="loading">加载状态</param>
		/// <param name="count">加载数量</param>
		public override void SetLoading(bool loading, int count = -1)
		{
			// A count other than -1 updates only the message and leaves IsLoading unchanged.
			// Example: SetLoading(true, 35) shows 35 loaded rows. SetLoading(true) resets the
			// count to 0 and sets IsLoading; SetLoading(false) only clears IsLoading.
			if (count != -1)
			{
				IocApp.Get<IShellViewModel>().LoadingMsg = "请稍候，正在加载数据，已加载" + count + "条";
				return;
			}
			if (loading)
			{
				IocApp.Get<IShellViewModel>().LoadingMsg = "请稍候，正在加载数据，已加载" + 0 + "条";
			}
			IocApp.Get<IShellViewModel>().IsLoading = loading;
		}
		#endregion

		#region [--报表窗口--]
		/// <summary>
		/// Each known type name maps to the report name without its "Report" suffix. Unknown names
		/// do nothing.
		/// </summary>
		public void SelectReport(string reportType)
		{
			var report = IocApp.Get<IReportBuilder>();
			switch (reportType)
			{
				case "ProductOrderJournalAccountReport":

					report.LoadReport("ProductOrderJournalAccount", GetCurrentInfo());
					break;
				case "PurchaseProdAggregateReport":

					report.LoadReport("PurchaseProdAggregate", GetCurrentInfo());
					break;
				case "PurchaseProdDetailReport":

					report.LoadReport("PurchaseProdDetail", GetCurrentInfo());
					break;
				case "PurchaseProdJournalAccountReport":

					report.LoadReport("PurchaseProdJournalAccount", GetCurrentInfo());
					break;
				default: break;
			}
		}

		/// <summary>
		/// 打开报表
		/// </summary>
		/// <typeparam name="TReport">报表视图模型类型</typeparam>
		private void OpenReport<TReport>() where TReport : IChartReportViewModel
		{
			// Resolves the report view model of type TReport and opens it for the current product.
			var report = IocApp.Get<TReport>();
			report.OpenReport(this.GetCurrentInfo());
		}
		#endregion

		#region 物品定制功能相关方法

		#region --基本信息--

		/// <summary>
		/// Uses the _currentInfo field. It builds a new purchase order holding one copied product
		/// line, priced at ReferencePrice, and opens it in Add mode.
		/// </summary>
		public void OrderFromProd()
		{
			if (_currentInfo == null)
			{
				return;
			}
			var bill = PurchaseOrderBillInfo.New();
			bill.ProdInfos.Add(ProdInfoOfPurchaseOrder.Copy(_currentInfo));
			bill.ProdNos.Add(_currentInfo.ProdNo);
			//引用物品的参考单价
			foreach (var info in bill.ProdInfos)
			{
				// Only the single copied line exists at this point, so the loop sets just that
				// line's price.
				info.UnitPrice = _currentInfo.ReferencePrice;
			}
			ViewManager.ShowDetail<IPurchaseOrderBillDetailViewModel>(DetailViewModelMode.Add, bill);
		}



		public void InquireFromProd()
		{
			if (_currentInfo == null)
			{
				return;
			}
			var bill = InquireBillInfo.New();
			bill.ProdInfos.Add(ProdInfoOfInquire.Copy(_currentInfo));
			bill.ProdNos.Add(_currentInfo.ProdNo);
			//引用物品的参考单价
			foreach (var info in bill.ProdInfos)
			{
				info.UnitPrice = _currentInfo.ReferencePrice;
			}
			var prod = bill.ProdInfos.FirstOrDefault();
			//自动生成标题
			if (prod != null)
			{
				// The title is a fixed word followed by the product name. With no product line the
				// title is left unset.
				bill.BillTitle = string.Format("采购{0}", prod.ProdName);
			}
			ViewManager.ShowDetail<IInquireBillDetailViewModel>(DetailViewModelMode.Add, bill);
		}
		#endregion


		#region --退货信息--
		#region --退货信息--
		/// <summary>
		/// Returns the first table of the query result. An empty query or a result with no tables
		/// gives null.
		/// </summary>
		private DataTable GetData(string sql)
		{
			if (sql.IsNotNullOrEmpty())
			{
				var ds = SqliteHelper.Query(sql);
				if (ds.Tables.Count > 0)
				{
					return ds.Tables[0];
				}
				return null;
			}
			return null;
		}

		/// <summary>
		/// 将string类型转换为可空
		/// </summary>
		/// <param name="src">需要转换的字符串</param>
		/// <returns>可空类型</returns>
		private T ConvertToNullable<T>(Object src)
		{
			// T must be a Nullable type, because the NullableConverter constructor rejects other
			// types. Conversion goes through the value's text, and DBNull gives empty text, which
			// converts to null. Example: "12.5" as decimal? gives 12.5, and "abc" falls to
			// default, which is null.
			T result;
			try
			{
				result = (T)new NullableConverter(typeof(T)).ConvertFromString(src.ToString());
			}
			catch (Exception)
			{
				result = default(T);
			}
			return result;
		}

		public List<ReturnedHis> ReturnedHises
		{
			get;
			set;
		}
		public ICollectionView ReturnedHisesCollectionView { get; set; }

		public decimal AverageUnitPriceInReturnedHis
		{
			get
			{
				if (ReturnedHises == null)
				{
					return 0;
				}
				var count = ReturnedHises.Count;
				if (count == 0)
				{
					return 0;
				}
				// This is a plain mean of unit prices, not weighted by quantity; example: prices
				// 10 and 20 give 15. An entry without a unit price makes .Value throw.
				return ReturnedHises.Select(x => x.UnitPrice.Value).Sum() / count;
			}
		}

		private IDictionary<string, IList<ReturnedHis>> ReturnedHisesDic
		{
			get;
			set;
		}

		private List<ReturnedHis> GetReturnedHisData(ProdInfo currentInfo)
		{
			var returnedHises = new List<ReturnedHis>();
			var builder = new StringBuilder();
			builder.AppendLine("select distinct b.SupplierName,b.ReturnedDate,b.BillNo,");
			builder.AppendLine("a.UnitPrice,a.Quantity,a.DeductAmount,a.Amount,ifnull(b.IsDemo,0) IsDemo from BILL_PROD_INFO a");
			builder.AppendLine("inner join  BILL_RETURNED b on b.BillNo=a.FK_BILL_NO and b.IsDeleted=0 ");
			// Single quotes in the product number are doubled so the number stays inside the SQL
			// literal. A null number becomes an empty literal.
			builder.AppendLine(string.Format("where a.ProdNo='{0}'", (currentInfo.ProdNo ?? string.Empty).Replace("'", "''")));
			builder.AppendLine("order by b.ReturnedDate desc");
			var table = GetData(builder.ToString());
			if (table != null)
			{
				foreach (DataRow datarow in table.Rows)
				{
					// The supplier is looked up by name: no match gives null, and two suppliers
					// with the same name make SingleOrDefault throw. IsDemo is true only when the
					// column text converts to 1.
					var info = ReturnedHis.New(
						  SupplierInfos.SingleOrDefault(supp => supp.SupplierName == datarow["SupplierName"].ToString()),
						this.ConvertToNullable<DateTime?>(datarow["ReturnedDate"]),
						datarow["BillNo"].ToString(),
						this.ConvertToNullable<decimal?>(datarow["UnitPrice"]),
						this.ConvertToNullable<double?>(datarow["Quantity"]),
						 this.ConvertToNullable<decimal?>(datarow["DeductAmount"]),
						  this.ConvertToNullable<decimal?>(datarow["Amount"]),
						  datarow["IsDemo"].ToString().SafelyConvertTo<int>() == 1
						    );
					returnedHises.Add(info);
				}
			}
			// ReturnedHises must already be set. Its contents are replaced with the new rows, and
			// those same rows are returned.
			this.ReturnedHises.Clear();
			this.ReturnedHises.AddRange(returnedHises);
			return returnedHises;
		}
		#endregion


		#region --查看退货详情--
		/// <summary>
		/// 查看退货详情
		/// </summary>
		public void ReadReturnedBill(ReturnedHis info)
		{
			var viewModel = IocApp.Get<IOnlyReadReturnedBillDetailViewModel>();
			var billInfo = IocApp.Get<IReturnedBillRepository>().GetByNo<ReturnedBillInfo>(info.BillNo);
			// Read-only mode is set before InitRead, and the view is then shown as a dialog.
			viewModel.DetailViewModelMode = DetailViewModelMode.OnlyRead;
			viewModel.InitRead(billInfo);
			ViewManager.ShowDialog(viewModel);
		}
		#endregion
		#endregion

		#region --报价信息--
		public List<PurchaseOrderHis> PurchaseOrderHiss
		{
			get;
			set;
		}
		public ICollectionView PurchaseOrderHissCollectionView { get; set; }

		public bool IsShowOrdersInProductGuideKnown
		{
			get
			{
				// The settings file is loaded again on every read of this property.
				var appSetting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
				// Returns false whenever the shell hides the demo delete button. Otherwise it is
				// true until OrdersInProductGuideKnown is set.
				if (IocApp.Get<IShellViewModel>().IsShowDemoDeleteBt == false)
				{
					return false;
				}
				return !appSetting.OrdersInProductGuideKnown;
			}
		}

		public decimal AverageUnitPriceInPurchaseOrderHis
		{
			get
			{
				if (PurchaseOrderHiss == null)
				{
					return 0;
				}
				var count = PurchaseOrderHiss.Count;
				if (count == 0)
				{
					return 0;
				}
				// A weighted average: total amount divided by total quantity, with the quantity
				// sum converted to decimal through its text. Example: amounts 100 and 50 with
				// quantities 10 and 5 give 150 / 15 = 10. A total quantity of zero throws
				// DivideByZeroException.
				return PurchaseOrderHiss.Select(x => x.Amount).Sum().Value / decimal.Parse(PurchaseOrderHiss.Select(x => x.Quantity).Sum().Value.ToString());
			}
		}

		private IDictionary<string, IList<PurchaseOrderHis>> PurchaseOrderHissDic
		{
			get;
			set;
		}
		#endregion



		#endregion

	}

}
