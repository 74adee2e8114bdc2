/*
 * Holds a feedback message (title, content and related modules) together with the sender's contact
 * details for a feedback form, and each property raises a change notification when set. The
 * constructor sets the gender flag to true before any binding reads it.
 */
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 意见反馈信息
    /// </summary>
    public class FeedbackInfo : NotifyEntity
    {
        public FeedbackInfo()
        {
            // Goes through the setter, so a change notification fires during construction; every
            // other field starts as null.
            ContactGender = true;
        }

        private string _title;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; NotifyOfPropertyChange(() => Title); }
        }

        private string _content;

        /// <summary>
        /// 内容
        /// </summary>
        public virtual string Content
        {
            get { return _content; }
            set { _content = value; NotifyOfPropertyChange(() => Content); }
        }

        /// <summary>
        /// A single string rather than a list, even though it may name several modules.
        /// </summary>
        private string _moduleNames;

        /// <summary>
        /// 相关的业务模块
        /// </summary>
        public string ModuleNames
        {
            get { return _moduleNames; }
            set { _moduleNames = value; NotifyOfPropertyChange(() => ModuleNames); }
        }

        private string _contactName;
        /// <summary>
        /// 联系人
        /// </summary>
        public virtual string ContactName
        {
            get { return _contactName; }
            set { _contactName = value; NotifyOfPropertyChange(() => ContactName); }
        }

        private bool _contactGender;
        /// <summary>
        /// 性别
        /// </summary>
        public virtual bool ContactGender
        {
            get { return _contactGender; }
            set { _contactGender = value; NotifyOfPropertyChange(() => ContactGender); }
        }

        private string _contactAreacode;

        /// <summary>
        /// 长途区代码
        /// </summary>
        public virtual string ContactAreacode
        {
            get { return _contactAreacode; }
            set { _contactAreacode = value; NotifyOfPropertyChange(() => ContactAreacode); }
        }

        private string _contactTelNo;

        /// <summary>
        /// 联系电话
        /// </summary>
        public virtual string ContactTelNo
        {
            get { return _contactTelNo; }
            set { _contactTelNo = value; NotifyOfPropertyChange(() => ContactTelNo); }
        }

        private string _contactMobile;

        /// <summary>
        /// 联系人手机
        /// </summary>
        public virtual string ContactMobile
        {
            get { return _contactMobile; }
            set { _contactMobile = value; NotifyOfPropertyChange(() => ContactMobile); }
        }

        private string _comName;

        /// <summary>
        /// 公司名称
        /// </summary>
        public virtual string ComName
        {
            get { return _comName; }
            set { _comName = value; NotifyOfPropertyChange(() => ComName); }
        }

        /// <summary>
        /// No observable collections to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
