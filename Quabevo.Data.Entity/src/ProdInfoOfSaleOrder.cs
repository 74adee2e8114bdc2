/*
 * Describes one product line of a sale order, adding a received quantity and the same derived
 * shortfall and over-receipt values the purchase order line uses. Two Copy overloads build a sale
 * order line, one from a catalogue product and one from another sale order line, through the base
 * generic Copy. The mapper saves the shared bill columns plus ReceiverQuantity to
 * BILL_PROD_INFO_OF_SALE_ORDER.
 */
using System;
using System.Linq;
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class ProdInfoOfSaleOrder : ProdInfoOfBill
    {
        private decimal? _receiverQuantity;

        /// <summary>
        /// This property has no JsonProperty attribute, so Json.NET matches it by its own name,
        /// ignoring case, when reading.
        /// </summary>
        public virtual decimal? ReceiverQuantity
        {
            get { return _receiverQuantity; }
            set
            {
                _receiverQuantity = value;
                NotifyOfPropertyChange(() => ReceiverQuantity);
            }
        }

        /// <summary>
        /// Computes Quantity minus ReceiverQuantity, counting nulls as 0, with a floor of 0.
        /// Example: 8 ordered and 3 received gives 5; 3 ordered and 8 received gives 0.
        /// </summary>
        public virtual decimal? DifferenceQuantity
        {
            get { return Math.Max(((Quantity.HasValue ? Quantity.Value : 0) - (ReceiverQuantity.HasValue ? ReceiverQuantity.Value : 0)), 0); }
        }

        public bool HasDifferenceQuantity
        {
            get { return DifferenceQuantity.HasValue && DifferenceQuantity.Value > 0; }
        }

        /// <summary>
        /// True when the received quantity is above the ordered one. Example: 3 ordered and 8
        /// received gives -5, so the flag is true; equal amounts give false.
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

        public static ProdInfoOfSaleOrder Copy(ProdInfo info)
        {
            ProdInfoOfSaleOrder bill = Copy<ProdInfoOfSaleOrder>(info);

            return bill;
        }

        public static ProdInfoOfSaleOrder Copy(ProdInfoOfSaleOrder info)
        {
            ProdInfoOfSaleOrder bill = Copy<ProdInfoOfSaleOrder, ProdInfoOfSaleOrder>(info);

            return bill;
        }
    }

    public class CustomProdInfoOfSaleOrderMapper : ClassMapper<ProdInfoOfSaleOrder>
    {
        public CustomProdInfoOfSaleOrderMapper()
        {
            Table("BILL_PROD_INFO_OF_SALE_ORDER");
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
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
            Map(f => f.ReceiverQuantity).Column("ReceiverQuantity");
        }
    }
}
