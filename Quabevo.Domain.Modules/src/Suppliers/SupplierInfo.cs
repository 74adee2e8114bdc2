/*
 * Models a supplier as a bindable entity whose setters each store a value and raise a change
 * notification, with helpers that derive a display address and the main contact. Qualification
 * files follow a two-list pattern. Assigning AttachmentInfos builds a separate observable
 * UIAttachmentInfos for editing, and ResetObservableCollection copies that view back into the
 * stored list. New gives an enabled supplier with empty lists. Identity is the supplier number
 * alone, in Equals and GetHashCode and in SupplierInfoComparer, so suppliers match in sets and
 * dictionaries by SupplierNo. AttachmentInfoOfSupplier is the attachment type used for these
 * files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Suppliers
{
    public class SupplierInfo : StatusEntity
    {
        #region Private Fields

        private string _telNationalNo;
        private string _telCountryNo;
        private string _telNo;
        private string _faxNationalNo;
        private string _faxCountryNo;
        private string _faxNo;
        private string _supplierNo;
        private string _supplierName;
        private string _legalRepresentative;
        private string _registeredCapital;
        /// <summary>
        /// Code and text pairs, such as this field and _registeredCapitalUnitText, are stored
        /// independently. Nothing in this class keeps a code in step with its text.
        /// </summary>
        private string _registeredCapitalUnitCode;
        private string _registeredCapitalCurrencyCode;
        private string _businessModeCode;
        private string _tariffNo;
        private string _postCode;
        private string _provinceCode;
        private string _cityCode;
        private string _businessAddress;
        /// <summary>
        /// Web addresses. New starts the list empty, and Clone leaves it null.
        /// </summary>
        private IList<string> _comSite;
        private string _supplyProds;
        private string _remarks;
        /// <summary>
        /// MainContacterInfo searches this list for the entry flagged IsMain.
        /// </summary>
        private IList<ContacterInfo> _contacterInfos;
        private string _registeredCapitalUnitText;
        private string _registeredCapitalCurrencyText;
        private string _businessModeText;
        private string _provinceText;
        private string _cityText;
        /// <summary>
        /// The group object and _groupCode are separate fields, and this class does not keep them
        /// consistent.
        /// </summary>
        private SupplierGroupInfo _groupInfo;
        private string _groupCode;
        private string _supplierCustomNo;
        private bool _isContracted;
        /// <summary>
        /// Stored attachment list. _uiAttachmentInfos is the observable copy the AttachmentInfos
        /// setter builds from it, and ResetObservableCollection writes that copy back here.
        /// </summary>
        private IList<AttachmentInfoOfSupplier> _attachmentInfos;
        private ObservableCollection<AttachmentInfoOfSupplier> _uiAttachmentInfos;
        private string _bankAccount;
        private string _openingBank;

        #endregion

        #region Property

        public virtual string FormatAddress
        {
            get
            {
                // Because + binds tighter than ?:, the false branch is the whole concatenation.
                // Examples: province "A" with city "A" gives "A", and "A" with "B" gives "A B".
                // "A" with the 请选择 prompt gives "A", the prompt with "B" gives " B" with a leading
                // space, and both set to the prompt gives an empty string.
                return ProvinceText == CityText
                           ? (CityText != "请选择" ? CityText : String.Empty)
                           : (ProvinceText != "请选择" ? ProvinceText : String.Empty) +
                             (CityText != "请选择" ? " " + CityText : String.Empty);
            }
        }      

        /// <summary>
        /// 编码
        /// </summary>
        public virtual string SupplierNo
        {
            // SupplierNo is the identity used by Equals, GetHashCode and SupplierInfoComparer.
            // Changing it on an instance already held in a hash set or dictionary leaves that
            // instance filed under its old hash.
            get { return _supplierNo; }
            set
            {
                _supplierNo = value;
                NotifyOfPropertyChange(() => SupplierNo);
            }
        }

        /// <summary>
        /// 自定义编码
        /// </summary>
        public virtual string SupplierCustomNo
        {
            get { return _supplierCustomNo; }
            set
            {
                _supplierCustomNo = value;
                NotifyOfPropertyChange(() => SupplierCustomNo);
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public virtual string SupplierName
        {
            get { return _supplierName; }
            set
            {
                _supplierName = value;
                NotifyOfPropertyChange(() => SupplierName);
            }
        }

        /// <summary>
        /// 是否签约
        /// </summary>
        public virtual bool IsContracted
        {
            get { return _isContracted; }
            set
            {
                _isContracted = value;
                NotifyOfPropertyChange(() => IsContracted);
            }
        }

        /// <summary>
        /// 法人代表
        /// </summary>
        public virtual string LegalRepresentative
        {
            get { return _legalRepresentative; }
            set
            {
                _legalRepresentative = value;
                NotifyOfPropertyChange(() => LegalRepresentative);
            }
        }

        /// <summary>
        /// 注册资本
        /// </summary>
        public virtual string RegisteredCapital
        {
            get { return _registeredCapital; }
            set
            {
                _registeredCapital = value;
                NotifyOfPropertyChange(() => RegisteredCapital);
            }
        }

        /// <summary>
        /// 注册资金单位（编码）
        /// </summary>
        public virtual string RegisteredCapitalUnitCode
        {
            get { return _registeredCapitalUnitCode; }
            set
            {
                _registeredCapitalUnitCode = value;
                NotifyOfPropertyChange(() => RegisteredCapitalUnitCode);
            }
        }

        /// <summary>
        /// 注册资金单位（名称）
        /// </summary>
        public virtual string RegisteredCapitalUnitText
        {
            // Stored apart from RegisteredCapitalUnitCode. Setting one does not update the other.
            get { return _registeredCapitalUnitText; }
            set
            {
                _registeredCapitalUnitText = value;
                NotifyOfPropertyChange(() => RegisteredCapitalUnitText);
            }
        }

        /// <summary>
        /// 注册资金货币（编码）
        /// </summary>
        public virtual string RegisteredCapitalCurrencyCode
        {
            get { return _registeredCapitalCurrencyCode; }
            set
            {
                _registeredCapitalCurrencyCode = value;
                NotifyOfPropertyChange(() => RegisteredCapitalCurrencyCode);
            }
        }

        /// <summary>
        /// 注册资金货币（名称）
        /// </summary>
        public virtual string RegisteredCapitalCurrencyText
        {
            get { return _registeredCapitalCurrencyText; }
            set
            {
                _registeredCapitalCurrencyText = value;
                NotifyOfPropertyChange(() => RegisteredCapitalCurrencyText);
            }
        }

        /// <summary>
        /// 企业性质
        /// </summary>
        public virtual string BusinessModeCode
        {
            get { return _businessModeCode; }
            set
            {
                _businessModeCode = value;
                NotifyOfPropertyChange(() => BusinessModeCode);
            }
        }

        /// <summary>
        /// 企业性质（名称）
        /// </summary>
        public virtual string BusinessModeText
        {
            get { return _businessModeText; }
            set
            {
                _businessModeText = value;
                NotifyOfPropertyChange(() => BusinessModeText);
            }
        }

        /// <summary>
        /// 税号
        /// </summary>
        public virtual string TariffNo
        {
            get { return _tariffNo; }
            set
            {
                _tariffNo = value;
                NotifyOfPropertyChange(() => TariffNo);
            }
        }

        /// <summary>
        /// 银行账户
        /// </summary>
        public virtual string BankAccount
        {
            get { return _bankAccount; }
            set
            {
                _bankAccount = value;
                NotifyOfPropertyChange(() => BankAccount);
            }
        }

        /// <summary>
        /// 开户行
        /// </summary>
        public virtual string OpeningBank
        {
            get { return _openingBank; }
            set
            {
                _openingBank = value;
                NotifyOfPropertyChange(() => OpeningBank);
            }
        }

        /// <summary>
        /// 国家电话区号
        /// </summary>
        public virtual string TelNationalNo
        {
            get { return _telNationalNo; }
            set
            {
                _telNationalNo = value;
                NotifyOfPropertyChange(() => TelNationalNo);
            }
        }

        /// <summary>
        /// 国内电话区号
        /// </summary>
        public virtual string TelCountryNo
        {
            get { return _telCountryNo; }
            set
            {
                _telCountryNo = value;
                NotifyOfPropertyChange(() => TelCountryNo);
            }
        }

        /// <summary>
        /// 电话号码
        /// </summary>
        public virtual string TelNo
        {
            get { return _telNo; }
            set
            {
                _telNo = value;
                NotifyOfPropertyChange(() => TelNo);
            }
        }

        /// <summary>
        /// 国家传真区号
        /// </summary>
        public virtual string FaxNationalNo
        {
            get { return _faxNationalNo; }
            set
            {
                _faxNationalNo = value;
                NotifyOfPropertyChange(() => FaxNationalNo);
            }
        }

        /// <summary>
        /// 国内传真区号
        /// </summary>
        public virtual string FaxCountryNo
        {
            get { return _faxCountryNo; }
            set
            {
                _faxCountryNo = value;
                NotifyOfPropertyChange(() => FaxCountryNo);
            }
        }

        /// <summary>
        /// 传真号码
        /// </summary>
        public virtual string FaxNo
        {
            get { return _faxNo; }
            set
            {
                _faxNo = value;
                NotifyOfPropertyChange(() => FaxNo);
            }
        }

        /// <summary>
        /// 邮编
        /// </summary>
        public virtual string PostCode
        {
            get { return _postCode; }
            set
            {
                _postCode = value;
                NotifyOfPropertyChange(() => PostCode);
            }
        }

        /// <summary>
        /// 省
        /// </summary>
        public virtual string ProvinceCode
        {
            get { return _provinceCode; }
            set
            {
                _provinceCode = value;
                NotifyOfPropertyChange(() => ProvinceCode);
            }
        }

        /// <summary>
        /// 省（名称）
        /// </summary>
        public virtual string ProvinceText
        {
            // FormatAddress reads only this text and CityText, never the province or city codes.
            get { return _provinceText; }
            set
            {
                _provinceText = value;
                NotifyOfPropertyChange(() => ProvinceText);
            }
        }

        /// <summary>
        /// 市
        /// </summary>
        public virtual string CityCode
        {
            get { return _cityCode; }
            set
            {
                _cityCode = value;
                NotifyOfPropertyChange(() => CityCode);
            }
        }

        /// <summary>
        /// 市（名称）
        /// </summary>
        public virtual string CityText
        {
            get { return _cityText; }
            set
            {
                _cityText = value;
                NotifyOfPropertyChange(() => CityText);
            }
        }

        /// <summary>
        /// 经营地址
        /// </summary>
        public virtual string BusinessAddress
        {
            get { return _businessAddress; }
            set
            {
                _businessAddress = value;
                NotifyOfPropertyChange(() => BusinessAddress);
            }
        }

        /// <summary>
        /// 网址
        /// </summary>
        public virtual IList<string> ComSite
        {
            // Notification fires only when the whole list is replaced. Adding or removing
            // addresses in the existing list raises none.
            get { return _comSite; }
            set
            {
                _comSite = value;
                NotifyOfPropertyChange(() => ComSite);
            }
        }

        /// <summary>
        /// 供应物料
        /// </summary>
        public virtual string SupplyProds
        {
            get { return _supplyProds; }
            set
            {
                _supplyProds = value;
                NotifyOfPropertyChange(() => SupplyProds);
            }
        }

        /// <summary>
        /// 其他说明
        /// </summary>
        public virtual string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }

        /// <summary>
        /// 分组
        /// </summary>
        public virtual string GroupCode
        {
            get { return _groupCode; }
            set
            {
                _groupCode = value;
                NotifyOfPropertyChange(() => GroupCode);
            }
        }

        /// <summary>
        /// 分组
        /// </summary>
        public virtual SupplierGroupInfo GroupInfo
        {
            get { return _groupInfo; }
            set
            {
                _groupInfo = value;
                NotifyOfPropertyChange(() => GroupInfo);
            }
        }

        /// <summary>
        /// 联系人信息
        /// </summary>
        public virtual IList<ContacterInfo> ContacterInfos
        {
            // Replacing the list notifies, but editing it in place does not, and MainContacterInfo
            // is not re-announced either way.
            get { return _contacterInfos; }
            set
            {
                _contacterInfos = value;
                NotifyOfPropertyChange(() => ContacterInfos);
            }
        }

        /// <summary>
        /// 资质文件
        /// </summary>
        public virtual IList<AttachmentInfoOfSupplier> AttachmentInfos
        {
            get { return _attachmentInfos; }
            set
            {
                _attachmentInfos = value;
                NotifyOfPropertyChange(() => AttachmentInfos);

                // A null assignment is stored and announced, but UIAttachmentInfos keeps its
                // earlier items.
                if (_attachmentInfos == null) return;

                // The observable collection is filled from the list's items, so later edits to it
                // do not reach AttachmentInfos until ResetObservableCollection runs.
                UIAttachmentInfos = new ObservableCollection<AttachmentInfoOfSupplier>(_attachmentInfos);
                NotifyOfPropertyChange(() => UIAttachmentInfos);
            }
        }

        /// <summary>
        /// 资质文件界面显示
        /// </summary>
        public virtual ObservableCollection<AttachmentInfoOfSupplier> UIAttachmentInfos
        {
            get { return _uiAttachmentInfos; }
            // Setting this raises no change notification. The AttachmentInfos setter raises it
            // itself after assigning.
            set { _uiAttachmentInfos = value; }
        }

        public virtual int UIAttachmentInfosCount
        {
            // Returns 0 when the collection is null. Being computed, it gets no change
            // notification from this class when items are added or removed.
            get { return UIAttachmentInfos == null ? 0 : UIAttachmentInfos.Count; }
        }

        /// <summary>
        /// 上一次订单单价，为最低参考单价
        /// </summary>
        public virtual decimal? LastOrderPrice { get; set; }
        #endregion

        #region Method

        /// <summary>
        /// 获取与主要联系方式   
        /// </summary>
        public virtual ContacterInfo MainContacterInfo
        {
            get
            {
                // Scans the list twice, once with Any to test for a main contact and once with
                // FirstOrDefault to fetch it.
                if (ContacterInfos == null ||
                    !ContacterInfos.Any(info => info.IsMain))
                {

                    // With no list or no main entry, returns a new placeholder whose name and
                    // mobile are empty strings. It is created on each call and never added to
                    // ContacterInfos.
                    return new ContacterInfo { ContacterName = string.Empty, Mobie = string.Empty };
                }

                // When several contacts are flagged IsMain, the first in list order wins.
                return ContacterInfos.FirstOrDefault(info => info.IsMain);
            }
        }

        #endregion

        #region Static Function

        public static SupplierInfo New()
        {
            // AttachmentInfos goes through its setter, so UIAttachmentInfos also starts as an
            // empty observable collection.
            return new SupplierInfo
                       {
                            Status = Status.启用,
                            ContacterInfos = new List<ContacterInfo>(),
                            AttachmentInfos = new List<AttachmentInfoOfSupplier>(),
                            ComSite = new List<string>()
                       };
        }

        public override void ResetObservableCollection()
        {
            // Clears the stored list and refills it from UIAttachmentInfos in order. The same list
            // instance is kept, and no change notification is raised.
            _attachmentInfos.Clear();
            UIAttachmentInfos.Foreach(x => _attachmentInfos.Add(x));
        }
        public override bool Equals(object obj)
        {
            // Only the supplier number is compared, so two suppliers with different names but the
            // same SupplierNo are equal. Two suppliers whose SupplierNo is null are also equal.
            if (!(obj is SupplierInfo)) return false;
            return SupplierNo == ((SupplierInfo)obj).SupplierNo;
        }

        public override int GetHashCode()
        {
            // A null SupplierNo hashes to 0, which keeps equal suppliers with null numbers on the
            // same hash.
            return SupplierNo == null ? 0 : SupplierNo.GetHashCode();
        }

        /// <summary>
        /// Carries only SupplierNo and SupplierName, so the clone is equal to the source under
        /// Equals. Lists, contacts, attachments and Status stay at their defaults.
        /// </summary>
        public virtual SupplierInfo Clone()
        {
            return new SupplierInfo()
            {
                SupplierNo = SupplierNo,
                SupplierName = SupplierName
            };
        }
        #endregion
    }

    public class AttachmentInfoOfSupplier : AttachmentInfo
    {
        /// <summary>
        /// Returns a plain attachment with every property at its default.
        /// </summary>
        public static AttachmentInfoOfSupplier New()
        {
            return new AttachmentInfoOfSupplier()
            {
            };
        }
    }

    public class SupplierInfoComparer : IEqualityComparer<SupplierInfo>
    {
        /// <summary>
        /// Compares by SupplierNo as SupplierInfo.Equals does, but takes the two suppliers already
        /// typed, with no type check.
        /// </summary>
        public bool Equals(SupplierInfo x, SupplierInfo y)
        {
            return x.SupplierNo == y.SupplierNo;
        }

        public int GetHashCode(SupplierInfo obj)
        {
            // Hashes the supplier number directly, matching the number-based equality above.
            return obj.SupplierNo.GetHashCode();
        }
    }
}
