/*
 * Holds the contact and company details sent with a custom report: content, contact name, area
 * code, telephone, mobile, company name and company email. Each property stores its value in a
 * backing field and then calls NotifyOfPropertyChange so that listeners can pick up the change.
 */
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Report
{
    /// <summary>
    /// All the properties are virtual strings with plain assignment in their setters, so a value is
    /// stored as given, including null or empty, with no validation or trimming.
    /// </summary>
    public class CustomReport : NotifyEntity 
    {
        private string _content;
        /// <summary>
        /// 内容
        /// </summary>
        public virtual string Content
        {
            get { return _content; }
            set { _content = value; NotifyOfPropertyChange(() => Content); }
        }

        private string _contactname;
        /// <summary>
        /// 联系人
        /// </summary>
        public virtual string Contactname
        {
            get { return _contactname; }
            set { _contactname = value; NotifyOfPropertyChange(() => Contactname); }
        }

        private string _contactareacode;
        /// <summary>
        /// 区号
        /// </summary>
        public virtual string ContactAreacode
        {
            get { return _contactareacode; }
            set { _contactareacode = value; NotifyOfPropertyChange(() => ContactAreacode); }
        }

        private string _contacttelephone;
        /// <summary>
        /// 电话
        /// </summary>
        public virtual string ContactTelephone
        {
            get { return _contacttelephone; }
            set { _contacttelephone = value; NotifyOfPropertyChange(() => ContactTelephone); }
        }

        private string _contactmobilephone;
        /// <summary>
        /// 手机
        /// </summary>
        public virtual string ContactMobilephone
        {
            get { return _contactmobilephone; }
            set { _contactmobilephone = value; NotifyOfPropertyChange(() => ContactMobilephone); }
        }

        private string _companyname;
        /// <summary>
        /// 公司名称
        /// </summary>
        public virtual string CompanyName
        {
            get { return _companyname; }
            set { _companyname = value; NotifyOfPropertyChange(() => CompanyName); }
        }
        private bool _gender;
        private string _companyEmail;

        public virtual string CompanyEmail
        {
            get
            {
                return _companyEmail;
            }
            set
            {
                _companyEmail = value;
                NotifyOfPropertyChange(() => CompanyEmail);
            }
        }

         /// <summary>
         /// The class holds no list fields, so this override has nothing to copy or rebuild and is
         /// left empty.
         /// </summary>
         public override void ResetObservableCollection()
        {
        }
    }
}
