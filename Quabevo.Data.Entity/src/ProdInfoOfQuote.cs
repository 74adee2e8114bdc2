/*
 * Defines the product line of a quotation bill and its mapper onto the shared BILL_PROD_INFO
 * table. The entity adds to ProdInfoOfBill the buyer-side and seller-side plate model and
 * description, a price expiry date, delivery days and a separate quote remark. Each of their
 * setters raises a property-change notice for bound views. New creates an empty line, and the Copy
 * overloads fill it from a catalogue ProdInfo, another quote line or an inquiry line. The mapper
 * lists only the shared bill columns, so the quote-only fields are not saved or loaded through it.
 */
using Quabevo.Core.Common;
using DapperExtensions.Mapper;
using System;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 订单管理的报价单明细表中的产品信息实体类
    /// </summary>
    public partial class ProdInfoOfQuote : ProdInfoOfBill
    {


        #region 涉及到页面数据绑定的方法和属性

        /// <summary>
        /// The buyer and seller values are held apart from DescItem, so both sides can state a
        /// different model and description on the same line.
        /// </summary>
        private string _buyerFactoryPlateModel;
        /// <summary>
        /// 采方厂牌型号
        /// </summary>
        public virtual string BuyerFactoryPlateModel
        {
            get { return _buyerFactoryPlateModel; }
            set
            {
                _buyerFactoryPlateModel = value;
                this.NotifyOfPropertyChange(() => BuyerFactoryPlateModel);
            }
        }

        private string _buyerDescItem;
        /// <summary>
        /// 采方描述项
        /// </summary>
        public virtual string BuyerDescItem
        {
            get { return _buyerDescItem; }
            set
            {
                _buyerDescItem = value;
                this.NotifyOfPropertyChange(() => BuyerDescItem);
            }
        }

        private string _sellerFactoryPlateModel;
        /// <summary>
        /// 供方厂牌型号
        /// </summary>
        public virtual string SellerFactoryPlateModel
        {
            get { return _sellerFactoryPlateModel; }
            set
            {
                _sellerFactoryPlateModel = value;
                this.NotifyOfPropertyChange(() => SellerFactoryPlateModel);
            }
        }

        private string _sellerDescItem;
        /// <summary>
        /// 供方描述项
        /// </summary>
        public virtual string SellerDescItem
        {
            get { return _sellerDescItem; }
            set
            {
                _sellerDescItem = value;
                this.NotifyOfPropertyChange(() => SellerDescItem);
            }
        }

        /// <summary>
        /// Nullable, so null means no expiry was entered; nothing here compares the date with the
        /// current date.
        /// </summary>
        private DateTime? _priceExpiryDate;
        /// <summary>
        /// 价格有效日期
        /// </summary>
        public virtual DateTime? PriceExpiryDate
        {
            get { return _priceExpiryDate; }
            set
            {
                _priceExpiryDate = value;
                this.NotifyOfPropertyChange(() => PriceExpiryDate);
            }
        }

        /// <summary>
        /// No range is enforced, so zero or negative day counts are accepted as entered.
        /// </summary>
        private int? _deliveryDays;
        /// <summary>
        /// 供货天数
        /// </summary>
        public virtual int? DeliveryDays
        {
            get { return _deliveryDays; }
            set
            {
                _deliveryDays = value;
                this.NotifyOfPropertyChange(() => DeliveryDays);
            }
        }

        /// <summary>
        /// Kept apart from the inherited Remarks. Copy between quotes carries both fields, while
        /// Copy from an inquiry carries only Remarks.
        /// </summary>
        private string _quoteRemarks;
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string QuoteRemarks
        {
            get { return _quoteRemarks; }
            set
            {
                _quoteRemarks = value;
                this.NotifyOfPropertyChange(() => QuoteRemarks);
            }
        }
        #endregion

        #region 可自行在该文件中扩展
        /// <summary>
        /// 可自行扩展通过对象初始化器无法实现的创建时必须添加的逻辑
        /// </summary>
        public new static ProdInfoOfQuote New()
        {
            // All three Copy overloads build through New, so creation logic added here reaches
            // every copied line.
            return new ProdInfoOfQuote();
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfo"/>复制另一个<see cref="ProdInfoOfQuote"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfo"/></param>
        /// <returns><see cref="ProdInfoOfQuote"/></returns>
        public static ProdInfoOfQuote Copy(ProdInfo info)
        {
            // Takes only name, description, unit, both product numbers and the demo flag; quantity
            // and price stay empty.
            ProdInfoOfQuote c = New();
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }
        /// <summary>
        /// 通过一个<see cref="ProdInfoOfQuote"/>复制另一个<see cref="ProdInfoOfQuote"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfoOfQuote"/></param>
        /// <returns><see cref="ProdInfoOfQuote"/></returns>
        public static ProdInfoOfQuote Copy(ProdInfoOfQuote info)
        {
            // Carries price, amount, deduction and both remark fields. The buyer and seller
            // fields, PriceExpiryDate and DeliveryDays are not copied, so they start empty on the
            // copy.
            ProdInfoOfQuote c = New();
            c.ProdName = info.ProdName;
            c.Unit = info.Unit;
            c.Quantity = info.Quantity;
            c.DescItem = info.DescItem;
            c.Remarks = info.Remarks;
            c.QuoteRemarks = info.QuoteRemarks;
            c.UnitPrice = info.UnitPrice;
            c.Amount = info.Amount;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.DeductAmount = info.DeductAmount;
            c.IsDemo = info.IsDemo;
            return c;
        }
        /// <summary>
        /// 通过一个<see cref="ProdInfoOfInquire"/>复制另一个<see cref="ProdInfoOfQuote"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfoOfInquire"/></param>
        /// <returns><see cref="ProdInfoOfQuote"/></returns>
        public static ProdInfoOfQuote Copy(ProdInfoOfInquire info)
        {
            // Carries name, unit, quantity, description, remarks, product numbers and demo flag.
            // No UnitPrice or Amount is taken, so the quote line starts unpriced, and the
            // inquiry's FactoryPlateModel and category fields are dropped.
            ProdInfoOfQuote c = ProdInfoOfQuote.New();
            c.ProdName = info.ProdName;
            c.Unit = info.Unit;
            c.Quantity = info.Quantity;
            c.DescItem = info.DescItem;
            c.Remarks = info.Remarks;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }
        #endregion
    }

    /// <summary>
    /// 订单管理的报价单明细表中的产品信息属性映射类
    /// </summary>
    public partial class CustomProdInfoOfQuoteMapper : ClassMapper<ProdInfoOfQuote>
    {
        /// <summary>
        /// 可自行在该方法中扩展属性的映射关系
        /// </summary>
        public CustomProdInfoOfQuoteMapper()
            : base()
        {
            // All bill line types share BILL_PROD_INFO; the quote-only properties have no column
            // here.
            Table("BILL_PROD_INFO");

            // As an identity key, Id is assigned by the database on insert and identifies the row
            // for update and delete.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.PROD_TYPE).Column("PROD_TYPE");
            Map(f => f.ProdNo).Column("ProdNo");
            Map(f => f.ProdName).Column("ProdName");
            Map(f => f.DescItem).Column("DescItem");
            Map(f => f.Unit).Column("Unit");
            Map(f => f.Quantity).Column("Quantity");
            Map(f => f.UnitPrice).Column("UnitPrice");
            Map(f => f.DeductAmount).Column("DeductAmount");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f => f.IsDemo).Column("IsDemo");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
        }
    }
}
