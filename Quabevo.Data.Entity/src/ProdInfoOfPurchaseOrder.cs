/*
 * Describes one product line of a purchase order. It adds received and completed quantities,
 * derived shortfall values and four price selections to the shared bill-line base. Static Copy
 * overloads turn lines of other bill types, and catalogue products, into purchase order lines by
 * handing them to the base class's generic Copy. The mapper saves the common bill columns plus the
 * two quantities to BILL_PROD_INFO_OF_PURCHASE_ORDER. The derived values and the price selections
 * live only in memory.
 */
using System;
using System.Linq;
using DapperExtensions.Mapper;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity.ProductInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class ProdInfoOfPurchaseOrder : ProdInfoOfBill
    {
        private decimal? _receiverQuantity;
        private SelectorContent _minPrice;
        private SelectorContent _maxPrice;
        private SelectorContent _newestPrice;
        private SelectorContent _referencePrice;

        /// <summary>
        /// In JSON this value is named quantityDelivered, while its database column is
        /// ReceiverQuantity; both name this one property.
        /// </summary>
        [JsonProperty("quantityDelivered")]
        public virtual decimal? ReceiverQuantity
        {
            get { return _receiverQuantity; }
            set
            {
                _receiverQuantity = value;
                NotifyOfPropertyChange(() => ReceiverQuantity);
            }
        }

        private decimal? _deliveryCompletedQuantity;
        /// <summary>
        /// 要货量已完成的数量
        /// </summary>
        public virtual decimal? DeliveryCompletedQuantity
        {
            get { return _deliveryCompletedQuantity; }
            set
            {
                _deliveryCompletedQuantity = value;
                NotifyOfPropertyChange(() => DeliveryCompletedQuantity);
            }
        }

        /// <summary>
        /// Gives the outstanding quantity, which is never negative: a null Quantity or
        /// ReceiverQuantity counts as 0, and the difference is clamped at 0. Example: 10 ordered
        /// and 4 received gives 6; 10 ordered and 12 received gives -2, which is clamped to 0.
        /// </summary>
        public virtual decimal? DifferenceQuantity
        {
            get { return Math.Max(((Quantity.HasValue ? Quantity.Value : 0) - (ReceiverQuantity.HasValue ? ReceiverQuantity.Value : 0)), 0); }
        }

        /// <summary>
        /// DifferenceQuantity always has a value, so this is true exactly when something is still
        /// outstanding, for example 10 ordered and 4 received.
        /// </summary>
        public bool HasDifferenceQuantity
        {
            get { return DifferenceQuantity.HasValue && DifferenceQuantity.Value > 0; }
        }

        /// <summary>
        /// True only when more has been received than ordered, because the raw difference is kept
        /// here rather than clamped. Example: 10 ordered and 12 received gives -2, so the flag is
        /// true; 10 and 10 gives 0 and false.
        /// </summary>
        public virtual bool WarningFlag
        {
            get
            {
                decimal value = (Quantity.HasValue ? Quantity.Value : 0) - (ReceiverQuantity.HasValue ? ReceiverQuantity.Value : 0);

                return value >= 0 ? false : true;
            }
        }

        public override string ToString()
        {
            return ProdName;
        }

        /// <summary>
        /// Each overload fixes the source type for the base Copy. The compiler picks the overload
        /// from the argument's declared type, not its runtime type.
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfo info)
        {
            ProdInfoOfPurchaseOrder bill = Copy<ProdInfoOfPurchaseOrder>(info);

            return bill;
        }

        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfPurchaseOrder info)
        {
            ProdInfoOfPurchaseOrder bill = Copy<ProdInfoOfPurchaseOrder, ProdInfoOfPurchaseOrder>(info);

            return bill;
        }

        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfQuotation info)
        {
            ProdInfoOfPurchaseOrder bill = Copy<ProdInfoOfPurchaseOrder, ProdInfoOfQuotation>(info);

            return bill;
        }

        /// <summary>
        /// Lets a requisition line become a purchase order line.
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfPurchaseRequisition info)
        {
            ProdInfoOfPurchaseOrder bill = Copy<ProdInfoOfPurchaseOrder, ProdInfoOfPurchaseRequisition>(info);

            return bill;
        }

        /// <summary>
        /// Lets a quote line become a purchase order line.
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfQuote info)
        {
            ProdInfoOfPurchaseOrder bill = Copy<ProdInfoOfPurchaseOrder, ProdInfoOfQuote>(info);

            return bill;
        }

        /// <summary>
        /// Lets a contract line become a purchase order line.
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfContract info)
        {
            ProdInfoOfPurchaseOrder bill = Copy<ProdInfoOfPurchaseOrder, ProdInfoOfContract>(info);

            return bill;
        }

        /// <summary>
        /// Turns a sale order line into a purchase order line through the two-type base Copy, like
        /// the other bill-line overloads.
        /// </summary>
        public static ProdInfoOfPurchaseOrder Copy(ProdInfoOfSaleOrder info)
        {
            ProdInfoOfPurchaseOrder bill = Copy<ProdInfoOfPurchaseOrder, ProdInfoOfSaleOrder>(info);

            return bill;
        }

        /// <summary>
        /// The minimum price choice, kept only in memory, raises a change notification when set.
        /// MaxPrice, NewestPrice and ReferencePrice follow the same pattern.
        /// </summary>
        public SelectorContent MinPrice
        {
            set
            {
                _minPrice = value;
                NotifyOfPropertyChange(() => MinPrice);
            }
            get
            {
                return _minPrice;
            }
        }

        public SelectorContent MaxPrice
        {
            set
            {
                _maxPrice = value;
                NotifyOfPropertyChange(() => MaxPrice);
            }
            get
            {
                return _maxPrice;
            }
        }

        public SelectorContent NewestPrice
        {
            set
            {
                _newestPrice = value;
                NotifyOfPropertyChange(() => NewestPrice);
            }
            get
            {
                return _newestPrice;
            }
        }

        public SelectorContent ReferencePrice
        {
            set
            {
                _referencePrice = value;
                NotifyOfPropertyChange(() => ReferencePrice);
            }
            get
            {
                return _referencePrice;
            }
        }
    }

    public class CustomProdInfoOfPurchaseOrderMapper : ClassMapper<ProdInfoOfPurchaseOrder>
    {
        public CustomProdInfoOfPurchaseOrderMapper()
        {
            Table("BILL_PROD_INFO_OF_PURCHASE_ORDER");
            // Identity key: inserts omit Id, and the value the database generates is used.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            // UsingProdNo goes to FK_PROD_NO, the only mapping here whose column name differs from
            // its property name.
            Map(f => f.UsingProdNo).Column("FK_PROD_NO");
            Map(f => f.ProdName).Column("ProdName");
            Map(f => f.DescItem).Column("DescItem");
            Map(f => f.Unit).Column("Unit");
            Map(f => f.Quantity).Column("Quantity");
            Map(f => f.UnitPrice).Column("UnitPrice");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            // Only these two purchase-order quantities are saved beyond the shared columns.
            // DifferenceQuantity, HasDifferenceQuantity, WarningFlag and the price selections have
            // no column.
            Map(f => f.ReceiverQuantity).Column("ReceiverQuantity");
            Map(f => f.DeliveryCompletedQuantity).Column("DeliveryCompletedQuantity");
        }
    }
}
