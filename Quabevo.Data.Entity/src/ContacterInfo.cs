/*
 * Holds one contact person of a supplier or customer: name, phone, mobile, phone and fax prefixes,
 * fax, email, a main-contact flag, and the owning supplier's number and id. Each field-backed
 * property raises a change notification when set. IsNotNull and IsNull judge emptiness from the
 * name and phone alone, and New returns a blank instance.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 供应商/客户联系人
    /// </summary>
    public class ContacterInfo : NotifyEntity
    {
        private string _contacterName;

        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty("contacterName")]
        public virtual string ContacterName
        {
            get { return _contacterName; }
            set { _contacterName = value; NotifyOfPropertyChange(() => ContacterName); }
        }

        private string _telNo;

        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty("telNo")]
        public virtual string TelNo
        {
            get { return _telNo; }
            set { _telNo = value; NotifyOfPropertyChange(() => TelNo); }
        }

        /// <summary>
        /// Email, IsMain, Mobie and the prefix and fax properties have no JsonProperty, so Json.NET
        /// uses their property names as keys.
        /// </summary>
        private string _email;
        /// <summary>
        /// Email
        /// </summary>
        public virtual string Email
        {
            get { return _email; }
            set { _email = value; NotifyOfPropertyChange(() => Email); }
        }

        private bool _isMain;

        /// <summary>
        /// 是否主联系人
        /// </summary>
        public virtual bool IsMain
        {
            get { return _isMain; }
            set { _isMain = value; NotifyOfPropertyChange(() => IsMain); }
        }

        private string _mobie;

        /// <summary>
        /// 手机
        /// </summary>
        public virtual string Mobie
        {
            get { return _mobie; }
            set { _mobie = value; NotifyOfPropertyChange(() => Mobie); }
        }

        private string _telNationalNo;

        /// <summary>
        /// 电话区号
        /// </summary>
        public virtual string TelNationalNo
        {
            get { return _telNationalNo; }
            set { _telNationalNo = value; NotifyOfPropertyChange(() => TelNationalNo); }
        }

        private string _telCountryNo;

        /// <summary>
        /// 电话国家区号
        /// </summary>
        public virtual string TelCountryNo
        {
            get { return _telCountryNo; }
            set { _telCountryNo = value; NotifyOfPropertyChange(() => TelCountryNo); }
        }

        private string _faxNationalNo;

        /// <summary>
        /// 传真区号
        /// </summary>
        public virtual string FaxNationalNo
        {
            get { return _faxNationalNo; }
            set { _faxNationalNo = value; NotifyOfPropertyChange(() => FaxNationalNo); }
        }

        private string _faxCountryNo;

        /// <summary>
        /// 传真国家区号
        /// </summary>
        public virtual string FaxCountryNo
        {
            get { return _faxCountryNo; }
            set { _faxCountryNo = value; NotifyOfPropertyChange(() => FaxCountryNo); }
        }

        private string _faxNo;

        /// <summary>
        /// 传真
        /// </summary>
        public virtual string FaxNo
        {
            get { return _faxNo; }
            set { _faxNo = value; NotifyOfPropertyChange(() => FaxNo); }
        }

        /// <summary>
        /// Serialized as supplierCode rather than under its column-style name;
        /// CustomContacterInfoMapper stores it in the FK_SUPPLIER_NO column.
        /// </summary>
        private string _FK_SUPPLIER_NO;
        /// <summary>
        /// 供应商编号
        /// </summary>
        [JsonProperty("supplierCode")]
        public virtual string FK_SUPPLIER_NO
        {
            get { return _FK_SUPPLIER_NO; }
            set { _FK_SUPPLIER_NO = value; NotifyOfPropertyChange(() => FK_SUPPLIER_NO); }
        }

        /// <summary>
        /// 供应商Id
        /// </summary>
        [JsonIgnore]
        public virtual long FK_SUPPLIER_ID { get; set; }

        /// <summary>
        /// True when either the name or the phone is non-empty. Email, mobile and fax are not
        /// considered, so a contact with only a mobile number counts as empty.
        /// </summary>
        public virtual bool IsNotNull
        {
            get
            {
                return !string.IsNullOrEmpty(ContacterName) || !string.IsNullOrEmpty(TelNo);
            }
        }

        /// <summary>
        /// 联系人名和联系人电话都为空视为空
        /// </summary>
        public virtual bool IsNull
        {
            get
            {
                return !IsNotNull;
            }
        }

        /// <summary>
        /// 创建一个新的对象
        /// </summary>
        /// <returns></returns>
        public static ContacterInfo New()
        {
            // Equivalent to the parameterless constructor; every field starts as null, false or 0.
            var contacterInfo = new ContacterInfo();
            return contacterInfo;
        }

        /// <summary>
        /// No observable collections to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }

}
