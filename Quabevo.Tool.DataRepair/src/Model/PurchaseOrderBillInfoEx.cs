/*
 * Wraps a PurchaseOrderBillInfo with an IsRelated flag for binding; setting either property raises
 * change notification so bound views refresh.
 */
using Quabevo.Data.Entity;

namespace Quabevo.Tool.DataRepair.Model
{
    public class PurchaseOrderBillInfoEx:LightBillInfo
    {
        private bool _isRelated;
        /// <summary>
        /// The constructor sets this without raising a notification, while later replacements
        /// through RealBill do notify.
        /// </summary>
        private PurchaseOrderBillInfo _realBill;

        public PurchaseOrderBillInfoEx(PurchaseOrderBillInfo realBill)
        {
            _realBill = realBill;
        }

        public bool IsRelated
        {
            get { return _isRelated; }
            set { _isRelated = value;
            NotifyOfPropertyChange(() => IsRelated);
            }
        }

        public PurchaseOrderBillInfo RealBill
        {
            get { return _realBill; }
            set { _realBill = value;
            NotifyOfPropertyChange(() => RealBill);
            }
        }
    }
}
