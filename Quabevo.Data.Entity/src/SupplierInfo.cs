/*
 * Holds one supplier for both JSON exchange and WPF data binding. Properties with a JsonProperty
 * name are filled from, or written to, JSON payloads, and most setters raise a change notification
 * through NotifyEntity so bound views refresh. A few values are derived rather than stored:
 * IsHidden reads and writes DisableFlag, HandlerName forwards to PurchaserName, HasDetailInfo
 * tests Remarks, and BindIcon and BindTip choose an icon path and a localized tip from BindTwoWay.
 * AvailableProds is created on first read, and InitGroupInfo supplies a fallback group before a
 * supplier is listed.
 */
using System.Collections.Generic;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity.Warehouse;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 供应商信息。
    /// </summary>
    public class SupplierInfo : NotifyEntity, ICacheEntity
    {
        /// <summary>
        /// The JSON name inService fills IsReferenced. Like every notifying setter in this class,
        /// it assigns and notifies without checking whether the value changed.
        /// </summary>
        [JsonProperty(PropertyName = "inService")]
        public bool IsReferenced
        {
            get { return _isReferenced; }
            set
            {
                _isReferenced = value;
                this.NotifyOfPropertyChange(() => IsReferenced);
            }
        }

        [JsonProperty(PropertyName = "userId")]
        public string UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                this.NotifyOfPropertyChange(() => UserId);
            }
        }

        public string MemberId
        {
            get { return _memberId; }
            set
            {
                _memberId = value;
                this.NotifyOfPropertyChange(() => MemberId);
            }
        }

        /// <summary>
        /// The JSON code is the supplier number. QuabevoSupplierInfoComparer uses it alone for
        /// equality and hashing, so two instances with the same code count as one in sets or
        /// Distinct with that comparer.
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public string SupplierNo
        {
            get { return _supplierno; }
            set
            {
                _supplierno = value;
                this.NotifyOfPropertyChange(() => SupplierNo);
            }
        }

        [JsonProperty(PropertyName = "name")]
        public string SupplierName
        {
            get { return _suppliername; }
            set
            {
                _suppliername = value;
                this.NotifyOfPropertyChange(() => SupplierName);
            }
        }

        private string _bankAccount;
        /// <summary>
        /// 开户账号
        /// </summary>
        public string BankAccount
        {
            get { return _bankAccount; }
            set
            {
                _bankAccount = value;
                this.NotifyOfPropertyChange(() => BankAccount);
            }
        }

        private string _openingBank;
        /// <summary>
        /// 开户银行
        /// </summary>
        public string OpeningBank
        {
            get { return _openingBank; }
            set
            {
                _openingBank = value;
                this.NotifyOfPropertyChange(() => OpeningBank);
            }
        }

        private string _supplierCustomNo;
        /// <summary>
        /// 供应商自定义编号
        /// </summary>
        public string SupplierCustomNo
        {
            get { return _supplierCustomNo; }
            set
            {
                _supplierCustomNo = value;
                this.NotifyOfPropertyChange(() => SupplierCustomNo);
            }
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
                this.NotifyOfPropertyChange(() => IsContracted);
            }
        }

        /// <summary>
        /// Remarks also drives HasDetailInfo.
        /// </summary>
        [JsonProperty(PropertyName = "remarks")]
        public string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                this.NotifyOfPropertyChange(() => Remarks);
            }
        }

        public string PurchaserName
        {
            get { return _purchaserName; }
            set
            {
                _purchaserName = value;
                this.NotifyOfPropertyChange(() => PurchaserName);
            }
        }

        [JsonProperty(PropertyName = "contacterName")]
        public string ContacterName
        {
            get { return _contacterName; }
            set
            {
                _contacterName = value;
                this.NotifyOfPropertyChange(() => ContacterName);
            }
        }

        /// <summary>
        /// The JSON mobile fills ContacterTelNo. It is separate from Mobie, which carries no
        /// JsonProperty attribute.
        /// </summary>
        [JsonProperty(PropertyName = "mobile")]
        public string ContacterTelNo
        {
            get { return _contacterTelNo; }
            set
            {
                _contacterTelNo = value;
                this.NotifyOfPropertyChange(() => ContacterTelNo);
            }
        }

        [JsonProperty(PropertyName = "email")]
        public string ContacterEmail 
        {
            get { return _cntacterEmail; }
            set
            {
                _cntacterEmail = value;
                this.NotifyOfPropertyChange(() => ContacterEmail);
            }
        }

        /// <summary>
        /// Plain auto-properties such as this one, VisableRangeCount and UserName raise no change
        /// notification, so later assignments are not pushed to bound views.
        /// </summary>
        [JsonProperty(PropertyName = "prodCount")]
        public int AvailableProdsCount { get; set; }

        [JsonProperty(PropertyName = "visableSubAccountCount")]
        public int VisableRangeCount { get; set; }

        /// <summary>
        /// The setter raises the notification for IsHidden, the value derived from this flag.
        /// </summary>
        [JsonProperty(PropertyName = "disableFlag")]
        public int? DisableFlag
        {
            get { return _disableFlag; }
            set
            {
                _disableFlag = value;
                this.NotifyOfPropertyChange(() => IsHidden);
            }
        }

        public bool IsHidden
        {
            get
            {
                // Null or 0 reads as false, and any other value reads as true. For example, a flag
                // of 2 counts as hidden.
                return DisableFlag.HasValue ? (DisableFlag.Value == 0 ? false : true) : false;
            }
            set
            {
                // True is written as 1 and false as 0, so setting IsHidden never leaves the flag
                // null. The DisableFlag setter then raises the IsHidden notification.
                DisableFlag = value ? 1 : 0;
            }
        }
        /// <summary>
        /// Returns a new instance with defaults: Status is Normal, UIComSite is an empty list and
        /// everything else is unset.
        /// </summary>
        public static SupplierInfo New()
        {
            return new SupplierInfo();

        }
 
        public virtual SupplierInfo Clone()
        {
            // Copies only the number and the name. Contacts, products, group, flags and all other
            // fields start at their defaults. The copy still equals the original under
            // QuabevoSupplierInfoComparer, because that comparer looks only at SupplierNo.
            var result = new SupplierInfo
                             {
                                 SupplierNo = this.SupplierNo,
                                 SupplierName = this.SupplierName
                             };

            return result;
        }

        public bool IsOnMic
        {
            get { return _isOnMic; }
            set 
            { 
                _isOnMic = value;
                NotifyOfPropertyChange(()=>IsOnMic);
            }
        }

        public string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// Held as one string, independent of the AvailableProds list; setting one does not touch
        /// the other.
        /// </summary>
        public string SupplyProds
        {
            get { return _supplyprods; }
            set
            {
                _supplyprods = value;
                 NotifyOfPropertyChange(()=> SupplyProds);
            }
        }

        /// <summary>
        /// 单据是否勾选
        /// </summary>
        public bool IsBillSelected
        {
            get { return _isBillSelected; }
            set
            {
                _isBillSelected = value;
                NotifyOfPropertyChange(() => IsBillSelected);
            }
        }

        /// <summary>
        /// 最近单据时间: the latest UpdatedTime of the supplier's bills (read by GetSupplierInfosList), null without bills
        /// </summary>
        [JsonIgnore]
        public System.DateTime? LastBillTime { get; set; }

        /// <summary>
        /// 分组; a supplier without a group is shown under the "other" group
        /// </summary>
        [JsonIgnore]
        public SupplierGroupInfo GroupInfo { get; set; }

        /// <summary>
        /// Puts a supplier that has no group into the "other" group before it is listed.
        /// </summary>
        public void InitGroupInfo()
        {
            // Fills only a missing group, so later calls keep whatever group is already set.
            // GROUP_CODE and GroupName are not touched.
            if (GroupInfo == null)
            {
                GroupInfo = new SupplierGroupInfo { GroupCode = "other", GroupName = "其他" };
            }
        }

        public List<ProdInfo> AvailableProds
        {
            get
            {
                // The first read creates and stores an empty list, so this getter never returns
                // null. That creation raises no notification, and assigning null just makes the
                // next read create a new list.
                return this._availableProds ?? (this._availableProds = new List<ProdInfo>());
            }
            set
            {
                this._availableProds = value;
                this.NotifyOfPropertyChange(() => this.AvailableProds);
            }
        }

        public virtual IList<ContacterInfo> ContacterInfos
        {
            get
            {
                // Unlike AvailableProds there is no lazy default, so this stays null until
                // something assigns it.
                return _contacterInfos;
            }
            set
            {
                _contacterInfos = value;
                this.NotifyOfPropertyChange(() => ContacterInfos);
            }
        }

        public bool HasDetailInfo
        {
            get
            {
                // Computed on each read: it is false for null or empty Remarks and true otherwise,
                // so a single space counts as detail.
                return !string.IsNullOrEmpty(Remarks);
            }
        }

        /// <summary>
        /// Every instance starts as Normal, including objects built by New and Clone.
        /// </summary>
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
                this.NotifyOfPropertyChange(() => Status);
            }
        }

        /// <summary>
        /// 经办人: another name for PurchaserName
        /// </summary>
        [JsonIgnore]
        public string HandlerName
        {
            get { return PurchaserName; }
            // Writing HandlerName goes through the PurchaserName setter, so the notification
            // raised names PurchaserName, not HandlerName.
            set { PurchaserName = value; }
        }

        /// <summary>
        /// GROUP_CODE and GroupName are plain strings kept apart from GroupInfo; nothing in this
        /// class keeps them in step.
        /// </summary>
        private string _groupCode;
        /// <summary>
        /// 分组编码
        /// </summary>
        public string GROUP_CODE
        {
            get { return _groupCode; }
            set
            {
                _groupCode = value;
                this.NotifyOfPropertyChange(() => GROUP_CODE);
            }
        }

        private string _groupName;
        /// <summary>
        /// 分组名称
        /// </summary>
        public string GroupName
        {
            get { return _groupName; }
            set
            {
                _groupName = value;
                this.NotifyOfPropertyChange(() => GroupName);
            }
        }

        private string _mobie;
        /// <summary>
        /// 主联系人手机
        /// </summary>
        public string Mobie
        {
            get { return _mobie; }
            set
            {
                _mobie = value;
                this.NotifyOfPropertyChange(() => Mobie);
            }
        }

        private string _comTelCountryNo;
        /// <summary>
        /// 主联系人电话区号
        /// </summary>
        public string ComTelCountryNo
        {
            get { return _comTelCountryNo; }
            set
            {
                _comTelCountryNo = value;
                this.NotifyOfPropertyChange(() => ComTelCountryNo);
            }
        }

        private string _comTelNo;
        /// <summary>
        /// 主联系人电话
        /// </summary>
        public string ComTelNo
        {
            get { return _comTelNo; }
            set
            {
                _comTelNo = value;
                this.NotifyOfPropertyChange(() => ComTelNo);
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
                this.NotifyOfPropertyChange(() => ABCCategory);
            }
        }

        private string _formatAddress;
        /// <summary>
        /// 所在地区
        /// </summary>
        public string FormatAddress
        {
            get { return _formatAddress; }
            set
            {
                _formatAddress = value;
                this.NotifyOfPropertyChange(() => FormatAddress);
            }
        }

        private string _businessAddress;
        /// <summary>
        /// 经营地址
        /// </summary>
        public string BusinessAddress
        {
            get { return _businessAddress; }
            set
            {
                _businessAddress = value;
                this.NotifyOfPropertyChange(() => BusinessAddress);
            }
        }

        private string _businessModeText;
        /// <summary>
        /// 经营模式
        /// </summary>
        public string BusinessModeText
        {
            get { return _businessModeText; }
            set
            {
                _businessModeText = value;
                this.NotifyOfPropertyChange(() => BusinessModeText);
            }
        }

        private string _registeredCapital;
        /// <summary>
        /// 注册资本
        /// </summary>
        public string RegisteredCapital
        {
            get { return _registeredCapital; }
            set
            {
                _registeredCapital = value;
                this.NotifyOfPropertyChange(() => RegisteredCapital);
            }
        }

        private string _registeredCapitalUnitText;
        /// <summary>
        /// 注册资本单位
        /// </summary>
        public string RegisteredCapitalUnitText
        {
            get { return _registeredCapitalUnitText; }
            set
            {
                _registeredCapitalUnitText = value;
                this.NotifyOfPropertyChange(() => RegisteredCapitalUnitText);
            }
        }

        private string _registeredCapitalCurrencyText;
        /// <summary>
        /// 注册资本币种
        /// </summary>
        public string RegisteredCapitalCurrencyText
        {
            get { return _registeredCapitalCurrencyText; }
            set
            {
                _registeredCapitalCurrencyText = value;
                this.NotifyOfPropertyChange(() => RegisteredCapitalCurrencyText);
            }
        }

        private string _comSite;
        /// <summary>
        /// 公司网址（多个以逗号分隔）
        /// </summary>
        public string ComSite
        {
            get { return _comSite; }
            set
            {
                _comSite = value;
                this.NotifyOfPropertyChange(() => ComSite);
            }
        }

        private string _provinceCode;
        /// <summary>
        /// 省份代码
        /// </summary>
        public string ProvinceCode
        {
            get { return _provinceCode; }
            set
            {
                _provinceCode = value;
                this.NotifyOfPropertyChange(() => ProvinceCode);
            }
        }

        private string _provinceText;
        /// <summary>
        /// 省份
        /// </summary>
        public string ProvinceText
        {
            get { return _provinceText; }
            set
            {
                _provinceText = value;
                this.NotifyOfPropertyChange(() => ProvinceText);
            }
        }

        private string _cityCode;
        /// <summary>
        /// 城市代码
        /// </summary>
        public string CityCode
        {
            get { return _cityCode; }
            set
            {
                _cityCode = value;
                this.NotifyOfPropertyChange(() => CityCode);
            }
        }

        private string _cityText;
        /// <summary>
        /// 城市
        /// </summary>
        public string CityText
        {
            get { return _cityText; }
            set
            {
                _cityText = value;
                this.NotifyOfPropertyChange(() => CityText);
            }
        }

        private string _rank;
        /// <summary>
        /// 供应商评级
        /// </summary>
        public string Rank
        {
            get { return _rank; }
            set
            {
                _rank = value;
                this.NotifyOfPropertyChange(() => Rank);
            }
        }

        /// <summary>
        /// 界面上编辑的公司网址
        /// </summary>
        [JsonIgnore]
        public IList<string> UIComSite { get; set; } = new List<string>();

        /// <summary>
        /// 界面上编辑的附件
        /// </summary>
        [JsonIgnore]
        public IList<AttachmentInfoOfBill> UIAttachmentInfos { get; set; }

        /// <summary>
        /// Does nothing for this type; AvailableProds and ContacterInfos are left as they are.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        /// <summary>
        /// Backing fields start at the CLR defaults (null, false, 0). A new object therefore has
        /// IsReferenced false and DisableFlag null, which reads as not hidden.
        /// </summary>
        bool _isReferenced;
        string _userId;
        string _memberId;
        string _supplierno;
        string _suppliername;
        string _remarks;
        string _purchaserName;
        string _contacterName;
        string _contacterTelNo;
        string _cntacterEmail;
        int? _disableFlag;
        bool _isOnMic;
        string _supplyprods;
        bool _isBillSelected;

        /// <summary>
        /// Stays null until AvailableProds is first read or assigned.
        /// </summary>
        List<ProdInfo> _availableProds;

        IList<ContacterInfo> _contacterInfos;

        #region 线上订货相关

        /// <summary>
        /// 供应商在Abiz系统中的账号
        /// </summary>
        [JsonProperty(PropertyName = "supplierLoginName")]
        public string QuabevoAccount { get; set; }

        /// <summary>
        /// 供应商在Abiz上的绑定类型（双方关联|单方关联|未关联）
        /// </summary>
        [JsonProperty(PropertyName = "twoWayBindFlag")]
        public BindTwoWay BindTwoWay { get; set; }

        /// <summary>
        /// 绑定状态图标
        /// </summary>
        public string BindIcon {
            get 
            {
                // Computed from BindTwoWay on each read. OneWay and TwoWay get their own pack URIs
                // into the theme assembly, and any other value falls back to the none icon.
                // BindTwoWay is an auto-property, so it raises no notification that would make
                // bound views re-read this.
                switch (this.BindTwoWay)
                {
                    case BindTwoWay.OneWay: 
                        return @"pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/bindOneWay.png";
                    case BindTwoWay.TwoWay:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/bindTwoWay.png";
                    default :
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Icons/OrderOnline/bindNone.png";
                }
            }
        }

        public string BindTip
        {
            get
            {
                // Uses the same three-way split as BindIcon and looks up the matching resource key
                // through LanguageReader on every read instead of caching the text.
                switch (this.BindTwoWay)
                {
                    case BindTwoWay.OneWay:
                        return Core.WPF.Common.LanguageEx.LanguageReader.GetValue("SupplierBindOneWayTip");
                    case BindTwoWay.TwoWay:
                        return Core.WPF.Common.LanguageEx.LanguageReader.GetValue("SupplierBindTwoWayTip");
                    default:
                        return Core.WPF.Common.LanguageEx.LanguageReader.GetValue("SupplierBindNoneTip");
                }
            }
        }

        int _sharedProdCount;

        /// <summary>
        /// 已共享商品数
        /// </summary>
        public int SharedProdCount
        {
            get { return _sharedProdCount; }
            set
            {
                _sharedProdCount = value;
                this.NotifyOfPropertyChange(() => this.SharedProdCount);
            }
        }
        #endregion
    }
}
