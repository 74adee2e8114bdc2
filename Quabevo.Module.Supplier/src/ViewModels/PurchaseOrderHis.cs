/*
 * Holds one row of supplier purchase history: bill numbers, product identity, price, quantity,
 * deduction and amount for a single purchase order line. The static New factory fills every
 * property from its arguments in one call, and IsDemo reads back false whenever no value was
 * stored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Quabevo.Core.Infrastructure;
using Quabevo.Domain.Infrastructure;
using Quabevo.Shell.Interface;
using Quabevo.Module.Interface.Contract;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Interface.Supplier;
using Quabevo.Core.WPF.Infrastructure;

namespace Quabevo.Module.Supplier.ViewModels
{
	public class PurchaseOrderHis : ISupplierBillHis
	{
		private bool? _isDemo;
		public DateTime? PurchaseOrderDate { get; set; }
		public string BillNo { get; set; }
		public string CustomBillNo { get; set; }
		/// <summary>
		/// The getter maps an unset or null value to false, so readers never see null even though
		/// the type is nullable; setting null still stores null in _isDemo.
		/// </summary>
		public bool? IsDemo { get{ return _isDemo??false; }set { _isDemo = value; } }
		public string ProdCustomNo { get; set; }
		public string ProdName { get; set; }
		public string DescItem  { get; set; }
		public string ProdNo  { get; set; }
		public string Unit  { get; set; }
		public decimal? UnitPrice { get; set; }
		public double? Quantity  { get; set; }
		public decimal? DeductAmount { get; set; }
		public decimal? Amount  { get; set; }



		/// <summary>
		/// Amount is stored as given and is not computed from UnitPrice, Quantity and DeductAmount.
		/// </summary>
		public static PurchaseOrderHis New(DateTime? purchaseOrderDate,
									   string billNo,
									   string customBillNo,
									   string prodNo,
									   string prodCustomNo,
									   string prodName,
									   string descItem,
									   decimal? unitPrice,
									   string unit,
									   double? quantity,
									   decimal? deductAmount,
									   decimal? amount,
									   bool? isDemo)
		{
			var info = new PurchaseOrderHis
			{
				BillNo = billNo,
				Amount = amount,
				PurchaseOrderDate = purchaseOrderDate,
				Quantity = quantity,
				CustomBillNo = customBillNo,
				ProdNo = prodNo,
				ProdCustomNo=prodCustomNo,
				ProdName = prodName,
				DescItem = descItem,
				UnitPrice = unitPrice,
				Unit = unit,
				DeductAmount=deductAmount,
				IsDemo=isDemo
			};

			return info;
		}


	}
}
