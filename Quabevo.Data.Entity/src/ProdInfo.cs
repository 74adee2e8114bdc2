/*
 * Product entity that notifies bindings of property changes and maps its members to the JSON field
 * names of the product service. The code a caller saves is read from UsingProdNo, which switches
 * to the supplier's product code as soon as any of the three supplier sharing fields is set.
 * Several values are derived on each read: CatCode falls back to "other", CategoryInfo to a fresh
 * default category, WarehouseProdStatus and WarningFlag compare NowQuantity with LowerQuantity and
 * UpperQuantity, IsHidden reads DisableFlag and IsSpecData reads SpecGroup. The setters of ProdNo,
 * NowQuantity, DisableFlag and SpecGroup notify these derived members. New, the two instance
 * copies and the static Copy build fresh products holding different subsets of fields.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json.Converters;

namespace Quabevo.Data.Entity
{
    public class ProdInfo : NotifyEntity, ICacheEntity
    {

        #region NotifyProperty


        private string _prodno;
        /// <summary>
        /// 实际保存到服务器
        /// </summary>
        public string UsingProdNo
        {
            // Shared products read as the supplier's product code, others as ProdNo; e.g. with
            // InterchangeUserProductCode "S1" and ProdNo "P1", a shared product returns "S1". If
            // only the supplier code or display code is set, the product still counts as shared
            // and this returns InterchangeUserProductCode even when that is null.
            get { return IsSharedBySupplier ? InterchangeUserProductCode : ProdNo; }
            set
            {
                // Writes are dropped for shared products, so assigning here never changes the
                // supplier code; a fresh copy from Copy is unshared, so the value it assigns lands
                // in ProdNo.
                if (!IsSharedBySupplier)
                {
                    ProdNo = value;
                }
            }
        }


        /// <summary>
        /// 商品唯一编码（用于系统查询）
        /// </summary>
        [JsonProperty("code")]
        public string ProdNo
        {
            get { return _prodno; }
            set
            {
                _prodno = value;
                // Notifies UsingProdNo because its getter returns this value for unshared
                // products.
                NotifyOfPropertyChange(() => UsingProdNo);
            }
        }
        

        private string _prodcustomno;
        /// <summary>
        /// 商品展示编码（用于商品自动识别）
        /// </summary>
        [JsonProperty("displayCode")]
        public string ProdCustomNo
        {
            get { return _prodcustomno; }
            set
            {
                _prodcustomno = value;
                NotifyOfPropertyChange(() => ProdCustomNo);
            }
        }
        
        private string _prodname;
        [JsonProperty("name")]
        public string ProdName
        {
            get { return _prodname; }
            set
            {
                _prodname = value;
                NotifyOfPropertyChange(() => ProdName);
            }
        }
        private string _unit;
        [JsonProperty("unit")]
        public string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                NotifyOfPropertyChange(() => Unit);
            }
        }
        private string _descitem;
        [JsonProperty("description")]
        public string DescItem
        {
            get { return _descitem; }
            set
            {
                _descitem = value;
                NotifyOfPropertyChange(() => DescItem);
            }
        }
        private string _fk_cat_code;
        [JsonProperty("categoryCode")]
        public string CatCode
        {
            // Null or empty storage reads as "other", so CatCode is never empty on read; e.g. a
            // null field reads "other" here while FK_CAT_CODE reads null.
            get { return (string.IsNullOrEmpty(_fk_cat_code)) ? "other" : _fk_cat_code; }
            set
            {
                _fk_cat_code = value;
                NotifyOfPropertyChange(() => CatCode);
            }
        }

        /// <summary>
        /// 分类代码的存储值（PROD_INFO.FK_CAT_CODE）；CatCode为空时读作"other"，这里读出原值
        /// </summary>
        [JsonIgnore]
        public string FK_CAT_CODE
        {
            get { return _fk_cat_code; }
            // Writes through CatCode so the same field is set and the CatCode change is notified.
            set { CatCode = value; }
        }

        private string _supplierNos;
        /// <summary>
        /// 供货供应商编号，以逗号分隔
        /// </summary>
        public string SupplierNos
        {
            get { return _supplierNos; }
            set
            {
                _supplierNos = value;
                NotifyOfPropertyChange(() => SupplierNos);
            }
        }

        /// <summary>
        /// SupplierNos中的各供应商编号
        /// </summary>
        [JsonIgnore]
        public string[] Supplier_Nos
        {
            // Splits on commas and drops empty pieces without trimming: "A,,B," gives ["A","B"],
            // "A, B" gives ["A"," B"], and null or empty gives an empty array. A new array is
            // built on every read.
            get { return (SupplierNos ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries); }
        }

        private bool _isContracted;
        /// <summary>
        /// 是否有有效合同
        /// </summary>
        public bool IsContracted
        {
            get { return _isContracted; }
            set
            {
                _isContracted = value;
                NotifyOfPropertyChange(() => IsContracted);
            }
        }
        private string _categoryName;

        [JsonProperty("categoryName")]
        public string CategoryName
        {
            get { return _categoryName; }
            set
            {
                _categoryName = value;
                NotifyOfPropertyChange(() => CategoryName);
            }
        }


        /// <summary>
        /// 商品分类全路径
        /// </summary>
        public string CategoryFullName { get; set; }

        /// <summary>
        /// 仓库进销存数量
        /// </summary>,
        /// 

        [JsonProperty("warehouseInventoryQuantity")]
        public decimal WarehouseInventoryQuantity { get; set; }

        private decimal? _nowQuantity;
        /// <summary>
        /// 近期当前库存数量
        /// </summary>,
        /// 

        [JsonProperty("currentQuantity")]
        public decimal? NowQuantity
        {
            get { return _nowQuantity; }
            set
            {
                _nowQuantity = value;
                NotifyOfPropertyChange(() => NowQuantity);
                // WarningFlag depends on NowQuantity through WarehouseProdStatus, so bindings on
                // it are refreshed here; the LowerQuantity and UpperQuantity setters raise only
                // their own notification.
                NotifyOfPropertyChange(() => WarningFlag);
            }
        }

        private decimal? _orderPrice;
        /// <summary>
        /// 采购价
        /// </summary>,
        /// 

        [JsonProperty("orderPrice")]
        public decimal? OrderPrice
        {
            get { return _orderPrice; }
            set
            {
                _orderPrice = value;
                NotifyOfPropertyChange(() => OrderPrice);
            }
        }

        private decimal? _salePrice;
        /// <summary>
        /// 销售价
        /// </summary>,
        /// 

        [JsonProperty("salePrice")]
        public decimal? SalePrice
        {
            get { return _salePrice; }
            set
            {
                _salePrice = value;
                NotifyOfPropertyChange(() => SalePrice);
            }
        }

        private decimal? _upperQuantity;
        /// <summary>
        /// 库存上限
        /// </summary>,
        /// 

        [JsonProperty("maxQuantity")]
        public decimal? UpperQuantity
        {
            get { return _upperQuantity; }
            set
            {
                _upperQuantity = value;
                NotifyOfPropertyChange(() => UpperQuantity);
            }
        }

        private decimal? _lowerQuantity;
        /// <summary>
        /// 库存下限
        /// </summary>,
        /// 

        [JsonProperty("minQuantity")]
        public decimal? LowerQuantity
        {
            get { return _lowerQuantity; }
            set
            {
                _lowerQuantity = value;
                NotifyOfPropertyChange(() => LowerQuantity);
            }
        }

        private decimal? _referenceprice;
        /// <summary>
        /// 参考价格
        /// </summary>
        /// 

        [JsonProperty("referencePrice")]
        public decimal? ReferencePrice
        {
            get { return _referenceprice; }
            set
            {
                _referenceprice = value;
                NotifyOfPropertyChange(() => ReferencePrice);
            }
        }


        private string _proBarcode;
        [JsonProperty("proBarCode")]
        public string ProBarcode
        {
            get { return _proBarcode; }
            set
            {
                _proBarcode = value;
                NotifyOfPropertyChange(() => ProBarcode);
            }
        }

        

        /// <summary>
        /// 成本价
        /// </summary>,
        /// 

        [JsonProperty("avgInPrice")]
        public decimal? AvgInPrice { get; set; }

        
        [JsonProperty("imageCount")]
        public int ImageCount { get; set; }

        private ObservableCollection<ImageInfo> _imageInfos;

        [JsonProperty("images")]
        public ObservableCollection<ImageInfo> ImageInfos
        {
            get { return _imageInfos; }
            set
            {
                _imageInfos = value;
                // Rebuilds the UI collection from the new value through the UIImageInfos setter,
                // which raises the UIImageInfos notification; no notification is raised for
                // ImageInfos itself.
                UIImageInfos = _imageInfos.ToObservableCollection();
            }

        }
        private ObservableCollection<ImageInfo> _uiImageInfos;
        public ObservableCollection<ImageInfo> UIImageInfos
        {
            // On the first read with no UI collection, a new empty collection is assigned to
            // ImageInfos, whose setter sets UIImageInfos from it, and then the field is
            // overwritten with that same new collection, so afterwards ImageInfos and UIImageInfos
            // refer to one instance.
            get { return _uiImageInfos ?? (_uiImageInfos = ImageInfos = new ObservableCollection<ImageInfo>()); }
            set
            {
                _uiImageInfos = value;
                NotifyOfPropertyChange(() => UIImageInfos);
            }
        }

        private string _remarks;
        [JsonProperty("remarks")]
        public string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }
        private string _warehouseRemarks;

        public string WarehouseRemarks
        {
            get { return _warehouseRemarks; }
            set { _warehouseRemarks = value; NotifyOfPropertyChange(() => WarehouseRemarks); }
        }

        private Status _status = Status.Normal;
        /// <summary>
        /// 状态（普通/已回收）
        /// </summary>
        public Status Status
        {
            get { return _status; }
            set
            {
                _status = value;
                NotifyOfPropertyChange(() => Status);
            }
        }

        private decimal? _originalQuantity;
        /// <summary>
        /// 期初数量
        /// </summary>
        public decimal? OriginalQuantity
        {
            get { return _originalQuantity; }
            set
            {
                _originalQuantity = value;
                NotifyOfPropertyChange(() => OriginalQuantity);
            }
        }

        private decimal? _originalUnitPrice;
        /// <summary>
        /// 期初单价
        /// </summary>
        public decimal? OriginalUnitPrice
        {
            get { return _originalUnitPrice; }
            set
            {
                _originalUnitPrice = value;
                NotifyOfPropertyChange(() => OriginalUnitPrice);
            }
        }

        private string _aBCCategory;
        /// <summary>
        /// ABC分类
        /// </summary>
        public string ABCCategory
        {
            get { return _aBCCategory; }
            set
            {
                _aBCCategory = value;
                NotifyOfPropertyChange(() => ABCCategory);
            }
        }

        private string _categorysingleName;
        /// <summary>
        /// 分类名称（不含上级）
        /// </summary>
        public string CategorysingleName
        {
            get { return _categorysingleName; }
            set
            {
                _categorysingleName = value;
                NotifyOfPropertyChange(() => CategorysingleName);
            }
        }

        private System.Collections.Generic.IList<PhotoInfoOfProd> _photos;
        /// <summary>
        /// 图片; never null, the getter creates an empty list on first read
        /// </summary>
        public System.Collections.Generic.IList<PhotoInfoOfProd> Photos
        {
            // Assigning null is accepted; the next read then stores and returns a new empty list,
            // and that lazy creation raises no notification.
            get { return _photos ?? (_photos = new System.Collections.Generic.List<PhotoInfoOfProd>()); }
            set
            {
                _photos = value;
                NotifyOfPropertyChange(() => Photos);
            }
        }

        public virtual bool WarningFlag
        {
            // True for every status other than Normal, including NegativeStock; the check compares
            // the text returned for the status key with the text LanguageReader gives for
            // "Normal".
            get { return WarehouseProdStatus != LanguageReader.GetValue("Normal"); }
        }

        public virtual string WarehouseProdStatus
        {
            get
            {
                // Nullable comparison: a null NowQuantity makes this false, so only a known
                // negative quantity gives NegativeStock, and it wins before any limit is checked.
                if (0 > NowQuantity) return LanguageReader.GetValue("NegativeStock");
                // Lifted comparisons with a null side are false, so a null LowerQuantity fails the
                // first clause unless NowQuantity is null; a null NowQuantity always ends as
                // Normal. E.g. Now 12, Lower 2, Upper 10 passes the first clause, fails the second
                // and goes on to the upper check.
                if ((NowQuantity == null || LowerQuantity <= NowQuantity) &&
                    (UpperQuantity == null || NowQuantity <= UpperQuantity))
                    return LanguageReader.GetValue("Normal");
                // E.g. Now 12 with Upper 10 gives OverWarehouseLimit; a set upper limit is tested
                // before the lower one.
                if (UpperQuantity != null && NowQuantity > UpperQuantity)
                    return LanguageReader.GetValue("OverWarehouseLimit");
                // E.g. Now 1 with Lower 2 gives LowerWarehouseLimit.
                if (LowerQuantity != null && NowQuantity < LowerQuantity)
                    return LanguageReader.GetValue("LowerWarehouseLimit");
                // Reached when NowQuantity is null with UpperQuantity set, or when only a null
                // LowerQuantity failed the first test, e.g. Now 5, Lower null, Upper 10, which
                // still yields Normal.
                return LanguageReader.GetValue("Normal");
            }

        }

        private bool _isIgnoreRemind;
        public bool IsIgnoreRemind
        {
            get { return _isIgnoreRemind; }
            set
            {
                _isIgnoreRemind = value;
                NotifyOfPropertyChange(() => IsIgnoreRemind);
            }
        }

        private bool _isBillSelected;
        /// <summary>
        /// 单据是否已选该货品
        /// </summary>
        [JsonIgnore]
        public bool IsBillSelected
        {
            get { return _isBillSelected; }
            set
            {
                _isBillSelected = value;
                NotifyOfPropertyChange(() => IsBillSelected);
            }
        }
        #region ProdInfo
        private int? _disableFlag;

        [JsonProperty("diasbleFlag")]
        public int? DisableFlag
        {
            get { return _disableFlag; }
            set
            {
                _disableFlag = value;
                // Notifies IsHidden, which is read from this value; DisableFlag itself raises no
                // notification.
                NotifyOfPropertyChange(() => IsHidden);
            }
        }

        public bool IsHidden
        {
            // Null and 0 read as visible; any other value, e.g. 1 or 2, as hidden.
            get { return DisableFlag != null && DisableFlag.Value != 0; }
            set
            {
                // Writes 1 or 0 through DisableFlag so the IsHidden notification fires; writing
                // false replaces a null flag with 0.
                DisableFlag = value ? 1 : 0;
            }
        }

        #endregion

        private ProdCategoryInfo _categoryInfo;
        public virtual ProdCategoryInfo CategoryInfo
        {
            get
            {
                // With nothing stored, each read builds a new default category from CatCode, so
                // "other" when empty, and the "Other2" text; it isn't kept, so edits to the
                // returned object are lost and two reads give different instances.
                return this._categoryInfo ??
                       new ProdCategoryInfo { CatCode = CatCode, CategoryName = LanguageReader.GetValue("Other2") };
            }
            set
            {
                _categoryInfo = value;
                NotifyOfPropertyChange(() => CategoryInfo);
            }
        }


        /// <summary>
        /// isNoUnit is not used; only the unit's ParamName is taken, or null when no unit is given.
        /// The product starts with no suppliers: an empty SupplierNos, which the supplier code reads as it is.
        /// </summary>
        public static ProdInfo New(CommonParam unit, bool isNoUnit = false)
        {
            var result = new ProdInfo
            {
                Unit = unit != null ? unit.ParamName : null,
                SupplierNos = string.Empty,
            };
            return result;
        }
        public virtual ProdInfo Copy()
        {
            // Starts from New, so SupplierNos is empty rather than copied from the source; members
            // not listed, such as ProdCustomNo, prices other than ReferencePrice, stock
            // quantities, images, status and the supplier sharing codes, keep their defaults.
            var result = New(null, true);
            result.ReferencePrice = ReferencePrice;
            // Copies the effective code: the copy is never shared, so for a shared source the
            // supplier's product code becomes the copy's ProdNo.
            result.UsingProdNo = UsingProdNo;
            result.ProdName = ProdName;
            result.Unit = Unit;
            result.DescItem = DescItem;
            result.Remarks = Remarks;
            // Shares the source's category object; if the source had none, the fallback object
            // built by the getter is stored in the copy.
            result.CategoryInfo = CategoryInfo;
            result.CategoryName = CategoryName;
            // Copies the read value, so an empty source category code is stored as "other" in the
            // copy.
            result.CatCode = CatCode;
            result.LowerQuantity = LowerQuantity;
            result.UpperQuantity = UpperQuantity;
            result.WarehouseRemarks = WarehouseRemarks;
            return result;
        }

        /// <summary>
        /// Unlike Copy, this includes ProdCustomNo, but it leaves out ReferencePrice, remarks,
        /// category and stock limits.
        /// </summary>
        public virtual ProdInfo CopyPart()
        {
            var result = New(null, true);
            result.UsingProdNo = UsingProdNo;
            result.ProdName = ProdName;
            result.ProdCustomNo = ProdCustomNo;
            result.Unit = Unit;
            result.DescItem = DescItem;
            return result;
        }

        /// <summary>
        /// Builds a product from a bill line without New, so SupplierNos stays null and no product
        /// code is set; the line's UnitPrice becomes ReferencePrice. A null info throws
        /// NullReferenceException.
        /// </summary>
        public static ProdInfo Copy(ProdInfoOfBill info)
        {
            return new ProdInfo
            {
                ProdName = info.ProdName,
                Unit = info.Unit,
                DescItem = info.DescItem,
                ProdCustomNo = info.ProdCustomNo,//商品展示代码
                ReferencePrice = info.UnitPrice,//参考价格
            };
        }
        public bool NeedSave { get; set; }
        #endregion


        #region ShareByRENLALIX

        /// <summary>
        /// Empty override of the base hook; nothing is reset here, the image collections included.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        [JsonProperty("brand")]
        public string Brand
        {
            get { return _brand; }
            set
            {
                _brand = value;
                NotifyOfPropertyChange(() => Brand);
            }
        }

        [JsonProperty("produceModel")]
        public string ProduceModel
        {
            get { return _produceModel; }
            set
            {
                _produceModel = value;
                NotifyOfPropertyChange(() => ProduceModel);
            }
        }

        /// <summary>
        /// True when any of the three supplier fields is non-empty by IsNotNullOrEmpty; this
        /// switches UsingProdNo to the supplier's product code and makes its setter ignore writes.
        /// </summary>
        public bool IsSharedBySupplier { get { return InterchangeUserCode.IsNotNullOrEmpty() || InterchangeUserProductDisplayCode.IsNotNullOrEmpty() || InterchangeUserProductCode.IsNotNullOrEmpty(); } }
        /// <summary>
        /// The three supplier fields are plain auto-properties with no notification, so bindings on
        /// UsingProdNo and IsSharedBySupplier are not refreshed when these change.
        /// </summary>
        [JsonProperty("supplierCode")]
        public string InterchangeUserCode { get; set; }
        [JsonProperty("supplierProdDisplayCode")]
        public string InterchangeUserProductDisplayCode { get; set; }
        [JsonProperty("supplierProductCode")]
        public string InterchangeUserProductCode { get; set; }
        private string _brand;
        private string _produceModel;
        private string _specGroup;

        [JsonProperty("specGroup")]
        public string SpecGroup
        {
            get { return _specGroup; }
            set
            {
                _specGroup = value;
                // Notifies IsSpecData, which is derived from this value; SpecGroup itself raises
                // no notification.
                NotifyOfPropertyChange(()=>IsSpecData);
            }
        }

        public bool IsSpecData
        {
            // True when SpecGroup is non-empty by IsNotNullOrEmpty.
            get { return SpecGroup.IsNotNullOrEmpty(); }
        }
        #endregion

    }

    /// <summary>
    /// Redeclares ProdCustomNo, ProdName, Unit and DescItem with their own fields and JSON names,
    /// hiding the base members. Code holding the object as ProdInfo, including Copy and CopyPart,
    /// reads the base members, which these setters leave untouched.
    /// </summary>
    public class ProdOfEnterOutWarehouse : ProdInfo
    {
        private string _prodcustomno;
        [JsonProperty("prodNo")]
        public string ProdCustomNo
        {
            get { return _prodcustomno; }
            set
            {
                _prodcustomno = value;
                NotifyOfPropertyChange(() => ProdCustomNo);
            }
        }

        private string _prodname;
        [JsonProperty("prodName")]
        public string ProdName
        {
            get { return _prodname; }
            set
            {
                _prodname = value;
                NotifyOfPropertyChange(() => ProdName);
            }
        }
        private string _unit;
        [JsonProperty("prodUnit")]
        public string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                NotifyOfPropertyChange(() => Unit);
            }
        }
        private string _descitem;
        [JsonProperty("prodDescItem")]
        public string DescItem
        {
            get { return _descitem; }
            set
            {
                _descitem = value;
                NotifyOfPropertyChange(() => DescItem);
            }
        }
    }
}
