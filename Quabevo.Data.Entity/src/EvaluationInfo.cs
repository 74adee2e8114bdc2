/*
 * Holds a company's evaluation text and its contact details (name, gender flag, post, phone,
 * mobile, company name, business mode and city) for binding, and each field-backed property raises
 * a change notification when set. Title combines the contact name with the city whenever a city is
 * known.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 公司评价信息
    /// </summary>
    public class EvaluationInfo : NotifyEntity
    {
        private string _evaluateContent;
        /// <summary>
        /// 公司评价
        /// </summary>
        public virtual string EvaluateContent
        {
            get { return _evaluateContent; }
            set { _evaluateContent = value; NotifyOfPropertyChange(() => EvaluateContent); }
        }

        private string _ourContactName;
        /// <summary>
        /// 联系人
        /// </summary>
        public virtual string OurContactName
        {
            get { return _ourContactName; }
            set { _ourContactName = value; NotifyOfPropertyChange(() => OurContactName); }
        }

        private bool _ourIsMr;
        /// <summary>
        /// 性别
        /// </summary>
        public virtual bool OurIsMr
        {
            get { return _ourIsMr; }
            set { _ourIsMr = value; NotifyOfPropertyChange(() => OurIsMr); }
        }

        private string _contactPost;
        /// <summary>
        /// 公司的职位编号
        /// </summary>
        public virtual string ContactPost
        {
            get { return _contactPost; }
            set { _contactPost = value; NotifyOfPropertyChange(() => ContactPost); }
        }

        private string _ourTelCountryNo;
        /// <summary>
        /// 长途区代码
        /// </summary>
        public virtual string OurTelCountryNo
        {
            get { return _ourTelCountryNo; }
            set { _ourTelCountryNo = value; NotifyOfPropertyChange(() => OurTelCountryNo); }
        }

        private string _ourTelNo;

        /// <summary>
        /// 联系电话
        /// </summary>
        public virtual string OurTelNo
        {
            get { return _ourTelNo; }
            set { _ourTelNo = value; NotifyOfPropertyChange(() => OurTelNo); }
        }

        private string _ourMobie;

        /// <summary>
        /// 联系人手机
        /// </summary>
        public virtual string OurMobie
        {
            get { return _ourMobie; }
            set { _ourMobie = value; NotifyOfPropertyChange(() => OurMobie); }
        }

        private string _ourName;

        /// <summary>
        /// 公司名称
        /// </summary>
        public virtual string OurName
        {
            get { return _ourName; }
            set { _ourName = value; NotifyOfPropertyChange(() => OurName); }
        }

        private string _businessMode;
        /// <summary>
        /// 经营模式
        /// </summary>
        public virtual string BusinessMode
        {
            get { return _businessMode; }
            set { _businessMode = value; NotifyOfPropertyChange(() => BusinessMode); }
        }

        /// <summary>
        /// 根据是否有城市决定 是否显示城市
        /// </summary>
        public virtual string Title
        {
            get
            {
                // Uses the IsNullOrEmpty extension, so a null or empty city gives the bare contact
                // name.
                if (OurCityText.IsNullOrEmpty())
                {
                    return this.OurContactName;
                }
                // For example, contact Manager and city Hangzhou give "Manager (Hangzhou)". A null
                // contact name with a city gives " (Hangzhou)", because string concatenation
                // treats null as empty.
                return this.OurContactName + " (" + this.OurCityText + ")";
            }
        }

        /// <summary>
        /// 公司的城市Text
        /// </summary>
        public virtual string OurCityText
        {
            // Auto-property with no change notification. Title is never notified either, so a view
            // bound to Title shows a changed name or city only when it reads Title again.
            get;
            set;
        }

        /// <summary>
        /// No observable collections to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
