/*
 * Extends a bill product line with quote-specific details: buyer and seller plate models and
 * descriptions, price expiry, delivery days and quote remarks. Each of these is stored in a
 * backing field whose setter raises a property-change notification. Three Copy overloads create a
 * fresh line from New() and copy a chosen subset of fields from a catalogue product, another quote
 * line or an inquiry line.
 */
using System;
using System.Linq.Expressions;

namespace Quabevo.Domain.Modules.Bills
{
    using Quabevo.Domain.Modules.Products;
    using Quabevo.Core.Common;

    public partial class ProdInfoOfQuote : ProdInfoOfBill
    {
        #region 属性

        /// <summary>
        /// Each setter below assigns the field and then calls NotifyOfPropertyChange with a lambda
        /// naming the property. The call is made on every set, with no check on whether the value
        /// actually changed.
        /// </summary>
        private string _buyerFactoryPlateModel;
        /// <summary>
        /// 买方工厂铭牌型号
        /// </summary>
        public virtual string BuyerFactoryPlateModel
        {
            get { return _buyerFactoryPlateModel; }
            set
            {
                _buyerFactoryPlateModel = value;
                NotifyOfPropertyChange(() => BuyerFactoryPlateModel);
            }
        }

        private string _buyerDescItem;
        /// <summary>
        /// 买方说明项目
        /// </summary>
        public virtual string BuyerDescItem
        {
            get { return _buyerDescItem; }
            set
            {
                _buyerDescItem = value;
                NotifyOfPropertyChange(() => BuyerDescItem);
            }
        }

        private string _sellerFactoryPlateModel;
        /// <summary>
        /// 卖方工厂铭牌型号
        /// </summary>
        public virtual string SellerFactoryPlateModel
        {
            get { return _sellerFactoryPlateModel; }
            set
            {
                _sellerFactoryPlateModel = value;
                NotifyOfPropertyChange(() => SellerFactoryPlateModel);
            }
        }

        private string _sellerDescItem;
        /// <summary>
        /// 卖方说明项目
        /// </summary>
        public virtual string SellerDescItem
        {
            get { return _sellerDescItem; }
            set
            {
                _sellerDescItem = value;
                NotifyOfPropertyChange(() => SellerDescItem);
            }
        }

        /// <summary>
        /// Nullable, so the line holds null until a date is assigned.
        /// </summary>
        private DateTime? _priceExpiryDate;
        /// <summary>
        /// 价格确定报价的日期
        /// </summary>
        public virtual DateTime? PriceExpiryDate
        {
            get { return _priceExpiryDate; }
            set
            {
                _priceExpiryDate = value;
                NotifyOfPropertyChange(() => PriceExpiryDate);
            }
        }

        /// <summary>
        /// Nullable, so a line with no delivery period set holds null rather than zero.
        /// </summary>
        private int? _deliveryDays;
        /// <summary>
        /// 交货期
        /// </summary>
        public virtual int? DeliveryDays
        {
            get { return _deliveryDays; }
            set
            {
                _deliveryDays = value;
                NotifyOfPropertyChange(() => DeliveryDays);
            }
        }

        private string _quoteRemarks;
        /// <summary>
        /// 报价备注
        /// </summary>
        public virtual string QuoteRemarks
        {
            get { return _quoteRemarks; }
            set
            {
                _quoteRemarks = value;
                NotifyOfPropertyChange(() => QuoteRemarks);
            }
        }
        #endregion

        /// <summary>
        /// Only identity and descriptive fields come from the catalogue product. Price, quantity,
        /// amount, remarks and every quote-specific property are left as New() sets them.
        /// </summary>
        public static ProdInfoOfQuote Copy(ProdInfo info)
        {
            var value = New();
            value.ProdName = info.ProdName;
            value.DescItem = info.DescItem;
            value.Unit = info.Unit;
            value.ProdNo = info.ProdNo;
            value.ProdCustomNo = info.ProdCustomNo;
            value.IsDemo = info.IsDemo;
            return value;
        }

        /// <summary>
        /// Carries quantity, pricing, DeductAmount and QuoteRemarks across. It does not copy the
        /// buyer and seller plate models and descriptions, PriceExpiryDate or DeliveryDays, so on
        /// the copy these hold whatever New() gives them.
        /// </summary>
        public static ProdInfoOfQuote Copy(ProdInfoOfQuote info)
        {
            var value = New();
            value.ProdName = info.ProdName;
            value.Unit = info.Unit;
            value.Quantity = info.Quantity;
            value.DescItem = info.DescItem;
            value.Remarks = info.Remarks;
            value.QuoteRemarks = info.QuoteRemarks;
            value.UnitPrice = info.UnitPrice;
            value.Amount = info.Amount;
            value.ProdNo = info.ProdNo;
            value.ProdCustomNo = info.ProdCustomNo;
            value.DeductAmount = info.DeductAmount;
            value.IsDemo = info.IsDemo;
            return value;
        }

        /// <summary>
        /// An inquiry line supplies quantity and remarks but not UnitPrice, Amount or DeductAmount,
        /// so the pricing on the new quote line is left as New() sets it.
        /// </summary>
        public static ProdInfoOfQuote Copy(ProdInfoOfInquire info)
        {
            var value = New();
            value.ProdName = info.ProdName;
            value.Unit = info.Unit;
            value.Quantity = info.Quantity;
            value.DescItem = info.DescItem;
            value.Remarks = info.Remarks;
            value.ProdNo = info.ProdNo;
            value.ProdCustomNo = info.ProdCustomNo;
            value.IsDemo = info.IsDemo;
            return value;
        }
    }
}
