/*
 * Describes one product line of a quotation, adding a product id, a price expiry date and the
 * expected shipping days to the bill-line base. Copy builds a quotation line from an inquiry line
 * by copying fields one at a time. The mapper saves the line with those extra values to
 * BILL_PROD_INFO_OF_QUOTE.
 */
using Quabevo.Core.WPF.Infrastructure.Controls;
using DapperExtensions.Mapper;
using System.Runtime.CompilerServices;
using System;

namespace Quabevo.Data.Entity.ProductInfo
{
    public class ProdInfoOfQuotation : ProdInfoOfBill
    {
        private DateTime? _priceExpiryDate;
        /// <summary>
        /// This field is not nullable, so a line that never had shipping days set holds 0 and is
        /// saved as 0.
        /// </summary>
        private long _shipDate;

        /// <summary>
        /// 商品编码
        /// </summary>
        public long? QuabevoProdId { set; get; }

        /// <summary>
        /// 价格有效期
        /// </summary>
        public DateTime? PriceExpiryDate
        {
            get { return _priceExpiryDate; }
            set
            {
                _priceExpiryDate = value;
                NotifyOfPropertyChange(() => PriceExpiryDate);
            }
        }

        /// <summary>
        /// 预计发货天数
        /// </summary>
        public long ShipDate
        {
            get { return _shipDate; }
            set
            {
                _shipDate = value;
                NotifyOfPropertyChange(() => ShipDate);
            }
        }

        public static ProdInfoOfQuotation New()
        {
            return new ProdInfoOfQuotation();
        }

        /// <summary>
        /// Copies the product number, custom number, name, unit, quantity, description, remarks and
        /// product id from the inquiry line. Price, amount, bill number, price expiry date and
        /// shipping days are not copied. The inquiry's QuabevoCategoryId is dropped too, because
        /// this class has no such property.
        /// </summary>
        public static ProdInfoOfQuotation Copy(ProdInfoOfInquiry info)
        {
            var item = ProdInfoOfQuotation.New();
            item.ProdCustomNo = info.ProdCustomNo;
            item.ProdName = info.ProdName;
            item.Unit = info.Unit;
            item.Quantity = info.Quantity;
            item.DescItem = info.DescItem;
            item.Remarks = info.Remarks;
            item.QuabevoProdId = info.QuabevoProdId;
            item.UsingProdNo = info.UsingProdNo;
            return item;
        }
    }

    public class CustomProdInfoOfQuotationMapper : ClassMapper<ProdInfoOfQuotation>
    {
        public CustomProdInfoOfQuotationMapper()
        {
            Table("BILL_PROD_INFO_OF_QUOTE");
            // Identity key: inserts omit Id, and the database supplies its value.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");

            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.UsingProdNo).Column("FK_PROD_NO");
            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f => f.ProdName).Column("ProdName");
            Map(f => f.DescItem).Column("DescItem");
            Map(f => f.Unit).Column("Unit");
            Map(f => f.UnitPrice).Column("UnitPrice");
            Map(f => f.Quantity).Column("Quantity");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.PriceExpiryDate).Column("PriceExpiryDate");
            // ShipDate and PriceExpiryDate are the quotation-only columns, next to QuabevoProdId.
            Map(f => f.ShipDate).Column("ShipDate");
            Map(f => f.QuabevoProdId).Column("QuabevoProdId");
        }
    }
}
