/*
 * Describes one product line on an inquiry bill, extending the shared bill line with a category
 * code, a level and two Chinese text fields that announce their changes, plus two auto-properties
 * that do not. The static New factory is the one place a line is created here, and all three Copy
 * overloads start from it, so each result has its default tax rate before any field is filled.
 * Each overload then fills the line from a generic product, another inquiry line or a purchase
 * requisition line. Each source passes a different subset of fields, and whatever is not copied
 * keeps the value New left.
 */
namespace Quabevo.Domain.Modules.Bills
{
    using Quabevo.Domain.Modules.Products;

    public class ProdInfoOfInquire : ProdInfoOfBill
    {
        private long _catCode;

        private long _catLevel;

        private string _coreCategoryTypeCnText;

        private string _quabevoCatCnFullText;

        #region Properties

        /// <summary>
        /// DXP分类编号
        /// </summary>
        public virtual long CatCode
        {
            get
            {
                return this._catCode;
            }

            set
            {
                // Store first, then notify, so listeners that read CatCode while handling the
                // change already see the new value.
                this._catCode = value;
                this.NotifyOfPropertyChange(() => this.CatCode);
            }
        }

        /// <summary>
        /// DXP分类层级
        /// </summary>
        public virtual long CatLevel
        {
            get
            {
                return this._catLevel;
            }

            set
            {
                this._catLevel = value;
                this.NotifyOfPropertyChange(() => this.CatLevel);
            }
        }

        /// <summary>
        /// 中文通用类型
        /// </summary>
        public virtual string CoreCategoryTypeCnText
        {
            get
            {
                return this._coreCategoryTypeCnText;
            }

            set
            {
                this._coreCategoryTypeCnText = value;
                this.NotifyOfPropertyChange(() => this.CoreCategoryTypeCnText);
            }
        }

        /// <summary>
        /// DXP 分类 
        /// </summary>
        public virtual long QuabevoCatCode { get; set; }

        /// <summary>
        /// DXP中文名全
        /// </summary>
        public virtual string QuabevoCatCnFullText
        {
            get
            {
                return this._quabevoCatCnFullText;
            }

            set
            {
                // Unlike QuabevoCatCode and QuabevoProdId, which are plain auto-properties, this
                // one raises a change notification.
                this._quabevoCatCnFullText = value;
                this.NotifyOfPropertyChange(() => this.QuabevoCatCnFullText);
            }
        }

        /// <summary>
        /// DXP 产品 ID
        /// </summary>
        public virtual long? QuabevoProdId { get; set; }

        #endregion

        #region

        /// <summary>
        /// Every new inquiry line, copies included, starts with a tax rate of 17.
        /// </summary>
        public static ProdInfoOfInquire New()
        {
            return new ProdInfoOfInquire { TaxRate = 17 };
        }

        /// <summary>
        /// 拷贝产品组
        /// </summary>
        public static ProdInfoOfInquire Copy(ProdInfo info)
        {
            // Starting from New means the copy gets the default tax rate rather than any rate the
            // source product might have.
            var copy = New();
            {
                // Quantity, factory plate model and remarks are not taken from a generic product,
                // so they stay unset on the new line.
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
        public static ProdInfoOfInquire Copy(ProdInfoOfInquire info)
        {
            // Duplicating an inquiry line keeps the category code, level and Chinese type text,
            // but not QuabevoCatCode, QuabevoCatCnFullText or QuabevoProdId, and no unit price
            // or amount.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.FactoryPlateModel = info.FactoryPlateModel;
                copy.DescItem = info.DescItem;
                copy.Unit = info.Unit;
                copy.Quantity = info.Quantity;
                copy.Remarks = info.Remarks;
                copy.CatCode = info.CatCode;
                copy.CatLevel = info.CatLevel;
                copy.CoreCategoryTypeCnText = info.CoreCategoryTypeCnText;
                copy.DeductAmount = info.DeductAmount;
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        /// <summary>
        /// 用其它属性创建询价属性对象
        /// </summary>
        public static ProdInfoOfInquire Copy(ProdInfoOfPurchaseRequisition info)
        {
            // A requisition line passes its quantity and remarks but not its unit price, deduction
            // or purpose. The category fields stay at their language defaults: 0 for the code and
            // level, and null for the texts.
            var copy = New();
            {
                copy.ProdName = info.ProdName;
                copy.FactoryPlateModel = info.FactoryPlateModel;
                copy.DescItem = info.DescItem;
                copy.Unit = info.Unit;
                copy.Quantity = info.Quantity;
                copy.Remarks = info.Remarks;
                copy.ProdNo = info.ProdNo;
                copy.ProdCustomNo = info.ProdCustomNo;
                copy.IsDemo = info.IsDemo;
            }
            return copy;
        }

        #endregion
    }
}
