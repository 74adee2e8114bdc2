/*
 * Declares the JSON responses for a customer's contact records and shared products, and the
 * CustomerInfo entity that customer views bind to. CustomerInfo mixes server fields, bound through
 * JsonProperty names, with display properties computed from them: IsHidden from DisableFlag,
 * AddressInfosText from AddressInfos, and BindIcon and BindTip from BindTwoWay. AddressInfos and
 * UIAddressInfos share state. Assigning AddressInfos also replaces UIAddressInfos, and reading
 * UIAddressInfos before either has been set creates one empty collection that both then hold.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.SystemAdminParam;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 供应商联系记录列表
    /// </summary>
    public class QuabevoCustomerContactRecordListResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("count")]
        public int Count
        { get; set; }

        [JsonProperty("data")]
        public IList<ContactRecordInfo> Infos
        { get; set; }
    }

    /// <summary>
    /// 供应商联系记录详细
    /// </summary>
    public class QuabevoCustomerContactRecordDetailResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("data")]
        public ContactRecordInfo Info
        { get; set; }
    }

    /// <summary>
    /// 供应商共享产品响应
    /// </summary>
    public class QuabevoCustomerSharedProdResponse : QuabevoResponseInfoBase
    {
        [JsonProperty("count")]
        public int Count
        { get; set; }

        [JsonProperty("data")]
        public IList<SharedProdInfo> Infos
        { get; set; }
    }

    /// <summary>
    /// 供应商的信息
    /// </summary>
    public class CustomerInfo : NotifyEntity, ICacheEntity
    {
        public CustomerInfo()
        {
        }

        private bool _isReferenced;

        /// <summary>
        /// 被使用则不可以修改编码，否则编码修改后会导致客户订单里查不供应商信息的问题
        /// </summary>
        [JsonProperty("inService")]
        public bool IsReferenced
        {
            get { return _isReferenced; }
            set { _isReferenced = value; NotifyOfPropertyChange(() => IsReferenced); }
        }

        /// <summary>
        /// Starts as an empty list, so it is non-null unless null is assigned; it has no
        /// JsonProperty, so Json.NET uses the property name.
        /// </summary>
        private IList<CustomerContacterInfo> _contacterInfos = new List<CustomerContacterInfo>();

        /// <summary>
        /// 客户联系人
        /// </summary>
        public IList<CustomerContacterInfo> ContacterInfos
        {
            get { return _contacterInfos; }
            set { _contacterInfos = value; NotifyOfPropertyChange(() => ContacterInfos); }
        }

        private string _customerNo;

        /// <summary>
        /// 供应商编号
        /// </summary>
        [JsonProperty("customerNo")]
        public string CustomerNo
        {
            get { return _customerNo; }
            set { _customerNo = value; NotifyOfPropertyChange(() => CustomerNo); }
        }

        private string _customerName;

        /// <summary>
        /// 供应商名
        /// </summary>
        [JsonProperty("customerName")]
        public string CustomerName
        {
            get { return _customerName; }
            set { _customerName = value; NotifyOfPropertyChange(() => CustomerName); }
        }

        private string _contacterName;

        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty("contacterName")]
        public string ContacterName
        {
            get { return _contacterName; }
            set { _contacterName = value; NotifyOfPropertyChange(() => ContacterName); }
        }

        private string _contacterTelNo;

        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty("telNo")]
        public string ContacterTelNo
        {
            get { return _contacterTelNo; }
            set { _contacterTelNo = value; NotifyOfPropertyChange(() => ContacterTelNo); }
        }

        /// <summary>
        /// These overrides of base properties only add lowercase JSON names; as auto-properties
        /// they raise no change notification.
        /// </summary>
        [JsonProperty("propValue1")]
        public override string PropValue1
        { get; set; }

        [JsonProperty("propValue2")]
        public override string PropValue2
        { get; set; }

        [JsonProperty("propValue3")]
        public override string PropValue3
        { get; set; }
        [JsonProperty("propValue4")]
        public override string PropValue4
        { get; set; }

        [JsonProperty("propValue5")]
        public override string PropValue5
        { get; set; }

        private string _remarks;

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remarks")]
        public string Remarks
        {
            get { return _remarks; }
            set { _remarks = value; NotifyOfPropertyChange(() => Remarks); }
        }

        /// <summary>
        /// No JsonProperty, so Json.NET reads and writes it as SalerName.
        /// </summary>
        private string _salerName;

        /// <summary>
        /// 负责人（绑定时）
        /// </summary>
        public string SalerName
        {
            get { return _salerName; }
            set { _salerName = value; NotifyOfPropertyChange(() => SalerName); }
        }

        /// <summary>
        /// 可见联系人数量
        /// </summary>
        [JsonProperty("visableSubAccountCount")]
        public int VisableRangeCount
        { get; set; }

        /// <summary>
        /// 联系记录数量
        /// </summary>
        [JsonProperty("contactRecordCount")]
        public int ContactRecordCount
        { get; set; }

        /// <summary>
        /// 下次联系时间
        /// </summary>
        [JsonProperty("nextContactTime")]
        public DateTime? NextContactTime
        { get; set; }

        /// <summary>
        /// Integer flag as sent by the server; IsHidden is its bool view.
        /// </summary>
        private int? _disableFlag;

        /// <summary>
        /// 是否隐藏的标志
        /// </summary>
        [JsonProperty("disableFlag")]
        public int? DisableFlag
        {
            get { return _disableFlag; }
            // Notifies IsHidden, which views bind to; no notification is raised for DisableFlag
            // itself.
            set { _disableFlag = value; this.NotifyOfPropertyChange(() => IsHidden); }
        }

        /// <summary>
        /// 是否隐藏
        /// </summary>
        public bool IsHidden
        {
            // Null and 0 mean visible and any other value means hidden, so 2 gives true; the
            // setter writes back only 1 or 0.
            get { return DisableFlag != null && DisableFlag.Value != 0; }
            set { DisableFlag = value ? 1 : 0; }
        }

        #region 地址

        /// <summary>
        /// 供应商地址汇总文本
        /// </summary>
        public string AddressInfosText
        {
            get
            {
                var stringBuilder = new StringBuilder();

                // Null when the JSON had no customerAddressList and UIAddressInfos has not been
                // read yet; the text is then empty.
                if (AddressInfos != null)
                {
                    for (var i = 0; i < AddressInfos.Count; i++)
                    {
                        var item = AddressInfos[i];
                        // Only addresses with province, city and street all filled are printed, as
                        // "province city street". For example, two complete addresses give two
                        // lines joined by CRLF. The separator is chosen by index, so it is added
                        // after every printed item except the one at the list's last index.
                        if (item.ProvinceText.IsNotNullOrEmpty() && item.CityText.IsNotNullOrEmpty() &&
                            item.AddressText.IsNotNullOrEmpty())
                        {
                            stringBuilder.Append(string.Format("{0} {1} {2}", item.ProvinceText, item.CityText, item.AddressText));
                            if (i < AddressInfos.Count - 1)
                            {
                                stringBuilder.Append("\r\n");
                            }
                        }
                    }
                }

                return stringBuilder.ToString();
            }
        }

        private ObservableCollection<CustomerAddress> _addressInfos;
        /// <summary>
        /// 供应商地址信息列表
        /// </summary>
        [JsonProperty("customerAddressList")]
        public ObservableCollection<CustomerAddress> AddressInfos
        {
            get
            {
                return _addressInfos;
            }
            set
            {
                // Raises no notification for AddressInfos itself; UIAddressInfos is rebuilt from
                // the new value through ToObservableCollection, and its setter notifies the view.
                _addressInfos = value;
                UIAddressInfos = _addressInfos.ToObservableCollection();
            }
        }

        private ObservableCollection<CustomerAddress> _uiAddressInfos;

        /// <summary>
        /// 界面使用
        /// </summary>
        public ObservableCollection<CustomerAddress> UIAddressInfos
        {
            get
            {
                // Lazy start. The inner assignment runs the AddressInfos setter, which sets
                // _uiAddressInfos from the new collection. The outer assignment then stores the
                // value of that assignment, the new collection itself, so both properties end up
                // holding the same empty instance.
                return _uiAddressInfos ?? (_uiAddressInfos = AddressInfos = new ObservableCollection<CustomerAddress>());
            }
            set
            {
                _uiAddressInfos = value;
                this.NotifyOfPropertyChange(() => UIAddressInfos);
            }
        }

        #endregion

        /// <summary>
        /// QuabevoERP系统中的客户账号
        /// </summary>
        [JsonProperty("customerLoginName")]
        public string QuabevoAccount
        { get; set; }

        private int _sharedProdCount;
        /// <summary>
        /// 共享的产品数量
        /// </summary>
        [JsonProperty("shareProdNum")]
        public int SharedProdCount
        {
            get { return _sharedProdCount; }
            set { _sharedProdCount = value; this.NotifyOfPropertyChange(() => SharedProdCount); }
        }

        /// <summary>
        /// 绑定方式
        /// </summary>
        [JsonProperty("twoWayBindFlag")]
        public BindTwoWay BindTwoWay
        {
            // Auto-property: BindIcon and BindTip are derived from it but get no change
            // notification when it is set.
            get;
            set;
        }

        /// <summary>
        /// 绑定方式Icon
        /// </summary>
        public string BindIcon
        {
            get
            {
                // Any value other than OneWay or TwoWay shows the bindNone icon.
                switch (BindTwoWay)
                {
                    case BindTwoWay.OneWay:
                        // Pack URIs load the icon from the resources of the Quabevo.Special.Theme
                        // assembly.
                        return string.Format("pack://application:,,,/{0};Component/Resources/Icons/OrderOnline/{1}.png", "Quabevo.Special.Theme", "bindOneWay");
                    case BindTwoWay.TwoWay:
                        return string.Format("pack://application:,,,/{0};Component/Resources/Icons/OrderOnline/{1}.png", "Quabevo.Special.Theme", "bindTwoWay");
                    default:
                        return string.Format("pack://application:,,,/{0};Component/Resources/Icons/OrderOnline/{1}.png", "Quabevo.Special.Theme", "bindNone");
                }
            }
        }

        /// <summary>
        /// 绑定方式Tip
        /// </summary>
        public string BindTip
        {
            get
            {
                // Tip texts come from the language resources; the default case covers every value
                // except OneWay and TwoWay.
                switch (BindTwoWay)
                {
                    case BindTwoWay.OneWay:
                        return LanguageReader.GetValue("CustomerBindOneWayTip");
                    case BindTwoWay.TwoWay:
                        return LanguageReader.GetValue("CustomerBindTwoWayTip");
                    default:
                        return LanguageReader.GetValue("CustomerBindNoneTip");
                }
            }
        }

        /// <summary>
        /// No observable collections to reset; AddressInfos and UIAddressInfos are left as they
        /// are.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
