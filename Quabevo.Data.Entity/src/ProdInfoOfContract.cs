/*
 * Defines the product line used in a contract's detail list, and the mapper that stores it in the
 * shared BILL_PROD_INFO table. On top of ProdInfoOfBill, the entity adds contract-only fields:
 * category, discount flag and rate, validity and reference price. Each of their setters raises a
 * property-change notice so bound views refresh. Lines are created through New and filled by the
 * Copy overloads, either from a catalogue ProdInfo or from another contract line. Only the columns
 * listed in the mapper are saved and loaded, so the contract-only fields live in memory.
 */
using Quabevo.Core.Common;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 合同管理的合同明细表中的产品信息实体类
    /// </summary>
    public partial class ProdInfoOfContract : ProdInfoOfBill
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        public override bool IsSelected
        {
            // Forwards straight to the base property and adds no behaviour, so selection state is
            // held by ProdInfoOfBill.
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
            }
        }

        #region 涉及到页面数据绑定的方法和属性
        private string _categoryFullName;

        /// <summary>
        /// 设备分类
        /// </summary>
        public virtual string CategoryName
        {
            get { return _categoryFullName; }
            set
            {
                _categoryFullName = value;
                // The notice is raised on every set, even when the new value equals the old one.
                this.NotifyOfPropertyChange(() => CategoryName);
            }
        }

        private bool _isDiscount;
        /// <summary>
        /// 是否参加折扣
        /// </summary>
        public virtual bool IsDiscount
        {
            get { return _isDiscount; }
            set { _isDiscount = value;
            this.NotifyOfPropertyChange(() => IsDiscount); }
        }

        /// <summary>
        /// Nullable, so a line can carry no rate at all; nothing in this class applies the rate to
        /// UnitPrice or Amount.
        /// </summary>
        private decimal? _discountRate;
        /// <summary>
        /// 折扣率
        /// </summary>
        public virtual decimal? DiscountRate
        {
            get { return _discountRate; }
            set { _discountRate = value;
            this.NotifyOfPropertyChange(() => DiscountRate); }
        }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal? UnitPrice
        {
            // Reads and writes the base UnitPrice, so this property and the inherited one share a
            // single value; it raises no change notice of its own.
            get
            {
                return base.UnitPrice;
            }
            set
            {
                base.UnitPrice = value;
            }
        }

        private string _contractValidity;
        /// <summary>
        /// 合同有效期
        /// </summary>
        public virtual string ContractValidity{get{return _contractValidity;} set{_contractValidity = value;
        // Held as plain text rather than a date, so no format or range is checked here.
        this.NotifyOfPropertyChange(() => ContractValidity);}}
        private decimal? _referencePrice;
        /// <summary>
        /// 参考价格
        /// </summary>
        public virtual decimal? ReferencePrice
        {
            get { return _referencePrice; }
            set
            {
                _referencePrice = value;
                this.NotifyOfPropertyChange(() => ReferencePrice);
            }
        }
        /// <summary>
        /// 参考价: another name for ReferencePrice
        /// </summary>
        public virtual decimal? OriginalPrice
        {
            // Reads and writes through ReferencePrice, so both names share _referencePrice. A set
            // raises the notice under the name ReferencePrice only, so a view bound to
            // OriginalPrice is not told of the change.
            get { return ReferencePrice; }
            set { ReferencePrice = value; }
        }
        /// <summary>
        /// 重写ToString()方法,返回产品名称.
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Any display that falls back to ToString shows the product name, or nothing when
            // ProdName is null.
            return ProdName;
        }
        #endregion

        #region 可自行在该文件中扩展
        /// <summary>
        /// 可自行扩展通过对象初始化器无法实现的创建时必须添加的逻辑
        /// </summary>
        public static ProdInfoOfContract New()
        {
            // Both Copy overloads build through New, so any creation logic added here also reaches
            // copied lines.
            return new ProdInfoOfContract();
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfo"/>复制另一个<see cref="ProdInfoOfContract"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfo"/></param>
        /// <returns><see cref="ProdInfoOfContract"/></returns>
        public static ProdInfoOfContract Copy(ProdInfo info)
        {
            // Takes category, name, description, unit, reference price, both product numbers and
            // the demo flag from the catalogue product. Quantity, price and discount stay at their
            // defaults. A null info throws NullReferenceException on the first read.
            ProdInfoOfContract c = New();
            c.CategoryName = info.CategoryName;
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.ReferencePrice = info.ReferencePrice;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }
        /// <summary>
        /// 通过一个<see cref="ProdInfoOfContract"/>复制另一个<see cref="ProdInfoOfContract"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfoOfContract"/></param>
        /// <returns><see cref="ProdInfoOfContract"/></returns>
        public static ProdInfoOfContract Copy(ProdInfoOfContract info)
        {
            // Carries the descriptive fields plus the discount flag, unit price and discount rate.
            // ReferencePrice, ContractValidity, Quantity, Amount and Id are not carried, so Id
            // keeps its default value on the copy.
            ProdInfoOfContract c = New();
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.CategoryName = info.CategoryName;
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.IsDiscount = info.IsDiscount;
            c.UnitPrice = info.UnitPrice;
            c.DiscountRate = info.DiscountRate;
            c.IsDemo = info.IsDemo;
            return c;
        }
        #endregion

    }

    /// <summary>
    /// 合同管理的合同明细表中的产品信息属性映射类
    /// </summary>
    public partial class CustomProdInfoOfContractMapper : ClassMapper<ProdInfoOfContract>
    {
        /// <summary>
        /// 可自行在该方法中扩展属性的映射关系
        /// </summary>
        public CustomProdInfoOfContractMapper()
            : base()
        {
            // All bill line types share BILL_PROD_INFO; only the columns mapped below are read or
            // written, so the contract-only properties are not persisted by this mapper.
            Table("BILL_PROD_INFO");

            // As an identity key, Id is left for the database to assign on insert and is used to
            // find the row on update and delete.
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

            Map(f => f.Id).Column("BillProdInfoOfContract.Id");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
        }
    }
}
