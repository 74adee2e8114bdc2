/*
 * Holds the supplier and contact details shown on an inquiry, and each setter raises a change
 * notification through NotifyOfPropertyChange. Instances come from New or from one of two Copy
 * overloads: one flattens a SupplierInfo and its main contact into this shape, the other clones an
 * existing instance. Neither overload copies Remarks or the IsSendPost, IsSendFax and IsSendEmail
 * flags, so on every copy these are null and false until the caller sets them.
 */
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Domain.Modules.Bills
{
    public class SupplierInfoOfInquire : NotifyEntity
    {
        private string _supplierName;
        private string _contacterName;
        private string _supplierNo;

        #region 属性
        public virtual string SupplierName
        {
            get { return _supplierName; }
            // Each setter stores the value before notifying, so a handler that reads SupplierName
            // sees the new value. There is no equality check, so the notification fires even when
            // the same value is assigned again.
            set { _supplierName = value; NotifyOfPropertyChange(() => SupplierName); }
        }

        public virtual string ContacterName
        {
            get { return _contacterName; }
            set { _contacterName = value; NotifyOfPropertyChange(() => ContacterName); }
        }

        private string _remarks;

        public virtual string Remarks
        {
            get { return _remarks; }
            set { _remarks = value; NotifyOfPropertyChange(() => Remarks); }
        }



        private bool _isSendPost;

        public virtual bool IsSendPost
        {
            get { return _isSendPost; }
            set { _isSendPost = value; NotifyOfPropertyChange(() => IsSendPost); }
        }

        private bool _isSendFax;

        public virtual bool IsSendFax
        {
            get { return _isSendFax; }
            set { _isSendFax = value; NotifyOfPropertyChange(() => IsSendFax); }
        }

        private bool _isSendEmail;

        public virtual bool IsSendEmail
        {
            get { return _isSendEmail; }
            set { _isSendEmail = value; NotifyOfPropertyChange(() => IsSendEmail); }
        }

        /// <summary>
        /// Phone and fax numbers are held as three separate string parts. They are copied field by
        /// field from the main contact, with no joining, formatting or validation.
        /// </summary>
        private string _telNationalNo;
        public virtual string TelNationalNo
        {
            get { return _telNationalNo; }
            set { _telNationalNo = value;NotifyOfPropertyChange(() => TelNationalNo); }
        }
        private string _telCountryNo;
        public virtual string TelCountryNo
        {
            get { return _telCountryNo; }
            set { _telCountryNo = value; NotifyOfPropertyChange(() => TelCountryNo); }
        }
        private string _telNo;
        public virtual string TelNo
        {
            get { return _telNo; }
            set { _telNo = value; NotifyOfPropertyChange(() => TelNo); }
        }

        private string _faxNationalNo;
        public virtual string FaxNationalNo
        {
            get { return _faxNationalNo; }
            set { _faxNationalNo = value; NotifyOfPropertyChange(() => FaxNationalNo); }
        }
        private string _faxCountryNo;
        public virtual string FaxCountryNo
        {
            get { return _faxCountryNo; }
            set { _faxCountryNo = value; NotifyOfPropertyChange(() => FaxCountryNo); }
        }
        private string _faxNo;
        public virtual string FaxNo
        {
            get { return _faxNo; }
            set { _faxNo = value; NotifyOfPropertyChange(() => FaxNo); }
        }
        private string _mobie;
        public virtual string Mobie
        {
            get { return _mobie; }
            set { _mobie = value; NotifyOfPropertyChange(() => Mobie); }
        }

        private string _email;
        public virtual string Email
        {
            get { return _email; }
            set { _email = value; NotifyOfPropertyChange(() => Email); }
        }
        public virtual string SupplierNo
        {
            get { return _supplierNo; }
            set { _supplierNo = value; NotifyOfPropertyChange(()=>SupplierNo); }
        }
        #endregion

        /// <summary>
        /// Both Copy overloads build their result through this factory, which returns an instance
        /// with every string null and every flag false.
        /// </summary>
        public static SupplierInfoOfInquire New()
        {
            return new SupplierInfoOfInquire();
        }
        /// <summary>
        /// A null source gives null instead of an exception, so callers must check the result
        /// before using it.
        /// </summary>
        public static SupplierInfoOfInquire Copy(SupplierInfo supplierInfo)
        {
            if(supplierInfo == null)
                return null;
            var t = New();
            t.SupplierName = supplierInfo.SupplierName;
            t.SupplierNo = supplierInfo.SupplierNo;

            // A null contact list is skipped. The supplier name and number are still copied, and
            // every contact field stays null.
            if(supplierInfo.ContacterInfos != null)
            {
                // Only the first contact marked IsMain is used. For example, with contacts A (not
                // main), B (main) and C (main), B's details are taken and C is ignored. If no
                // contact is main, the contact fields stay null.
                var contact = supplierInfo.ContacterInfos.FirstOrDefault(x => x.IsMain);
                if(contact != null)
                {
                    t.ContacterName = contact.ContacterName;
                    t.FaxNationalNo = contact.FaxNationalNo;
                    t.FaxCountryNo = contact.FaxCountryNo;
                    t.FaxNo = contact.FaxNo;
                    t.TelNationalNo = contact.TelNationalNo;
                    t.TelCountryNo = contact.TelCountryNo;
                    t.TelNo = contact.TelNo;
                    t.Mobie = contact.Mobie;
                    t.Email = contact.Email;
                }
            }
            return t;
        }
        /// <summary>
        /// Copies the supplier number, the name and every contact field but not Remarks or the send
        /// flags. A source with IsSendEmail true therefore comes back with it false.
        /// </summary>
        public static SupplierInfoOfInquire Copy(SupplierInfoOfInquire info)
        {
            if (info == null)
                return null;
            var t = New();
            t.SupplierNo = info.SupplierNo;
            t.SupplierName = info.SupplierName;
            t.ContacterName = info.ContacterName;
            t.FaxNationalNo = info.FaxNationalNo;
            t.FaxCountryNo = info.FaxCountryNo;
            t.FaxNo = info.FaxNo;
            t.TelNationalNo = info.TelNationalNo;
            t.TelCountryNo = info.TelCountryNo;
            t.TelNo = info.TelNo;
            t.Mobie = info.Mobie;
            t.Email = info.Email;
            return t;
        }

        /// <summary>
        /// This type holds no collection members, so the override does nothing.
        /// </summary>
        public override void ResetObservableCollection()
        {

        }

    }
}
