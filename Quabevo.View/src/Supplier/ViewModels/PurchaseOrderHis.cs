using System;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using Quabevo.Data.Service;
using GrapeCity.ActiveReports;

namespace Quabevo.View.Supplier.ViewModels
{
	/// <summary>
	/// One row of a supplier's purchase order history.
	/// </summary>
	public class PurchaseOrderHis : ISupplierBillHis
	{
		/// <summary>
		/// 采购订单
		/// </summary>
		public DateTime? PurchaseOrderDate { get; set; }

		/// <summary>
		/// 单据编号
		/// </summary>
		public string BillNo { get; set; }

		/// <summary>
		/// 客户单号
		/// </summary>
		public string CustomBillNo { get; set; }

		private bool? _isDemo = null;
		/// <summary>
		/// 是否试制
		/// </summary>
		public bool? IsDemo
		{
			// A null value is read back as false, so this getter never returns null.
			get { return _isDemo ?? false; }
			set { _isDemo = value; }
		}

		/// <summary>
		/// 货品图编
		/// </summary>
		public string ProdCustomNo { get; set; }

		/// <summary>
		/// 货品名称
		/// </summary>
		public string ProdName { get; set; }

		/// <summary>
		/// 描述摘要
		/// </summary>
		public string DescItem { get; set; }

		/// <summary>
		/// 货品编号
		/// </summary>
		public string ProdNo { get; set; }

		/// <summary>
		/// 单位
		/// </summary>
		public string Unit { get; set; }

		/// <summary>
		/// 货品单价
		/// </summary>
		public decimal? UnitPrice { get; set; }

		/// <summary>
		/// 数量
		/// </summary>
		public double? Quantity { get; set; }

		/// <summary>
		/// 扣款金额
		/// </summary>
		public decimal? DeductAmount { get; set; }

		/// <summary>
		/// 总金额
		/// </summary>
		public decimal? Amount { get; set; }

		/// <summary>
		/// 统一创建方法
		/// </summary>
		/// <param name="purchaseOrderDate">采购订单</param>
		/// <param name="billNo">单据编号</param>
		/// <param name="customBillNo">客户单号</param>
		/// <param name="prodNo">货品编号</param>
		/// <param name="prodCustomNo">货品图编</param>
		/// <param name="prodName">货品名称</param>
		/// <param name="descItem">描述摘要</param>
		/// <param name="unitPrice">货品单价</param>
		/// <param name="unit">单位</param>
		/// <param name="quantity">数量</param>
		/// <param name="deductAmount">扣款金额</param>
		/// <param name="amount">总金额</param>
		/// <param name="isDemo">是否试制</param>
		/// <returns></returns>
		public static PurchaseOrderHis New(DateTime? purchaseOrderDate, string billNo, string customBillNo,
			string prodNo, string prodCustomNo, string prodName, string descItem, decimal? unitPrice, string unit, double? quantity,
			decimal? deductAmount, decimal? amount, bool? isDemo)
		{
			// All values are copied as given, with no checks. A null isDemo is later read as
			// false.
			var newObject = new PurchaseOrderHis
			{
				PurchaseOrderDate = purchaseOrderDate,
				BillNo = billNo,
				CustomBillNo = customBillNo,
				ProdNo = prodNo,
				ProdCustomNo = prodCustomNo,
				ProdName = prodName,
				DescItem = descItem,
				UnitPrice = unitPrice,
				Unit = unit,
				Quantity = quantity,
				DeductAmount = deductAmount,
				Amount = amount,
				IsDemo = isDemo
			};
			return newObject;
		}

	}
}
