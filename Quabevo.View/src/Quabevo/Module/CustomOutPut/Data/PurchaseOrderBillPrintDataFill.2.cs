/*
 * Builds the print data for a purchase order. For the built-in template, it also inserts
 * spreadsheet rows for the order's custom terms. GetData returns a DataSet with a "详细信息" table of
 * product lines and a "基本信息" table holding one header row. Its column lists come from
 * TableMataData for the PurchaseOrder module, with custom property columns added after them.
 * AddCustomField works on the active sheet of the GcSpreadSheet and removes entries from the
 * OrderPropInfos list passed to the constructor.
 */
using System.Collections.Generic;
using System.Data;
using GrapeCity.Windows.SpreadSheet.Data;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Base;
using Quabevo.Module.CustomOutPut.Common;
using GrapeCity.Windows.SpreadSheet.UI;
using Quabevo.View.PrintData;

namespace Quabevo.Module.CustomOutPut.Data
{
	public class PurchaseOrderBillPrintDataFill : PrintDataFillBase
	{
		/// <summary>
		/// Prefixes for the inserted term labels, indexed by addedCount. The four entries cover up
		/// to three inserted terms plus the closing "其他约定" label.
		/// </summary>
		private static readonly string[] names = new string[] { "七、", "八、", "九、", "十、" };

		public PurchaseOrderBillInfo currentInfo;

		public override ModuleType moduleType
		{
			get
			{
				return ModuleType.PurchaseOrder;
			}
		}

		public override PrintPageOrientation PageOrientation
		{
			get
			{
				return PrintPageOrientation.Portrait;
			}
		}

		public override int height
		{
			get
			{
				return 700;
			}
		}

		public override int width
		{
			get
			{
				return 1020;
			}
		}

		/// <summary>
		/// The order property list is kept in OrderPropInfos. AddCustomField later filters it in
		/// place, so it changes after that call.
		/// </summary>
		public PurchaseOrderBillPrintDataFill(PurchaseOrderBillInfo _currentInfo, PopUpPanelControl _messagePopUpPanel, List<CustomPropInfo> _propInfos, List<CustomPropInfo> orderPropInfos)
		{
			base.OrderPropInfos = orderPropInfos;
			base.PropInfos = _propInfos;
			base.MessagePopUpPanel = _messagePopUpPanel;
			this.currentInfo = _currentInfo;
		}

		/// <summary>
		/// Does nothing unless the template is "系统模板" and exactly three order properties are set.
		/// The count is checked before filtering, so fewer than three may remain afterwards.
		/// </summary>
		public override void AddCustomField(GcSpreadSheet spreadSheet, string templateName)
		{
			if (templateName != "系统模板")
			{
				return;
			}
			if (base.OrderPropInfos == null || base.OrderPropInfos.Count != 3)
			{
				return;
			}
			// Drops properties whose names PrintBuilder.IsIncludeMark accepts. After each removal
			// i steps back, because the next item shifts into the current index and would
			// otherwise be skipped.
			for (int i = 0; i < base.OrderPropInfos.Count; i++)
			{
				if (PrintBuilder.IsIncludeMark(base.OrderPropInfos[i].PropName))
				{
					base.OrderPropInfos.Remove(base.OrderPropInfos[i]);
					i--;
				}
			}
			int addedCount = 0;
			// Rows and labels follow addedCount, so a null or empty term leaves no gap. Two valid
			// terms at j=0 and j=2 land on rows 18 and 19 while addedCount is 2.
			for (int j = 0; j < base.OrderPropInfos.Count; j++)
			{
				if (base.OrderPropInfos[j] != null && !string.IsNullOrEmpty(base.OrderPropInfos[j].PropName))
				{
					// Each kept term gets a new row copied from the row above it. Column 1 gets
					// its numbered label, and column 7 gets its name prefixed with "#", tagged
					// with the plain name.
					spreadSheet.ActiveSheet.AddRows(18 + addedCount, 1);
					spreadSheet.ActiveSheet.CopyTo(17 + addedCount, -1, 18 + addedCount, -1, 1, -1, (CopyToOption)98);
					spreadSheet.ActiveSheet.SetValue(18 + addedCount, 1, names[addedCount] + base.OrderPropInfos[j].PropName + "：");
					spreadSheet.ActiveSheet.SetValue(18 + addedCount, 7, "#" + base.OrderPropInfos[j].PropName);
					spreadSheet.ActiveSheet.SetTag(18 + addedCount, 7, base.OrderPropInfos[j].PropName);
					addedCount++;
				}
			}
			// The closing label takes the next free row and prefix. With all three terms kept, it
			// lands on row 21 with names[3].
			spreadSheet.ActiveSheet.SetValue(18 + addedCount, 1, names[addedCount] + "其他约定：");
		}

		/// <summary>
		/// Builds the same two tables as the warehouse bill print data, but from the purchase-order
		/// metadata. Values are placed by position, so their order must follow the metadata fields
		/// and titles.
		/// </summary>
		public override DataSet GetData()
		{
			DataSet dataSet = new DataSet();
			DataTable detailTable = new DataTable();
			detailTable.TableName = "详细信息";
			List<string> fields = TableMataData.LoadTableMataDataFields(this.moduleType);
			foreach (string field in fields)
			{
				switch (field)
				{
					// These three fields are typed double to hold the double casts made in
					// dataTable_AddDetailRow. All other fields are string columns.
					case "单价":
					case "优惠金额":
					case "金额":
						detailTable.Columns.Add(field, typeof(double));
						break;
					default:
						detailTable.Columns.Add(field);
						break;
				}
			}
			// A product custom property whose name already exists becomes a column with the
			// "(自定义)" suffix. If the suffixed name clashes as well, Columns.Add throws
			// DuplicateNameException.
			IList<CustomPropInfo> prodCustomPropInfos = ClassFactory.GetInstance<ICustomPropService>().ProdCustomPropInfos;
			if (prodCustomPropInfos != null)
			{
				foreach (CustomPropInfo customProp in prodCustomPropInfos)
				{
					if (!detailTable.Columns.Contains(customProp.PropName))
					{
						detailTable.Columns.Add(customProp.PropName);
					}
					else
					{
						detailTable.Columns.Add(customProp.PropName + "(自定义)");
					}
				}
			}
			int serialNumber = 1;
			IProdInfoService productService = ClassFactory.GetInstance<IProdInfoService>();
			foreach (ProdInfoOfPurchaseOrder orderProd in this.currentInfo.UIProdInfos)
			{
				// Catalogue record for the line, used for the barcode, the product remarks and
				// PropValue1 to PropValue5.
				ProdInfo prodInfo = productService.GetProdInfo(orderProd.ProdNo);
				dataTable_AddDetailRow(detailTable, serialNumber, orderProd, prodInfo);
				serialNumber++;
			}
			dataSet.Tables.Add(detailTable);
			DataTable basicTable = new DataTable();
			basicTable.TableName = "基本信息";
			List<string> titles = TableMataData.LoadTableMataDataTitles(this.moduleType);
			foreach (string title in titles)
			{
				// "订单总金额小写" holds AggregateAmount as a double. The spelled-out upper-case amount
				// is a separate string value.
				if (title == "订单总金额小写")
				{
					basicTable.Columns.Add(title, typeof(double));
				}
				else
				{
					basicTable.Columns.Add(title);
				}
			}
			// Bill custom properties are added after the titles with the same suffix rule.
			IList<CustomPropInfo> billCustomPropInfos = ClassFactory.GetInstance<ICustomPropService>().BillCustomPropInfos;
			if (billCustomPropInfos != null)
			{
				foreach (CustomPropInfo customProp in billCustomPropInfos)
				{
					if (!basicTable.Columns.Contains(customProp.PropName))
					{
						basicTable.Columns.Add(customProp.PropName);
					}
					else
					{
						basicTable.Columns.Add(customProp.PropName + "(自定义)");
					}
				}
			}
			// Twenty-nine header values are written by position. TaxRate prints with a percent
			// sign, so 13 becomes "13%", and it is blank when unset. A missing SupplierInfo gives
			// an empty address instead of dereferencing null.
			basicTable.Rows.Add(new object[]
			{
				this.currentInfo.CustomBillNo,
				ExcelHelper.FormatDateTime(this.currentInfo.PurchaseOrderDate),
				this.currentInfo.OurName,
				this.currentInfo.OurContacterName,
				PrintDataHelper.GetOurContactInfo(this.currentInfo),
				ExcelHelper.FormatFaxTelephone(this.currentInfo.OurFaxNo, string.Empty, this.currentInfo.OurFaxCountryNo),
				this.currentInfo.OurEmail,
				this.currentInfo.SupplierCustomNo,
				this.currentInfo.SupplierName,
				this.currentInfo.SupplierContacterName,
				PrintDataHelper.GetSupplierContactInfo(this.currentInfo),
				ExcelHelper.FormatFaxTelephone(this.currentInfo.SupplierFaxNo, string.Empty, this.currentInfo.SupplierFaxCountryNo),
				this.currentInfo.SupplierInfo == null ? "" : this.currentInfo.SupplierInfo.BusinessAddress,
				this.currentInfo.SupplierEmail,
				ExcelHelper.FormatDateTime(this.currentInfo.DeliveryDeadlineDate),
				this.currentInfo.DeliveryMode,
				this.currentInfo.DeliveryFormatAddress,
				this.currentInfo.InvoiceType,
				this.currentInfo.TaxRate.HasValue ? string.Format("{0}%", this.currentInfo.TaxRate) : string.Empty,
				this.currentInfo.PaymentMode,
				this.currentInfo.PaymentConvention,
				this.currentInfo.ContractNo,
				this.currentInfo.ProjectName,
				this.currentInfo.ContractTerms,
				string.Format("总金额：{0}", ExcelHelper.CurrencyToChineseUpper(this.currentInfo.AggregateAmount)),
				(double)this.currentInfo.AggregateAmount,
				this.currentInfo.PropValue1,
				this.currentInfo.PropValue2,
				this.currentInfo.PropValue3
			});
			dataSet.Tables.Add(basicTable);
			return dataSet;
		}

		/// <summary>
		/// Writes seventeen values by position. A missing quantity, unit price or deduction becomes
		/// 0, and decimals are cast to double. The barcode, product remarks and the five property
		/// values come from the catalogue record.
		/// </summary>
		private static void dataTable_AddDetailRow(DataTable detailTable, int serialNumber, ProdInfoOfPurchaseOrder orderProd, ProdInfo prodInfo)
		{
			detailTable.Rows.Add(new object[]
			{
				serialNumber,
				orderProd.ProdCustomNo,
				prodInfo.ProBarcode,
				orderProd.ProdName,
				orderProd.DescItem,
				orderProd.Unit,
				orderProd.Quantity.HasValue ? ((double)orderProd.Quantity.Value) : 0.0,
				(double)(orderProd.UnitPrice.HasValue ? orderProd.UnitPrice.Value : 0m),
				(double)(orderProd.DeductAmount.HasValue ? orderProd.DeductAmount.Value : 0m),
				(double)orderProd.Amount,
				orderProd.Remarks,
				prodInfo.Remarks,
				prodInfo.PropValue1,
				prodInfo.PropValue2,
				prodInfo.PropValue3,
				prodInfo.PropValue4,
				prodInfo.PropValue5
			});
		}
	}
}
