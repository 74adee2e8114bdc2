/*
 * Wraps an EnterWarehouseBillInfo with an IsMatched flag for binding. Both property setters raise
 * change notification, while the constructor stores the bill without notifying.
 */
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;

namespace Quabevo.Tool.DataRepair.Model
{
    public class EnterWarehouseBillInfoEx:LightBillInfo
    {
        private bool _isMatched;
        private EnterWarehouseBillInfo _realBill;
        public EnterWarehouseBillInfoEx(EnterWarehouseBillInfo realBill)
        {
            _realBill = realBill;
        }
        /// <summary>
        /// Starts false, and the field changes only through this setter, which notifies bound
        /// views.
        /// </summary>
        public bool IsMatched
        {
            get { return _isMatched; }
            set
            {
                _isMatched = value;
                NotifyOfPropertyChange(() => IsMatched);
            }
        }

        public EnterWarehouseBillInfo RealBill
        {
            get { return _realBill; }
            set { _realBill = value;
            NotifyOfPropertyChange(() => RealBill);
            }
        }
    }
}
