/*
 * Defines the product line of a purchase-requisition bill and its mapper onto the shared
 * BILL_PROD_INFO table. Beyond ProdInfoOfBill, the entity holds four SelectorContent price values
 * (minimum, maximum, newest and reference) and a purpose text. Each of their setters raises a
 * property-change notice for bound views. New creates an empty line, and the Copy overloads fill
 * it from a catalogue ProdInfo or from another requisition line. None of the added properties
 * appear in the mapper, so they are kept only in memory.
 */
using Quabevo.Core.Common;
using Quabevo.Core.WPF.Infrastructure.Controls;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 订单管理的采购单明细表中的产品信息实体类
    /// </summary>
    public partial class ProdInfoOfPurchaseRequisition : ProdInfoOfBill
    {
        #region 涉及到页面数据绑定的方法和属性

        /// <summary>
        /// Starts null; nothing in this class fills it, so it stays null until a caller sets it.
        /// The same applies to the other three price selectors.
        /// </summary>
        private SelectorContent _minPrice;
        /// <summary>
        /// 市场最低价
        /// </summary>
        public SelectorContent MinPrice
        {
            set
            {
                _minPrice = value;
                this.NotifyOfPropertyChange(() => MinPrice);
            }
            get
            {
                return _minPrice;
            }
        }

        private SelectorContent _maxPrice;
        /// <summary>
        /// 市场最高价
        /// </summary>
        public SelectorContent MaxPrice
        {
            set
            {
                _maxPrice = value;
                this.NotifyOfPropertyChange(() => MaxPrice);
            }
            get
            {
                return _maxPrice;
            }
        }

        private SelectorContent _newestPrice;
        /// <summary>
        /// 近1月采购平均最新价
        /// </summary>
        public SelectorContent NewestPrice
        {
            set
            {
                _newestPrice = value;
                this.NotifyOfPropertyChange(() => NewestPrice);
            }
            get
            {
                return _newestPrice;
            }
        }

        /// <summary>
        /// Shares its name with the decimal ReferencePrice on ProdInfoOfContract but is typed as
        /// SelectorContent, so values cannot be assigned directly between the two line types.
        /// </summary>
        private SelectorContent _referencePrice;
        /// <summary>
        /// 参考价格
        /// </summary>
        public SelectorContent ReferencePrice
        {
            set
            {
                _referencePrice = value;
                this.NotifyOfPropertyChange(() => ReferencePrice);
            }
            get
            {
                return _referencePrice;
            }
        }

        /// <summary>
        /// Unmapped, so it survives Copy between requisition lines but is not saved through the
        /// mapper.
        /// </summary>
        private string _purpose;
        /// <summary>
        /// 用途
        /// </summary>
        public string Purpose
        {
            get { return _purpose; }
            set
            {
                _purpose = value;
                this.NotifyOfPropertyChange(() => Purpose);
            }
        }
        #endregion

        #region 可自行在该文件中扩展
        /// <summary>
        /// 可自行扩展通过对象初始化器无法实现的创建时必须添加的逻辑
        /// </summary>
        public new static ProdInfoOfPurchaseRequisition New()
        {
            // Unlike the inquiry and receiving lines, no TaxRate is preset here, so a new line
            // keeps whatever the base type starts with.
            return new ProdInfoOfPurchaseRequisition();
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfo"/>复制另一个<see cref="ProdInfoOfPurchaseRequisition"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfo"/></param>
        /// <returns><see cref="ProdInfoOfPurchaseRequisition"/></returns>
        public static ProdInfoOfPurchaseRequisition Copy(ProdInfo info)
        {
            // Takes only name, description, unit, both product numbers and the demo flag;
            // quantity, price and purpose stay empty.
            ProdInfoOfPurchaseRequisition c = New();
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfoOfPurchaseRequisition"/>复制另一个<see cref="ProdInfoOfPurchaseRequisition"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfoOfPurchaseRequisition"/></param>
        /// <returns><see cref="ProdInfoOfPurchaseRequisition"/></returns>
        public static ProdInfoOfPurchaseRequisition Copy(ProdInfoOfPurchaseRequisition info)
        {
            // Carries price, amount, quantity, purpose, remarks and deduction along with the
            // descriptive fields. The four price selectors are not copied, so the copy starts with
            // all of them null.
            ProdInfoOfPurchaseRequisition c = New();
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.UnitPrice = info.UnitPrice;
            c.Amount = info.Amount;
            c.Quantity = info.Quantity;
            c.Purpose = info.Purpose;
            c.Remarks = info.Remarks;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.DeductAmount = info.DeductAmount;
            c.IsDemo = info.IsDemo;
            return c;
        }
        #endregion

    }

    /// <summary>
    /// 订单管理的采购单明细表中的产品信息属性映射类
    /// </summary>
    public partial class CustomProdInfoOfPurchaseRequisitionMapper : ClassMapper<ProdInfoOfPurchaseRequisition>
    {
        /// <summary>
        /// 可自行在该方法中扩展属性的映射关系
        /// </summary>
        public CustomProdInfoOfPurchaseRequisitionMapper()
            : base()
        {
            // All bill line types share BILL_PROD_INFO; the price selectors and Purpose have no
            // column here and are neither saved nor loaded.
            Table("BILL_PROD_INFO");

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
