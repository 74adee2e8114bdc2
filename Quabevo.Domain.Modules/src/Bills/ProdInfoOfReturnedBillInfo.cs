/*
 * Builds product lines for a return bill, either blank or copied from another line. Copy(object)
 * picks a private overload by the runtime type of its argument and falls back to New() when none
 * matches, null included. Every overload starts from New(), so each copy has TaxRate 17, and then
 * copies a different set of fields depending on the source kind.
 */
using Quabevo.Domain.Modules.Products;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// Product line on a return bill.
    /// </summary>
    public class ProdInfoOfReturnedBillInfo : ProdInfoOfBill
    {
        private string _returnedReason;

        /// <summary>
        /// 退货原因
        /// </summary>
        public virtual string ReturnedReason
        {
            get { return _returnedReason; }
            set
            {
                _returnedReason = value;
                NotifyOfPropertyChange(() => ReturnedReason);
            }
        }

        public static ProdInfoOfReturnedBillInfo New()
        {
            return new ProdInfoOfReturnedBillInfo
            {
                TaxRate = 17
            };
        }

        public static ProdInfoOfReturnedBillInfo Copy(object info)
        {
            if (info is ProdInfo)
            {
                // The as cast gives the argument a static type, which selects the private
                // overload; passing info unchanged would call Copy(object) again.
                return Copy(info as ProdInfo);
            }
            if (info is ProdInfoOfReturnedBillInfo)
            {
                return Copy(info as ProdInfoOfReturnedBillInfo);
            }
            if (info is ProdInfoOfReceiverBillInfo)
            {
                return Copy(info as ProdInfoOfReceiverBillInfo);
            }
            return New();
        }

        /// <summary>
        /// Only name, description, unit, the two codes and IsDemo come over; price, quantity and
        /// amounts stay at their defaults.
        /// </summary>
        private static ProdInfoOfReturnedBillInfo Copy(ProdInfo info)
        {
            ProdInfoOfReturnedBillInfo prod = New();
            prod.ProdName = info.ProdName;
            prod.DescItem = info.DescItem;
            prod.Unit = info.Unit;
            prod.ProdNo = info.ProdNo;
            prod.ProdCustomNo = info.ProdCustomNo;
            prod.IsDemo = info.IsDemo;
            return prod;
        }

        /// <summary>
        /// Full copy of a return line, reason and DeductAmount included, except TaxRate, which
        /// resets to 17.
        /// </summary>
        private static ProdInfoOfReturnedBillInfo Copy(ProdInfoOfReturnedBillInfo info)
        {
            ProdInfoOfReturnedBillInfo prod = New();
            prod.ProdName = info.ProdName;
            prod.DescItem = info.DescItem;
            prod.Unit = info.Unit;
            prod.UnitPrice = info.UnitPrice;
            prod.Remarks = info.Remarks;
            prod.Quantity = info.Quantity;
            prod.ReturnedReason = info.ReturnedReason;
            prod.Amount = info.Amount;
            prod.ProdNo = info.ProdNo;
            prod.ProdCustomNo = info.ProdCustomNo;
            prod.DeductAmount = info.DeductAmount;
            prod.IsDemo = info.IsDemo;
            return prod;
        }

        /// <summary>
        /// Price and remarks carry over, but quantity, amount and reason stay unset.
        /// </summary>
        private static ProdInfoOfReturnedBillInfo Copy(ProdInfoOfReceiverBillInfo info)
        {
            ProdInfoOfReturnedBillInfo prod = New();
            prod.ProdName = info.ProdName;
            prod.DescItem = info.DescItem;
            prod.Unit = info.Unit;
            prod.UnitPrice = info.UnitPrice;
            prod.Remarks = info.Remarks;
            prod.ProdNo = info.ProdNo;
            prod.ProdCustomNo = info.ProdCustomNo;
            prod.IsDemo = info.IsDemo;
            return prod;
        }
    }
}
