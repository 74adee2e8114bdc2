/*
 * Pairs a supplier group's info with a derived string key and a supplier list that starts empty.
 * Callers fill that list in place, because its setter is private.
 */
using Quabevo.Domain.Modules.Suppliers;
namespace Quabevo.Module.Supplier.ViewModels
{
    using System.Collections.ObjectModel;
    public class SupplierGroupView
    {
        /// <summary>
        /// 供应商大类ID
        /// </summary>
        public string Key { get; private set; }
        /// <summary>
        /// 供应商大类基本信息
        /// </summary>
        public SupplierGroupInfo Info { get; private set; }
        /// <summary>
        /// 属于本供应商大类的供应商(已选中)
        /// </summary>
        public ObservableCollection<SupplierInfo> Suppliers { get; private set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info"></param>
        public SupplierGroupView(SupplierGroupInfo info)
        {
            // The key is the group code with a "GroupCode" prefix, e.g. code "A1" gives
            // "GroupCodeA1". A null info throws here, before any property is set.
            Key = "GroupCode" + info.GroupCode;
            Info = info;
            // An ObservableCollection raises change notifications, so bound views follow additions
            // and removals.
            Suppliers = new ObservableCollection<SupplierInfo>();
        }
    }
}
