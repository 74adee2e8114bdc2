/*
 * Represents one product row inside a bill, adding a bill number, product numbers, quantity, unit
 * price, amount, receipt and deduction values and supplier-sharing codes to the shared product
 * fields. Several flags are computed rather than stored. IsSharedBySupplier comes from the two
 * interchange codes, UsingProdNo from sharing and ProdNo, and IsNew, IsPartReadOnly and
 * IsDispalyAssociated from those. For that reason the ProdNo and display-code setters raise
 * notifications for the dependent flags. The protected static Copy helpers build rows of a derived
 * type from a catalog ProdInfo or from another row, and ToProdInfo goes the other way with a few
 * fields.
 */
namespace Quabevo.Data.Entity
{
    using Quabevo.Core.Infrastructure;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Data.Entity.ProductInfo;

    using Newtonsoft.Json;


    /// <summary>
    /// 单据里面的物品行
    /// </summary>
    public class ProdInfoOfBill : BaseProdInfo
    {

        #region 私有属性
        /// <summary>
        /// Protected so derived rows can write them directly. ProdInfoOfCombination stores its
        /// UsingProdNo in _prodNo, which makes its UsingProdNo and ProdNo the same value.
        /// </summary>
        protected string _fk_bill_no;
        protected string _prodNo;
     
        private string _prodcustomno;
        private decimal? _quantity;
        private decimal? _unitprice;
        private string _proBarcode;
        private decimal? _amountUi;
        private string _remarks;
        private string _sharedForSupplierProdDisplayNo;
        private decimal? _actualReceivedQuantity;
        private decimal? _differentQuantity;
        private decimal? _deductAmount;
        private string _prodType;
        private string _factoryPlateModel;
        private int? _taxRate;
        #endregion

        #region 属性
        public virtual string FK_BILL_NO
        {
            get
            {
                return this._fk_bill_no;
            }

            set
            {
                this._fk_bill_no = value;
                this.NotifyOfPropertyChange(() => this.FK_BILL_NO);
            }
        }
        /// <summary>
        /// 该行物品真正使用的物品编号，这个属性是考虑到与供应商共享物品的导入用的，C2S商品映射库，导入的时候需要判断是否与供应商共享，如果与供应商共享，ProdNo显示为-，此时，
        /// UsingProdNo 就不是直接取值 ProdNo，而是取InterchangeUserProductCode
        /// </summary>
        public virtual string UsingProdNo
        {
            get
            {
                // Unshared rows use ProdNo. Because IsSharedBySupplier already requires a
                // non-empty InterchangeUserProductCode, a shared row gets that code here, whatever
                // ProdNo holds.
                if (!this.IsSharedBySupplier)
                {
                    return this.ProdNo;
                }

                if (InterchangeUserProductCode.IsNotNullOrEmpty())
                {
                    return this.InterchangeUserProductCode;
                }
                else
                {
                    return this.ProdNo;
                }
            }

            set
            {
                // Assignments to a shared row are dropped without error. With both interchange
                // codes set, setting UsingProdNo to X leaves ProdNo as it was, and the getter
                // keeps returning InterchangeUserProductCode. This is why the Copy helpers set the
                // interchange codes before UsingProdNo.
                if (!this.IsSharedBySupplier)
                {
                    this.ProdNo = value;
                }
            }
        }

        [JsonProperty("productCode")]
        public virtual string ProdNo
        {
            get
            {
                return this._prodNo;
            }

            set
            {
                // UsingProdNo, IsNew, IsPartReadOnly, IsSharedBySupplier and IsDispalyAssociated
                // are read through ProdNo-dependent getters, so their notifications are raised
                // here. Without them, bound views would keep showing stale flags after a product
                // number is typed.
                this._prodNo = value;
                this.NotifyOfPropertyChange(() => this.ProdNo);
                this.NotifyOfPropertyChange(() => this.UsingProdNo);
                this.NotifyOfPropertyChange(() => this.IsNew);
                this.NotifyOfPropertyChange(() => this.IsPartReadOnly);
                this.NotifyOfPropertyChange(() => this.IsSharedBySupplier);
                this.NotifyOfPropertyChange(() => this.IsDispalyAssociated);
                
            }
        }

        /// <summary>
        /// 获取或设置供应商共享物品的中文名称
        /// </summary>
        /// <value>供应商共享物品的中文名称.</value>
        [JsonProperty("interchangeUserCode")]
        public virtual string InterchangeUserCode { get; set; }

        /// <summary>
        /// 获取或设置供应商共享物品的物品编码
        /// </summary>
        /// <value>供应商共享物品的物品编码.</value>
        [JsonProperty("interchangeUserProductDisplayCode")]
        public virtual string InterchangeUserProductDisplayCode
        {
            get
            {
                return this._sharedForSupplierProdDisplayNo;
            }

            set
            {
                // IsSharedBySupplier actually reads InterchangeUserCode and
                // InterchangeUserProductCode. Those two are auto-properties that notify nothing,
                // so after changing them a view refreshes the flags only when this setter or the
                // ProdNo setter runs.
                this._sharedForSupplierProdDisplayNo = value;
                this.NotifyOfPropertyChange(() => InterchangeUserProductDisplayCode);
                this.NotifyOfPropertyChange(() => IsNew);
                this.NotifyOfPropertyChange(() => IsPartReadOnly);
                this.NotifyOfPropertyChange(() => this.IsSharedBySupplier);
            }
        }

        /// <summary>
        /// 获取或设置供应商共享物品的物品代码
        /// </summary>
        /// <value>供应商共享物品的物品代码.</value>
        [JsonProperty("interchangeUserProductCode")]
        public virtual string InterchangeUserProductCode { get; set; }
        [JsonProperty("prodCustomNo")]
        public string ProdCustomNo
        {
            get
            {
                return this._prodcustomno;
            }

            set
            {
                this._prodcustomno = value;
                this.NotifyOfPropertyChange(() => this.ProdCustomNo);
            }
        }

        [JsonProperty("quantity")]
        public decimal? Quantity
        {
            get
            {
                return this._quantity;
            }

            set
            {
                this._quantity = value;
                this.NotifyOfPropertyChange(() => this.Quantity);
            }
        }

        [JsonProperty("unitPrice")]
        public decimal? UnitPrice
        {
            get
            {
                return this._unitprice;
            }

            set
            {
                this._unitprice = value;
                this.NotifyOfPropertyChange(() => this.UnitPrice);
            }
        }

        [JsonProperty("proBarCode")]
        public string ProBarcode
        {
            get
            {
                return this._proBarcode;
            }

            set
            {
                this._proBarcode = value;
                this.NotifyOfPropertyChange(() => this.ProBarcode);
            }
        }

        /// <summary>
        /// 金额自动计算公式： 金额 = 数 * 单价
        /// </summary>
        public decimal Amount
        {
            // Amount is the non-null view of AmountUi: a null AmountUi reads as 0. Both setters
            // signal both names so controls bound to either one refresh. Setting Amount always
            // stores a non-null value, for example 0 rather than null.
            get { return this.AmountUi ?? 0; }
            set
            {
                this.AmountUi = value;
                NotifyOfPropertyChange(() => Amount);
                NotifyOfPropertyChange(() => AmountUi);
            }
        }

        /// <summary>
        /// AmountUi, not Amount, carries the JSON key amount, so an absent amount key leaves
        /// AmountUi null while Amount still reports 0.
        /// </summary>
        [JsonProperty("amount")]
        public decimal? AmountUi
        {
            get
            {
                return this._amountUi;
            }

            set
            {
                this._amountUi = value;
                NotifyOfPropertyChange(() => Amount);
                NotifyOfPropertyChange(() => AmountUi);
            }
        }

        public void CalcAmount()
        {
            // Runs only when both Quantity and UnitPrice are set; if either is null, the existing
            // Amount is left unchanged rather than cleared. Example: Quantity 3 and UnitPrice 2.5
            // give 7.5, which is passed through Round.Amount before storing. The Quantity and
            // UnitPrice setters do not call this method, so callers must.
            if (this.Quantity != null && this.UnitPrice != null)
            {
                this.Amount = Round.Amount(decimal.Multiply(Quantity.Value, UnitPrice.Value));
            }
        }

        [JsonProperty("remarks")]
        public string Remarks
        {
            get
            {
                return this._remarks;
            }

            set
            {
                this._remarks = value;
                this.NotifyOfPropertyChange(() => this.Remarks);
            }
        }

        /// <summary>
        /// 实收数量
        /// </summary>
        public virtual decimal? ActualReceivedQuantity
        {
            get { return _actualReceivedQuantity; }
            set
            {
                _actualReceivedQuantity = value;
                NotifyOfPropertyChange(() => ActualReceivedQuantity);
            }
        }

        /// <summary>
        /// 差异数量
        /// </summary>
        public virtual decimal? DifferentQuantity
        {
            get { return _differentQuantity; }
            set
            {
                _differentQuantity = value;
                NotifyOfPropertyChange(() => DifferentQuantity);
            }
        }

        /// <summary>
        /// 扣款金额
        /// </summary>
        public decimal? DeductAmount
        {
            get { return _deductAmount; }
            set
            {
                _deductAmount = value;
                NotifyOfPropertyChange(() => DeductAmount);
            }
        }

        /// <summary>
        /// 物品行类型
        /// </summary>
        public string PROD_TYPE
        {
            get { return _prodType; }
            set
            {
                _prodType = value;
                NotifyOfPropertyChange(() => PROD_TYPE);
            }
        }

        /// <summary>
        /// 厂牌型号
        /// </summary>
        public string FactoryPlateModel
        {
            get { return _factoryPlateModel; }
            set
            {
                _factoryPlateModel = value;
                NotifyOfPropertyChange(() => FactoryPlateModel);
            }
        }

        /// <summary>
        /// 税率
        /// </summary>
        public int? TaxRate
        {
            get { return _taxRate; }
            set
            {
                _taxRate = value;
                NotifyOfPropertyChange(() => TaxRate);
            }
        }

        /// <summary>
        /// 物品编号：库存类单据表的FK_PROD_NO列，即UsingProdNo
        /// </summary>
        [JsonIgnore]
        public string FK_PROD_NO
        {
            // An alias of UsingProdNo excluded from JSON, so it follows the same rule that a
            // shared row ignores assignments.
            get { return UsingProdNo; }
            set { UsingProdNo = value; }
        }

        /// <summary>
        /// 获取或设置 ChangeCellType.  当修改了UI界面的物品的值的时候，这个ChangeCellType的值会改变，如果预测框发现这个属性是修改了物品号。那么会根据物品号，
        /// 这个物品IsMainFieldInputted为空或者物品是空的时候，就会自动去设置添加的物品无法修改的时候的物品是名称（物品为空） 物品编号（物品名称为空时候）
        /// </summary>
        /// <value>The type of the cell.</value>
        public ChangeCellType CellType
        {
            get;
            set;
        }

        /// <summary>
        /// 获取 IsPartReadOnly.  = !IsNew || IsSharedBySupplier
        /// </summary>
        /// <value><c>true</c> if this instance is partly read only; otherwise, <c>false</c>.</value>
        public bool IsPartReadOnly
        {
            get
            {
                // True once the row has a product number or is shared. Example: an unshared row
                // with an empty ProdNo is editable; after ProdNo is set to P1, IsNew turns false
                // and this turns true.
                return !this.IsNew || this.IsSharedBySupplier;
            }
        }

        public bool IsNew
        {
            get
            {
                // Tests UsingProdNo rather than ProdNo. A number made only of spaces also counts
                // as new.
                return string.IsNullOrWhiteSpace(UsingProdNo);
            }
        }

        public bool IsInputted
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.ProdName);
            }
        }

        public bool IsMainFieldInputted
        {
            get
            {
                // Concatenation treats null as empty, so the result is true when at least one of
                // the four fields holds a non-whitespace character. For example, ProdName null
                // with Unit pcs gives true.
                return !string.IsNullOrWhiteSpace(this.ProdCustomNo + this.ProdName + this.DescItem + this.Unit);
            }
        }

        #endregion

        /// <summary>
        /// 把已有的物品信息赋值给新建的对象，以备在定义的集合存储【两个集合都处理】
        /// 因为各种单据信息集合行里面涉及到的列的值不一样，因此这里用泛型方法
        /// </summary>
        /// <typeparam name="TTarget">单据的物品实体</typeparam>
        /// <param name="prodInfo">从系统获取的物品信息</param>
        /// <returns></returns>
        protected static TTarget Copy<TTarget>(ProdInfo prodInfo)
            where TTarget : ProdInfoOfBill, new()
        {
            // The interchange codes are copied first so that the UsingProdNo setter already sees
            // whether the source is shared and skips the write for shared rows. ProdNo is assigned
            // afterwards, so with this class's setters the target ends with the source's ProdNo
            // either way. Quantity, price, amount and remarks are not copied and keep their
            // defaults. A null prodInfo throws NullReferenceException.
            TTarget target = new TTarget();
            target.InterchangeUserCode = prodInfo.InterchangeUserCode;
            target.InterchangeUserProductDisplayCode = prodInfo.InterchangeUserProductDisplayCode;
            target.InterchangeUserProductCode = prodInfo.InterchangeUserProductCode;
            target.UsingProdNo = prodInfo.UsingProdNo;
            target.ProdCustomNo = prodInfo.ProdCustomNo;
            target.ProdNo = prodInfo.ProdNo;
            target.ProdName = prodInfo.ProdName;
            target.DescItem = prodInfo.DescItem;
            target.Unit = prodInfo.Unit;
            target.ProBarcode = prodInfo.ProBarcode;
            target.Brand = prodInfo.Brand;
            target.ProduceModel = prodInfo.ProduceModel;
            return target;
        }

        /// <summary>
        /// 把一个单据的物品赋值给新建的单据物品里面，用于增加行的操作
        /// </summary>
        /// <typeparam name="TTarget">目标对象</typeparam>
        /// <typeparam name="TSoucrce">数据源对象</typeparam>
        /// <param name="sourBillProdInfo">数据源对象</param>
        /// <returns></returns>
        protected static TTarget Copy<TTarget, TSoucrce>(TSoucrce sourBillProdInfo)
                                    where TTarget : ProdInfoOfBill, new()
                                        where TSoucrce : ProdInfoOfBill
        {
            TTarget target = new TTarget();
            target.InterchangeUserCode = sourBillProdInfo.InterchangeUserCode;
            target.InterchangeUserProductDisplayCode = sourBillProdInfo.InterchangeUserProductDisplayCode;
            target.InterchangeUserProductCode = sourBillProdInfo.InterchangeUserProductCode;
            // && binds tighter than ||, so this tests three same-type pairs. Purchase order to
            // purchase order, enter warehouse to enter warehouse, and out warehouse to out
            // warehouse keep the source's UsingProdNo. Any other pairing, such as purchase order
            // to enter warehouse, uses the source's ProdNo.
            if (sourBillProdInfo is ProdInfoOfPurchaseOrder && target is ProdInfoOfPurchaseOrder
                || sourBillProdInfo is Quabevo.Data.Entity.Warehouse.ProdInfoOfEnterWarehouse && target is Quabevo.Data.Entity.Warehouse.ProdInfoOfEnterWarehouse
                || sourBillProdInfo is Quabevo.Data.Entity.Warehouse.ProdInfoOfOutWarehouse && target is Quabevo.Data.Entity.Warehouse.ProdInfoOfOutWarehouse)
            {
                target.UsingProdNo = sourBillProdInfo.UsingProdNo;
            }
            else
            {
                target.UsingProdNo = sourBillProdInfo.ProdNo;
            }
            target.ProdCustomNo = sourBillProdInfo.ProdCustomNo;
            target.ProdNo = sourBillProdInfo.ProdNo;
            target.ProdName = sourBillProdInfo.ProdName;
            target.DescItem = sourBillProdInfo.DescItem;
            target.Unit = sourBillProdInfo.Unit;
            target.UnitPrice = sourBillProdInfo.UnitPrice;
            target.Quantity = sourBillProdInfo.Quantity;
            // The source's Amount, not AmountUi, is copied, so a source whose AmountUi is null
            // yields a target AmountUi of 0 rather than null.
            target.Amount = sourBillProdInfo.Amount;
            target.Remarks = sourBillProdInfo.Remarks;
            target.ProBarcode = sourBillProdInfo.ProBarcode;
            target.Brand = sourBillProdInfo.Brand;
            target.ProduceModel = sourBillProdInfo.ProduceModel;
            return target;
        }

        /// <summary>
        /// 转换成物品信息表
        /// </summary>
        /// <returns></returns>
        public ProdInfo ToProdInfo()
        {
            // Carries over only the custom number, name, unit and description. Product numbers,
            // interchange codes, barcode, brand, model, quantity and price are not copied to the
            // new ProdInfo.
            ProdInfo info = ProdInfo.New(null);
            info.ProdCustomNo = this.ProdCustomNo;
            info.ProdName = this.ProdName;
            info.Unit = this.Unit;
            info.DescItem = this.DescItem;
            return info;
        }

        /// <summary>
        /// 获取 IsSharedBySupplier   是否从供应商共享过来的物品，判断共享物品标准：当InterchangeUserCode添加不为空的时候，说明是共享使用
        /// </summary>
        /// <value><c>true</c> if this instance is shared by supplier; otherwise, <c>false</c>.</value>
        public bool IsSharedBySupplier
        {
            get
            {
                // Needs both InterchangeUserCode and InterchangeUserProductCode. A row with only
                // the display code, or with only one of the two, is not treated as shared.
                return this.InterchangeUserCode.IsNotNullOrEmpty() && this.InterchangeUserProductCode.IsNotNullOrEmpty();
            }
        }

        /// <summary>
        /// 获取 IsDispalyAssociated.  当是共享物品，但是映射过来的ProdNo等于-的时候，要显示关联如果不是共享物品，那么会不会显示关联
        /// </summary>
        public bool IsDispalyAssociated
        {
            get
            {
                // True only for a shared row whose own ProdNo is empty or the literal dash. An
                // unshared row always gives false.
                return this.IsSharedBySupplier && (this.ProdNo.IsNullOrEmpty() || this.ProdNo == "-");
            }
        }
    }
}
