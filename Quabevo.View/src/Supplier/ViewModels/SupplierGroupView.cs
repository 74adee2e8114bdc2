/*
 * Holds one supplier group, a string key built from its group code, and an initially empty
 * observable supplier list for callers to fill.
 */
using System.Collections.ObjectModel;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository;
using System.Windows.Threading;

namespace Quabevo.View.Supplier.ViewModels
{
	public class SupplierGroupView
	{
		public SupplierGroupView(SupplierGroupInfo info)
		{
			// For example, group code "01" gives the key "GROUP_CODE01".
			this.Key = "GROUP_CODE" + info.GroupCode;
			this.Info = info;
			this.Suppliers = new ObservableCollection<SupplierInfo>();
		}

		public string Key { get; private set; }

		public SupplierGroupInfo Info { get; private set; }

		public ObservableCollection<SupplierInfo> Suppliers { get; private set; }
	}
}
