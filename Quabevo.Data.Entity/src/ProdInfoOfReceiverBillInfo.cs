
/*
 * Defines the product line of a receiving bill on top of ProdInfoOfBill. It adds a whole-number
 * discount rate and its own storage for the actual received and difference quantities, each setter
 * raising a property-change notice for bound views. New starts every line with DiscountRate 100
 * and TaxRate 17. All three Copy overloads build through New, so copies take those values rather
 * than the source's. Lines are filled from a catalogue ProdInfo, another receiving line or a
 * purchase-order line.
 */
namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 收货单产品实体类
    /// </summary>
    public partial class ProdInfoOfReceiverBillInfo : ProdInfoOfBill
    {
        #region 涉及到页面数据绑定的方法和属性

        /// <summary>
        /// Typed as int? here while the contract line uses decimal?, so a rate with a fractional
        /// part cannot be held on a receiving line.
        /// </summary>
        private int? _discountRate;
        /// <summary>
        /// 折扣率
        /// </summary>
        public int? DiscountRate
        {
            get { return _discountRate; }
            set
            {
                _discountRate = value;
                NotifyOfPropertyChange(() => DiscountRate);
            }
        }

        private decimal? _actualReceivedQuantity;
        /// <summary>
        /// 实收数量
        /// </summary>
        public override decimal? ActualReceivedQuantity
        {
            // Overrides the base property with its own field, so any value kept behind the base
            // property is not seen through this one.
            get { return _actualReceivedQuantity; }
            set
            {
                _actualReceivedQuantity = value;
                this.NotifyOfPropertyChange(() => ActualReceivedQuantity);
            }
        }

        private decimal? _differentQuantity;
        /// <summary>
        /// 差异数量
        /// </summary>
        public override decimal? DifferentQuantity
        {
            // Stored as entered; nothing in this class computes it. For example, 10 ordered and 8
            // received gives a difference of 2 only if some caller sets it.
            get { return _differentQuantity; }
            set
            {
                _differentQuantity = value;
                this.NotifyOfPropertyChange(() => DifferentQuantity);
            }
        }

        private decimal? _originalPrice;
        #endregion

        /// <summary>
        /// 产品名称
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Any display that falls back to ToString shows the product name, or nothing when
            // ProdName is null.
            return ProdName;
        }


        #region 可自行在该文件中扩展
        /// <summary>
        /// 可自行扩展通过对象初始化器无法实现的创建时必须添加的逻辑
        /// </summary>
        public static new ProdInfoOfReceiverBillInfo New()
        {
            // Both defaults are set in the initializer before any Copy writes, and no overload
            // copies DiscountRate or TaxRate. A copy of a line at rate 90 therefore still comes
            // back at 100.
            return new ProdInfoOfReceiverBillInfo() { DiscountRate = 100, TaxRate = 17 };
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfo"/>复制另一个<see cref="ProdInfoOfReceiverBillInfo"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfo"/></param>
        /// <returns><see cref="ProdInfoOfReceiverBillInfo"/></returns>
        public static ProdInfoOfReceiverBillInfo Copy(ProdInfo info)
        {
            // Takes only name, description, unit, both product numbers and the demo flag;
            // quantities and price stay empty.
            ProdInfoOfReceiverBillInfo c = New();
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfoOfReceiverBillInfo"/>复制另一个<see cref="ProdInfoOfReceiverBillInfo"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfoOfReceiverBillInfo"/></param>
        /// <returns><see cref="ProdInfoOfReceiverBillInfo"/></returns>
        public static ProdInfoOfReceiverBillInfo Copy(ProdInfoOfReceiverBillInfo info)
        {
            // Carries the ordered, actual and difference quantities together with price, amount,
            // deduction and remarks.
            ProdInfoOfReceiverBillInfo c = New();
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.UnitPrice = info.UnitPrice;
            c.Amount = info.Amount;
            c.Quantity = info.Quantity;
            c.ActualReceivedQuantity = info.ActualReceivedQuantity;
            c.DifferentQuantity = info.DifferentQuantity;
            c.Remarks = info.Remarks;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.DeductAmount = info.DeductAmount;
            c.IsDemo = info.IsDemo;
            return c;
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfoOfPurchaseOrder"/>复制另一个<see cref="ProdInfoOfReceiverBillInfo"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfoOfPurchaseOrder"/></param>
        /// <returns><see cref="ProdInfoOfReceiverBillInfo"/></returns>
        public static ProdInfoOfReceiverBillInfo Copy(ProdInfoOfPurchaseOrder info)
        {
            // Takes the ordered Quantity, price, amount and deduction from the purchase-order
            // line. ActualReceivedQuantity and DifferentQuantity are left null until set.
            ProdInfoOfReceiverBillInfo c = New();
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.UnitPrice = info.UnitPrice;
            c.Quantity = info.Quantity;
            c.Remarks = info.Remarks;
            c.DeductAmount = info.DeductAmount;
            c.Amount = info.Amount;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }
        #endregion

    }
}
