/*
 * Represents a supplier group with a code, a name and a supplier count, each raising a change
 * notification through the inherited NotifyOfPropertyChange when assigned. New returns a group
 * whose code is already "1". ResetObservableCollection is overridden to do nothing, since the
 * class has no collection properties.
 */
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Suppliers
{
    public class SupplierGroupInfo: NotifyEntity
    {
        private string _groupCode;
        public virtual string GroupCode
        {
            get { return _groupCode; }
            set
            {
                _groupCode = value;
                NotifyOfPropertyChange(() => GroupCode);
            }
        }

        private string _groupName;
        public virtual string GroupName
        {
            get { return _groupName; }
            set
            {
                _groupName = value;
                NotifyOfPropertyChange(() => GroupName);
            }
        }

        private int _suppliersCount;
        public virtual int SupplierCount
        {
            get { return _suppliersCount; }
            set
            {
                _suppliersCount = value;
                NotifyOfPropertyChange(() => SupplierCount);
            }
        }

        public static SupplierGroupInfo New()
        {
            // Setting GroupCode in the initializer goes through the setter, so it raises a
            // notification before any listener can be attached.
            var ps = new SupplierGroupInfo
            {
                GroupCode = "1"
            };
            return ps;
        }

        public override void ResetObservableCollection()
        {
            
        }
    }
}
