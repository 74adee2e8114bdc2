/*
 * Defines the product line of an inquiry/requisition bill and its mapper onto the shared
 * BILL_PROD_INFO table. On top of ProdInfoOfBill, the entity holds a category code, level and
 * text, plus a Quabevo category code, category text and product id. The category values and the
 * Quabevo text raise property-change notices for bound views, while the Quabevo code and product
 * id are plain auto-properties. New starts each line with TaxRate 17, and every Copy overload
 * builds through it, so copies take that rate rather than their source's. The Copy overloads fill
 * a line from a catalogue ProdInfo, another inquiry line or a purchase-requisition line.
 */
using Quabevo.Core.Common;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 订单管理的询价请购单明细表中的产品信息实体类
    /// </summary>
    public partial class ProdInfoOfInquire : ProdInfoOfBill
    {
        #region 涉及到页面数据绑定的方法和属性
        /// <summary>
        /// Non-nullable, so a line with no category reads 0 rather than null; the same holds for
        /// CatLevel.
        /// </summary>
        private long _catCode;
        /// <summary>
        /// 分类ID
        /// </summary>
        public virtual long CatCode
        {
            get { return _catCode; }
            set
            {
                _catCode = value;
                this.NotifyOfPropertyChange(() => CatCode);
            }
        }

        /// <summary>
        /// Stored independently of CatCode; nothing here checks that the level matches the code.
        /// </summary>
        private long _catLevel;
        /// <summary>
        /// 分类级别
        /// </summary>
        public virtual long CatLevel
        {
            get { return _catLevel; }
            set
            {
                _catLevel = value;
                this.NotifyOfPropertyChange(() => CatLevel);
            }
        }

        private string _coreCategoryTypeCnText;
        /// <summary>
        /// 分类文本
        /// </summary>
        public virtual string CoreCategoryTypeCnText
        {
            get { return _coreCategoryTypeCnText; }
            set
            {
                _coreCategoryTypeCnText = value;
                this.NotifyOfPropertyChange(() => CoreCategoryTypeCnText);
            }
        }

        /// <summary>
        /// ABIZ分类ID
        /// </summary>
        public virtual long QuabevoCatCode { get; set; }

        /// <summary>
        /// Unlike the auto-implemented QuabevoCatCode and QuabevoProdId, this text raises a
        /// property-change notice, so a bound view is not refreshed when either of those two
        /// changes after binding.
        /// </summary>
        private string _quabevoCatCnFullText;
        /// <summary>
        /// ABIZ分类文本
        /// </summary>
        public virtual string QuabevoCatCnFullText
        {
            get { return _quabevoCatCnFullText; }
            set
            {
                _quabevoCatCnFullText = value;
                this.NotifyOfPropertyChange(() => QuabevoCatCnFullText);
            }
        }

        /// <summary>
        /// ABIZ产品ID
        /// </summary>
        public virtual long? QuabevoProdId { get; set; }
        #endregion

        #region 可自行在该文件中扩展
        /// <summary>
        /// 可自行扩展通过对象初始化器无法实现的创建时必须添加的逻辑
        /// </summary>
        public new static ProdInfoOfInquire New()
        {
            // TaxRate is set in the initializer before any Copy writes, and none of the overloads
            // overwrite it. A copy of a line whose rate was changed to 13, for example, still
            // comes back at 17.
            return new ProdInfoOfInquire() { TaxRate = 17 };
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfo"/>复制另一个<see cref="ProdInfoOfInquire"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfo"/></param>
        /// <returns><see cref="ProdInfoOfInquire"/></returns>
        public static ProdInfoOfInquire Copy(ProdInfo info)
        {
            // Takes only name, description, unit, both product numbers and the demo flag; no
            // category, quantity or price comes from the catalogue product.
            ProdInfoOfInquire c = New();
            c.ProdName = info.ProdName;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfoOfInquire"/>复制另一个<see cref="ProdInfoOfInquire"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfoOfInquire"/></param>
        /// <returns><see cref="ProdInfoOfInquire"/></returns>
        public static ProdInfoOfInquire Copy(ProdInfoOfInquire info)
        {
            // The category code, level and text are carried over, but QuabevoCatCode,
            // QuabevoProdId and the price fields are not, so a copied line loses its mapping to
            // those codes.
            ProdInfoOfInquire c = New();
            c.ProdName = info.ProdName;
            c.FactoryPlateModel = info.FactoryPlateModel;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.Quantity = info.Quantity;
            c.Remarks = info.Remarks;
            c.CatCode = info.CatCode;
            c.CatLevel = info.CatLevel;
            c.CoreCategoryTypeCnText = info.CoreCategoryTypeCnText;
            c.DeductAmount = info.DeductAmount;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }

        /// <summary>
        /// 通过一个<see cref="ProdInfoOfPurchaseRequisition"/>复制另一个<see cref="ProdInfoOfInquire"/>.
        /// </summary>
        /// <param name="info"><see cref="ProdInfoOfPurchaseRequisition"/></param>
        /// <returns><see cref="ProdInfoOfInquire"/></returns>
        public static ProdInfoOfInquire Copy(ProdInfoOfPurchaseRequisition info)
        {
            // Carries name, factory plate model, description, unit, quantity, remarks, product
            // numbers and demo flag. The requisition's Purpose, price selectors, UnitPrice and
            // DeductAmount are dropped, and TaxRate comes from New rather than the source.
            ProdInfoOfInquire c = ProdInfoOfInquire.New();
            c.ProdName = info.ProdName;
            c.FactoryPlateModel = info.FactoryPlateModel;
            c.DescItem = info.DescItem;
            c.Unit = info.Unit;
            c.Quantity = info.Quantity;
            c.Remarks = info.Remarks;
            c.ProdNo = info.ProdNo;
            c.ProdCustomNo = info.ProdCustomNo;
            c.IsDemo = info.IsDemo;
            return c;
        }
        #endregion
    }

    /// <summary>
    /// 订单管理的询价请购单明细表中的产品信息属性映射类
    /// </summary>
    public partial class CustomProdInfoOfInquireMapper : ClassMapper<ProdInfoOfInquire>
    {
        /// <summary>
        /// 可自行在该方法中扩展属性的映射关系
        /// </summary>
        public CustomProdInfoOfInquireMapper()
            : base()
        {
            // The category and Quabevo fields have no mapping here, so they are only held in
            // memory and are neither saved nor loaded through this mapper.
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
