/*
 * Carries the text and contact details of a custom report request as change-notifying properties.
 * Each setter stores the value in its private backing field and then calls NotifyOfPropertyChange
 * with a lambda naming the property, so the notification carries that property's name.
 */
using System;

namespace Quabevo.Data.Entity.Report
{
    public class CustomReport : NotifyEntity
    {
        /// <summary>
        /// All seven properties are virtual, so a subclass can override them; an override that
        /// skips the base setter also skips the notification.
        /// </summary>
        public virtual string Content { get { return _content; } set { _content = value; NotifyOfPropertyChange(() => Content); } }
        public virtual string Contactname { get { return _contactname; } set { _contactname = value; NotifyOfPropertyChange(() => Contactname); } }
        public virtual string ContactAreacode { get { return _contactareacode; } set { _contactareacode = value; NotifyOfPropertyChange(() => ContactAreacode); } }
        public virtual string ContactTelephone { get { return _contacttelephone; } set { _contacttelephone = value; NotifyOfPropertyChange(() => ContactTelephone); } }
        public virtual string ContactMobilephone { get { return _contactmobilephone; } set { _contactmobilephone = value; NotifyOfPropertyChange(() => ContactMobilephone); } }
        public virtual string CompanyName { get { return _companyname; } set { _companyname = value; NotifyOfPropertyChange(() => CompanyName); } }
        public virtual string CompanyEmail { get { return _companyEmail; } set { _companyEmail = value; NotifyOfPropertyChange(() => CompanyEmail); } }
        /// <summary>
        /// The class keeps no collections, so this override of NotifyEntity's reset has an empty
        /// body.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        private string _companyEmail;

        private string _companyname;

        private string _contactareacode;

        private string _contactmobilephone;

        private string _contactname;

        private string _contacttelephone;

        private string _content;

        private Boolean _gender;
    }
}
