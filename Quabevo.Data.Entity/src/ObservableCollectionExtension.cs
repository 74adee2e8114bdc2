/*
 * Extension methods that remove one item from an observable collection by matching its key
 * (customer number, product number in use, supplier number or bill number) rather than by
 * reference.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
	public static class ObservableCollectionExtension
	{
		/// <summary>
		/// Only the first match is removed, so later duplicates stay, and with no match the
		/// collection is left untouched. A different object carrying the same key still removes the
		/// stored item.
		/// </summary>
		public static void RemoveByCode(this ObservableCollection<CustomerInfo> collection, CustomerInfo tempInfo)
		{
			var temp = collection.FirstOrDefault(x => x.CustomerNo == tempInfo.CustomerNo);
			if (temp != null)
			{
				collection.Remove(temp);
			}
		}

		public static void RemoveByCode(this ObservableCollection<ProdInfo> collection, ProdInfo tempInfo)
		{
			var temp = collection.FirstOrDefault(x => x.UsingProdNo == tempInfo.UsingProdNo);
			if (temp != null)
			{
				collection.Remove(temp);
			}
		}

		public static void RemoveByCode(this ObservableCollection<SupplierInfo> collection, SupplierInfo tempInfo)
		{
			var temp = collection.FirstOrDefault(x => x.SupplierNo == tempInfo.SupplierNo);
			if (temp != null)
			{
				collection.Remove(temp);
			}
		}



		public static void RemoveByCode(this ObservableCollection<PurchaseOrderBillInfo> collection, PurchaseOrderBillInfo tempInfo)
		{
			var temp = collection.FirstOrDefault(x => x.BillNo == tempInfo.BillNo);
			if (temp != null)
			{
				collection.Remove(temp);
			}
		}

		public static void RemoveByCode(this ObservableCollection<SaleOrderBillInfo> collection, SaleOrderBillInfo tempInfo)
		{
			var temp = collection.FirstOrDefault(x => x.BillNo == tempInfo.BillNo);
			if (temp != null)
			{
				collection.Remove(temp);
			}
		}

	}
}
