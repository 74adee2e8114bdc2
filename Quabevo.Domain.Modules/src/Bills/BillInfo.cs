/*
 * Holds what a bill carries on top of LightBillInfo: supplier details, own-company details,
 * remarks, project, total amount and attachments. Each property setter stores its value and then
 * calls NotifyOfPropertyChange with its own name. A bound screen is therefore told of every
 * assignment while IsNotifying is on, even one that repeats the current value. Copy(OurInfo) fills
 * the nine own-company properties in one call and raises one notification per property.
 * CustomBillNo is the read-only number shown for a bill; it comes from BillNo unless a subclass
 * overrides it.
 */
using System.Collections.Generic;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 单据基础信息：供应商、我公司、附件与总金额
    /// </summary>
    public abstract class BillInfo : LightBillInfo
    {
        /// <summary>
        /// Inside this class these fields are read and written only through their virtual
        /// properties, so no change skips the setter's notification.
        /// </summary>
        private SupplierInfo _supplierInfo;
        private string _supplierName;
        private string _supplierContacterName;
        private string _supplierMobie;
        private string _supplierTelCountryNo;
        private string _supplierTelNo;
        private string _supplierFaxCountryNo;
        private string _supplierFaxNo;
        private string _supplierEmail;
        private string _bankAccount;
        private string _openingBank;
        private string _ourName;
        private string _ourContacterName;
        private string _ourTelCountryNo;
        private string _ourTelNo;
        private string _ourMobie;
        private string _ourFaxCountryNo;
        private string _ourFaxNo;
        private string _ourEmail;
        private string _remarks;
        private string _projectName;
        /// <summary>
        /// A new bill's own-company contact starts as male.
        /// </summary>
        private bool _ourIsMr = true;
        private decimal _aggregateAmount;
        private IList<AttachmentInfoOfBill> _attachmentInfos;

        /// <summary>
        /// 供应商信息
        /// </summary>
        public virtual SupplierInfo SupplierInfo
        {
            get { return _supplierInfo; }
            set
            {
                // Replacing the supplier object does not touch SupplierName, SupplierContacterName
                // or the other supplier text properties. Those hold their own values and are set
                // separately.
                _supplierInfo = value;
                NotifyOfPropertyChange(() => SupplierInfo);
            }
        }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public virtual string SupplierName
        {
            get { return _supplierName; }
            set
            {
                _supplierName = value;
                // The lambda is read only for its member name, so the event carries
                // "SupplierName". Renaming the property keeps the name and the event in step,
                // which a string literal would not.
                NotifyOfPropertyChange(() => SupplierName);
            }
        }

        /// <summary>
        /// 供应商联系人
        /// </summary>
        public virtual string SupplierContacterName
        {
            get { return _supplierContacterName; }
            set
            {
                _supplierContacterName = value;
                NotifyOfPropertyChange(() => SupplierContacterName);
            }
        }

        /// <summary>
        /// 供应商手机
        /// </summary>
        public virtual string SupplierMobie
        {
            get { return _supplierMobie; }
            set
            {
                _supplierMobie = value;
                NotifyOfPropertyChange(() => SupplierMobie);
            }
        }

        /// <summary>
        /// 供应商电话国家区号
        /// </summary>
        public virtual string SupplierTelCountryNo
        {
            get { return _supplierTelCountryNo; }
            set
            {
                // The country code is kept apart from the number in SupplierTelNo; nothing here
                // joins or checks the two.
                _supplierTelCountryNo = value;
                NotifyOfPropertyChange(() => SupplierTelCountryNo);
            }
        }

        /// <summary>
        /// 供应商电话号码
        /// </summary>
        public virtual string SupplierTelNo
        {
            get { return _supplierTelNo; }
            set
            {
                _supplierTelNo = value;
                NotifyOfPropertyChange(() => SupplierTelNo);
            }
        }

        /// <summary>
        /// 供应商传真国家区号
        /// </summary>
        public virtual string SupplierFaxCountryNo
        {
            get { return _supplierFaxCountryNo; }
            set
            {
                // Fax is split the same way as the phone, with the number held in SupplierFaxNo.
                _supplierFaxCountryNo = value;
                NotifyOfPropertyChange(() => SupplierFaxCountryNo);
            }
        }

        /// <summary>
        /// 供应商传真
        /// </summary>
        public virtual string SupplierFaxNo
        {
            get { return _supplierFaxNo; }
            set
            {
                _supplierFaxNo = value;
                NotifyOfPropertyChange(() => SupplierFaxNo);
            }
        }

        /// <summary>
        /// 供应商邮箱
        /// </summary>
        public virtual string SupplierEmail
        {
            get { return _supplierEmail; }
            set
            {
                _supplierEmail = value;
                NotifyOfPropertyChange(() => SupplierEmail);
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
                // Stored as entered text, with no format check.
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
                // Goes with BankAccount, but the two are set independently and never checked
                // against each other.
                _openingBank = value;
                NotifyOfPropertyChange(() => OpeningBank);
            }
        }

        /// <summary>
        /// 我公司名称
        /// </summary>
        public virtual string OurName
        {
            get { return _ourName; }
            set
            {
                _ourName = value;
                NotifyOfPropertyChange(() => OurName);
            }
        }

        /// <summary>
        /// 我公司联系人
        /// </summary>
        public virtual string OurContacterName
        {
            get { return _ourContacterName; }
            set
            {
                _ourContacterName = value;
                NotifyOfPropertyChange(() => OurContacterName);
            }
        }

        /// <summary>
        /// 我公司联系人性别
        /// </summary>
        public virtual bool OurIsMr
        {
            get { return _ourIsMr; }
            set
            {
                // Unlike the other own-company fields this is a bool, so it cannot be empty. A
                // bill that never sets it keeps the true default.
                _ourIsMr = value;
                NotifyOfPropertyChange(() => OurIsMr);
            }
        }

        /// <summary>
        /// 我公司电话国家区号
        /// </summary>
        public virtual string OurTelCountryNo
        {
            get { return _ourTelCountryNo; }
            set
            {
                _ourTelCountryNo = value;
                // Own-company phone uses the same split as the supplier's: country code here,
                // number in OurTelNo.
                NotifyOfPropertyChange(() => OurTelCountryNo);
            }
        }

        /// <summary>
        /// 我公司电话
        /// </summary>
        public virtual string OurTelNo
        {
            get { return _ourTelNo; }
            set
            {
                _ourTelNo = value;
                NotifyOfPropertyChange(() => OurTelNo);
            }
        }

        /// <summary>
        /// 我公司手机
        /// </summary>
        public virtual string OurMobie
        {
            get { return _ourMobie; }
            set
            {
                _ourMobie = value;
                NotifyOfPropertyChange(() => OurMobie);
            }
        }

        /// <summary>
        /// 我公司传真国家区号
        /// </summary>
        public virtual string OurFaxCountryNo
        {
            get { return _ourFaxCountryNo; }
            set
            {
                _ourFaxCountryNo = value;
                NotifyOfPropertyChange(() => OurFaxCountryNo);
            }
        }

        /// <summary>
        /// 我公司传真
        /// </summary>
        public virtual string OurFaxNo
        {
            get { return _ourFaxNo; }
            set
            {
                _ourFaxNo = value;
                NotifyOfPropertyChange(() => OurFaxNo);
            }
        }

        /// <summary>
        /// 我公司邮箱
        /// </summary>
        public virtual string OurEmail
        {
            get { return _ourEmail; }
            set
            {
                _ourEmail = value;
                NotifyOfPropertyChange(() => OurEmail);
            }
        }

        /// <summary>
        /// 复制我公司信息；info为null时不变
        /// </summary>
        public virtual void Copy(OurInfo info)
        {
            // A null source leaves every own-company field as it was and raises no notification.
            if (info == null)
            {
                return;
            }
            // Each assignment goes through the property setter, so nine PropertyChanged events
            // follow in this order. A handler reacting to OurName still sees the old values in
            // OurContacterName and the fields after it.
            OurName = info.OurName;
            OurContacterName = info.OurContacterName;
            OurIsMr = info.OurIsMr;
            OurTelCountryNo = info.OurTelCountryNo;
            OurTelNo = info.OurTelNo;
            OurMobie = info.OurMobie;
            OurFaxCountryNo = info.OurFaxCountryNo;
            OurFaxNo = info.OurFaxNo;
            // Remarks, ProjectName, AggregateAmount and the supplier fields are left untouched by
            // the copy.
            OurEmail = info.OurEmail;
        }

        /// <summary>
        /// 备注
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
        /// 项目名称
        /// </summary>
        public virtual string ProjectName
        {
            get { return _projectName; }
            set
            {
                // Plain text; this class does not link it to any ProjectParam record.
                _projectName = value;
                NotifyOfPropertyChange(() => ProjectName);
            }
        }

        /// <summary>
        /// 货品总金额
        /// </summary>
        public virtual decimal AggregateAmount
        {
            get { return _aggregateAmount; }
            set
            {
                // Stored as given, and nothing in this class adds it up from the bill's products.
                // It keeps its last assigned value when product lines change.
                _aggregateAmount = value;
                NotifyOfPropertyChange(() => AggregateAmount);
            }
        }

        /// <summary>
        /// 附件
        /// </summary>
        public virtual IList<AttachmentInfoOfBill> AttachmentInfos
        {
            get { return _attachmentInfos; }
            set
            {
                // The list is kept by reference, and a notification is raised only when a new list
                // is assigned. Adding or removing items in it raises nothing from here.
                _attachmentInfos = value;
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        /// <summary>
        /// 显示的单据编号；单据类型可重写
        /// </summary>
        public virtual string CustomBillNo
        {
            // There is no setter and no notification of its own. A change to BillNo raises no
            // CustomBillNo event in this class.
            get { return BillNo; }
        }
    }
}
