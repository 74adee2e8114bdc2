/*
 * Holds one product line of a bill as a bindable entity that extends BaseProdInfo. The product
 * number, custom number and owning bill number are plain auto-properties. Quantity, unit price,
 * deduction, amount, tax rate and remarks each keep a private backing field and raise a change
 * notification through the inherited NotifyOfPropertyChange on every assignment.
 */
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 合同核算/催款单上的产品实体
    /// </summary>
    public class ProdInfoOfBill:BaseProdInfo
    {
        /// <summary>
        /// 产品唯一编号
        /// </summary>
        public virtual string ProdNo { get; set; }

        /// <summary>
        /// 产品自定义编号
        /// </summary>
        public virtual string ProdCustomNo { get; set; }

        /// <summary>
        /// 所属单据编号
        /// </summary>
        public virtual string BillNo { get; set; }

        /// <summary>
        /// Quantity is a double while the prices and amounts are decimal, so multiplying them needs
        /// an explicit cast, because C# has no implicit conversion between the two.
        /// </summary>
        private double? _quantity;
        /// <summary>
        /// 数量
        /// </summary>
        public virtual double? Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                // The field is written first, so a listener that reads the property during the
                // notification sees the new value.
                NotifyOfPropertyChange(() => Quantity);
            }
        }

        private decimal? _unitPrice;
        /// <summary>
        /// 单价
        /// </summary>
        public virtual decimal? UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                _unitPrice = value;
                NotifyOfPropertyChange(() => UnitPrice);
            }
        }

        /// <summary>
        /// 和最小起订量减少的金额，该值可业务场景：满金额、减金额
        /// </summary>
        private decimal? _deductAmount;
        public virtual decimal? DeductAmount
        {
            get { return _deductAmount; }
            set
            {
                _deductAmount = value;
                NotifyOfPropertyChange(() => DeductAmount);
            }
        }

        /// <summary>
        /// Amount holds only what a caller assigns, and nothing here recomputes it from Quantity
        /// and UnitPrice, so it keeps its old value unless set again after either of them changes.
        /// </summary>
        private decimal _amount;
        /// <summary>
        /// 价格 (数量*单价)
        /// </summary>
        public virtual decimal Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                NotifyOfPropertyChange(() => Amount);
            }
        }

        private int? _taxRate;
        /// <summary>
        /// 税率
        /// </summary>
        public virtual int? TaxRate
        {
            get { return _taxRate; }
            set
            {
                _taxRate = value;
                NotifyOfPropertyChange(()=>TaxRate);
            }
        }

        private string _remarks;
        /// <summary>
        /// 备注信息
        /// </summary>
        public virtual string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }
    }
}
