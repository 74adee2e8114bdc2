/*
 * Describes one product line on a purchase order, adding received and delivery-completed
 * quantities, a reference price and a discount rate to the shared bill line. Two read-only
 * properties derive the outstanding quantity and an over-receipt warning from Quantity and
 * ReceiverQuantity, treating a missing value as 0. New creates a bare line with no preset tax
 * rate. Five Copy overloads turn a generic product, another order line, a requisition line, a
 * quote line or a contract line into an order line, each carrying a different subset of price and
 * amount fields.
 */
namespace Quabevo.Domain.Modules.Bills
{
    using Quabevo.Domain.Modules.Products;

    public class ProdInfoOfPurchaseOrder : ProdInfoOfBill
    {
        private double? _receiverQuantity;

        private decimal? _originalPrice;

        private int? _discountRate;

        private double? _deliveryCompletedQuantity;

        #region Properties

        /// <summary>
        /// 差额数量
        /// </summary>
        public virtual double? DifferenceQuantity
        {
            // Computed on every read, with no setter and no change notification of its own.
            // DeliveryCompletedQuantity plays no part in it.
            get
            {
                // Both operands fall back to 0 when null. Ordered 10 with nothing received gives
                // 10; ordered 10 with 12 received gives -2, which the next line clamps to 0.
                var qu = (this.Quantity.HasValue ? this.Quantity.Value : 0)
                         - (this.ReceiverQuantity.HasValue ? this.ReceiverQuantity.Value : 0);

                return qu >= 0 ? qu : 0;
            }
        }

        /// <summary>
        /// 超出入库警告标志(当入库数量超过了采购数量，返回true，其他情况返回false)
        /// </summary>
        public virtual bool WarningFlag
        {
            get
            {
                // Same difference as DifferenceQuantity but not clamped. Only a negative result,
                // such as 12 received against 10 ordered, sets the flag; equal quantities give
                // false.
                var qu = (this.Quantity.HasValue ? this.Quantity.Value : 0)
                         - (this.ReceiverQuantity.HasValue ? this.ReceiverQuantity.Value : 0);

                return qu < 0;
            }
        }

        /// <summary>
        /// 已入库数量
        /// </summary>
        public virtual double? ReceiverQuantity
        {
            get
            {
                return this._receiverQuantity;
            }

            set
            {
                // Changing the received quantity also changes DifferenceQuantity and WarningFlag,
                // but only ReceiverQuantity is announced.
                this._receiverQuantity = value;
                this.NotifyOfPropertyChange(() => this.ReceiverQuantity);
            }
        }

        /// <summary>
        /// 采购完成数量
        /// </summary>
        public virtual double? DeliveryCompletedQuantity
        {
            get
            {
                return this._deliveryCompletedQuantity;
            }

            set
            {
                this._deliveryCompletedQuantity = value;
                this.NotifyOfPropertyChange(() => this.DeliveryCompletedQuantity);
            }
        }

        /// <summary>
        /// 参考价
        /// </summary>
        public virtual decimal? OriginalPrice
        {
            get
            {
                return this._originalPrice;
            }

            set
            {
                this._originalPrice = value;
                this.NotifyOfPropertyChange(() => this.OriginalPrice);
            }
        }

        /// <summary>
        /// 折扣率
        /// </summary>
        public virtual int? DiscountRate
        {
            get
            {
                return this._discountRate;
            }

            set
            {
                this._discountRate = value;
                this.NotifyOfPropertyChange(() => this.DiscountRate);
            }
        }

        #endregion

        #region

        public static ProdInfoOfPurchaseOrder New()
        {
            // No tax rate is preset here, unlike the inquiry line, so order lines built by the
            // Copy overloads keep the base line's default.
            return new ProdInfoOfPurchaseOrder();
        }

        /// <summary>
        /// 拷贝产品组
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfo info)
        {
            // Only name, description, unit and numbers come from a generic product; quantity and
            // prices stay unset.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.DescItem = info.DescItem;
                copy.Unit = info.Unit;
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        /// <summary>
        /// 拷贝产品组
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfPurchaseOrder info)
        {
            // Duplicating an order line carries price, amount, quantity and deduction. It does not
            // carry the received quantity, delivery-completed quantity, reference price, discount
            // rate or tax rate.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.DescItem = info.DescItem;
                copy.Unit = info.Unit;
                copy.UnitPrice = info.UnitPrice;
                copy.Amount = info.Amount;
                copy.Quantity = info.Quantity;
                copy.Remarks = info.Remarks;
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.DeductAmount = info.DeductAmount;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        /// <summary>
        /// 用采购申请或报价或其它单属性创建采购订单属性对象
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfPurchaseRequisition info)
        {
            // Takes the requested unit price and quantity but leaves Amount and DeductAmount
            // unset.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.DescItem = info.DescItem;
                copy.Unit = info.Unit;
                copy.UnitPrice = info.UnitPrice;
                copy.Quantity = info.Quantity;
                copy.Remarks = info.Remarks;
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        /// <summary>
        /// 用采购申请或报价或其它单属性创建采购订单属性对象
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfQuote info)
        {
            // A quote line passes its amount and deduction as well as its unit price.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.Unit = info.Unit;
                copy.Quantity = info.Quantity;
                copy.DescItem = info.DescItem;
                copy.UnitPrice = info.UnitPrice;
                copy.DeductAmount = info.DeductAmount;
                copy.Amount = info.Amount;
                copy.Remarks = info.Remarks;
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        /// <summary>
        /// 用采购合同的给对方价信息转为采购订单产品信息
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfContract info)
        {
            // Amount and DeductAmount are not taken from a contract line.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.Unit = info.Unit;
                copy.Quantity = info.Quantity;
                copy.DescItem = info.DescItem;
                // Example: a contract line with IsDiscount true and unit price 50 yields an order
                // line with no unit price; with IsDiscount false the 50 is kept.
                copy.UnitPrice = info.IsDiscount ? null : info.UnitPrice; // 不折扣的情况下才需要给单价
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        #endregion
    }
}
