/*
 * Holds one supplier row of an inquiry bill: the supplier's name and number, one contact's phone,
 * fax, mobile and email, remarks, and flags for sending by post, fax or email. Each property
 * setter stores its value and then raises a change notification through NotifyOfPropertyChange. A
 * row is built in one of two ways: from a SupplierInfo, taking its name, number and the main
 * contact's details, or as a clone of another row. The nested mapper reads and writes only the
 * supplier number and name, contact name, remarks, the three send flags and FK_BILL_NO in
 * BILL_INQUIRE_SUPPLIER_INFO; the phone, fax, mobile and email values are not persisted by it.
 */
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure;
using DapperExtensions.Mapper;
using System.Linq;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 询价单的供应商信息
    /// </summary>
    public class SupplierInfoOfInquire : NotifyEntity
    {
        #region 字段
        /// <summary>
        /// These are backing fields. Assign them through the properties, not directly, or no change
        /// notification is raised for the new value.
        /// </summary>
        private string _telNationalNo;
        private string _telCountryNo;
        private string _telNo;
        private string _faxNationalNo;
        private string _faxCountryNo;
        private string _faxNo;
        private string _mobie;
        private string _email;
        private string _supplierName;
        private string _contacterName;
        private string _supplierNo;
        private string _remarks;
        private bool _isSendPost;
        private bool _isSendFax;
        private bool _isSendEmail;

        #endregion

        #region 属性
        /// <summary>
        /// 供应商名
        /// </summary>
        public string SupplierName
        {
            get { return _supplierName; }
            set
            {
                // The value is stored before notifying, so listeners that read SupplierName see
                // the new value. There is no equality check, so assigning the same value again
                // still raises a notification.
                _supplierName = value;
                NotifyOfPropertyChange(() => SupplierName);
            }
        }

        /// <summary>
        /// 联系人
        /// </summary>
        public string ContacterName
        {
            get { return _contacterName; }
            set
            {
                _contacterName = value;
                NotifyOfPropertyChange(() => ContacterName);
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }

        /// <summary>
        /// 是否发送邮件
        /// </summary>
        public bool IsSendPost
        {
            get { return _isSendPost; }
            set
            {
                // This follows the same store-then-notify pattern as every property here. The
                // expression names the property being notified, so a rename keeps the two in step.
                _isSendPost = value;
                NotifyOfPropertyChange(() => IsSendPost);
            }
        }

        /// <summary>
        /// 是否发送传真
        /// </summary>
        public bool IsSendFax
        {
            get { return _isSendFax; }
            set
            {
                _isSendFax = value;
                NotifyOfPropertyChange(() => IsSendFax);
            }
        }

        /// <summary>
        /// 是否发送电子邮件
        /// </summary>
        public bool IsSendEmail
        {
            get { return _isSendEmail; }
            set
            {
                _isSendEmail = value;
                NotifyOfPropertyChange(() => IsSendEmail);
            }
        }


        /// <summary>
        /// 联系人(电话)所属国家编码
        /// </summary>
        public string TelNationalNo
        {
            get { return _telNationalNo; }
            set
            {
                // Phone and fax numbers are held in three separate parts, each stored and notified
                // on its own. Nothing here joins or validates them.
                _telNationalNo = value;
                NotifyOfPropertyChange(() => TelNationalNo);
            }
        }

        /// <summary>
        /// 联系人(电话)所属国家中国家编码
        /// </summary>
        public string TelCountryNo
        {
            get { return _telCountryNo; }
            set
            {
                _telCountryNo = value;
                NotifyOfPropertyChange(() => TelCountryNo);
            }
        }


        /// <summary>
        /// 联系人电话
        /// </summary>
        public string TelNo
        {
            get { return _telNo; }
            set
            {
                _telNo = value;
                NotifyOfPropertyChange(() => TelNo);
            }
        }

        /// <summary>
        /// 联系人传真所属国家编码
        /// </summary>
        public string FaxNationalNo
        {
            get { return _faxNationalNo; }
            set
            {
                _faxNationalNo = value;
                NotifyOfPropertyChange(() => FaxNationalNo);
            }
        }

        /// <summary>
        /// 联系人传真所属国家中国家编码
        /// </summary>
        public string FaxCountryNo
        {
            get { return _faxCountryNo; }
            set
            {
                _faxCountryNo = value;
                NotifyOfPropertyChange(() => FaxCountryNo);
            }
        }

        /// <summary>
        /// 联系人传真
        /// </summary>
        public string FaxNo
        {
            get { return _faxNo; }
            set
            {
                _faxNo = value;
                NotifyOfPropertyChange(() => FaxNo);
            }
        }

        /// <summary>
        /// 联系人手机
        /// </summary>
        public string Mobie
        {
            get { return _mobie; }
            set
            {
                _mobie = value;
                NotifyOfPropertyChange(() => Mobie);
            }
        }

        /// <summary>
        /// 联系人Email
        /// </summary>
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                NotifyOfPropertyChange(() => Email);
            }
        }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupplierNo
        {
            get { return _supplierNo; }
            set
            {
                _supplierNo = value;
                NotifyOfPropertyChange(() => SupplierNo);
            }
        }

        /// <summary>
        /// 外键：关联的订单号
        /// </summary>
        public string FK_BILL_NO { get; set; }
        #endregion

        /// <summary>
        /// Returns a fresh row with every field declared here at its default: strings are null and
        /// the send flags are false.
        /// </summary>
        public static SupplierInfoOfInquire New()
        {
            return new SupplierInfoOfInquire();
        }

        /// <summary>
        /// 从SupplierInfo复制创建
        /// </summary>
        /// <param name="supplierInfo"></param>
        /// <returns></returns>
        public static SupplierInfoOfInquire Copy(SupplierInfo supplierInfo)
        {
            // A null source returns null instead of throwing, so callers must check the result.
            if (supplierInfo == null)
            {
                return null;
            }
            var newInfo = SupplierInfoOfInquire.New();
            newInfo.SupplierName = supplierInfo.SupplierName;
            newInfo.SupplierNo = supplierInfo.SupplierNo;
            // A supplier with no contact list still gets its name and number copied; the contact
            // fields stay null.
            if (supplierInfo.ContacterInfos != null)
            {
                // Only the first contact flagged IsMain is used. With contacts A (not main), B
                // (main) and C (main), B's details are copied and C is ignored. With no main
                // contact, nothing is copied.
                var item = supplierInfo.ContacterInfos.FirstOrDefault(x => x.IsMain);
                if (item != null)
                {
                    // This resolves to the instance overload taking a ContacterInfo, which fills
                    // the contact fields on the new row.
                    newInfo.Copy(item);
                }
            }
            return newInfo;
        }

        /// <summary>
        /// Copies the contact's name, email, fax and phone fields onto the row; the row keeps no link to the contact.
        /// </summary>
        public void Copy(ContacterInfo contacter)
        {
            // contacter must not be null. Supplier name, number, remarks and the send flags are
            // left as they were, and each assignment raises its own notification.
            ContacterName = contacter.ContacterName;

            FaxNationalNo = contacter.FaxNationalNo;
            FaxCountryNo = contacter.FaxCountryNo;
            FaxNo = contacter.FaxNo;

            TelNationalNo = contacter.TelNationalNo;
            TelCountryNo = contacter.TelCountryNo;
            TelNo = contacter.TelNo;

            Mobie = contacter.Mobie;
            Email = contacter.Email;
        }

        /// <summary>
        /// 克隆SupplierInfoOfInquire
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static SupplierInfoOfInquire Copy(SupplierInfoOfInquire info)
        {
            // Null in gives null out, matching the SupplierInfo overload.
            if (info == null)
            {
                return null;
            }
            // Remarks, the three send flags, FK_BILL_NO and Id are not copied, so the clone starts
            // with them at their defaults.
            var newInfo = SupplierInfoOfInquire.New();
            newInfo.SupplierNo = info.SupplierNo;
            newInfo.SupplierName = info.SupplierName;
            newInfo.ContacterName = info.ContacterName;

            newInfo.FaxNationalNo = info.FaxNationalNo;
            newInfo.FaxCountryNo = info.FaxCountryNo;
            newInfo.FaxNo = info.FaxNo;

            newInfo.TelNationalNo = info.TelNationalNo;
            newInfo.TelCountryNo = info.TelCountryNo;
            newInfo.TelNo = info.TelNo;

            newInfo.Mobie = info.Mobie;
            newInfo.Email = info.Email;
            return newInfo;
        }

        /// <summary>
        /// There is nothing to reset because this row holds no collections.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        /// <summary>
        /// This is the DapperExtensions mapper for the row; only the properties mapped below take
        /// part in queries and inserts.
        /// </summary>
        public class SupplierInfoOfInquireMapper : ClassMapper<SupplierInfoOfInquire>
        {
            public SupplierInfoOfInquireMapper()
                : base()
            {
                Table("BILL_INQUIRE_SUPPLIER_INFO");
                // Identity key: the database assigns Id on insert.
                Map(f => f.Id).Column("Id").Key(KeyType.Identity);
                // TelNo, FaxNo, Mobie, Email and their country-code parts have no column here.
                // After a load they hold null until something fills them, for example Copy from a
                // contact.
                Map(f => f.SupplierNo).Column("SupplierNo");
                Map(f => f.SupplierName).Column("SupplierName");
                Map(f => f.ContacterName).Column("ContacterName");
                Map(f => f.Remarks).Column("Remarks");
                Map(f => f.IsSendPost).Column("IsSendPost");
                Map(f => f.IsSendFax).Column("IsSendFax");
                Map(f => f.IsSendEmail).Column("IsSendEmail");
                // FK_BILL_NO ties the row to its bill. It is a plain auto-property, so it raises
                // no change notification.
                Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            }
        }
    }
}
