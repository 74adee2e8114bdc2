/*
 * Holds our own company's contact and address details as a change-notifying entity, which
 * CustoOurInfoMapper persists to INFRA_OUR_INFO. Each setter writes its backing field and then
 * calls NotifyOfPropertyChange with a lambda naming that property. The setters make no equality
 * check before notifying. New supplies a starting instance, and ResetObservableCollection is
 * overridden empty.
 */
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 我司信息，只用到数据库中字段，不用到实体类
    /// </summary>
    public class OurInfo : NotifyEntity
    {
        #region 我司信息

        /// <summary>
        /// Each backing field keeps its default unless set: null for the strings and false for
        /// OurIsMr. New changes only OurIsMr.
        /// </summary>
        private string _ourName;
        public virtual string OurName { get { return _ourName; } set { _ourName = value; NotifyOfPropertyChange(() => this.OurName); } }

        private string _ourContacterName;
        public virtual string OurContacterName { get { return _ourContacterName; } set { _ourContacterName = value; NotifyOfPropertyChange(() => this.OurContacterName); } }

        /// <summary>
        /// OurIsMr is the only non-string field here, so it is never null and reads false after a
        /// plain constructor call.
        /// </summary>
        private bool _ourIsMr;
        public virtual bool OurIsMr { get { return _ourIsMr; } set { _ourIsMr = value; NotifyOfPropertyChange(() => this.OurIsMr); } }

        private string _ourTelCountryNo;
        public virtual string OurTelCountryNo { get { return _ourTelCountryNo; } set { _ourTelCountryNo = value; NotifyOfPropertyChange(() => this.OurTelCountryNo); } }

        private string _ourTelNo;
        public virtual string OurTelNo { get { return _ourTelNo; } set { _ourTelNo = value; NotifyOfPropertyChange(() => this.OurTelNo); } }

        private string _ourMobie;
        public virtual string OurMobie { get { return _ourMobie; } set { _ourMobie = value; NotifyOfPropertyChange(() => this.OurMobie); } }

        private string _ourFaxCountryNo;
        public virtual string OurFaxCountryNo { get { return _ourFaxCountryNo; } set { _ourFaxCountryNo = value; NotifyOfPropertyChange(() => this.OurFaxCountryNo); } }

        private string _ourFaxNo;
        public virtual string OurFaxNo { get { return _ourFaxNo; } set { _ourFaxNo = value; NotifyOfPropertyChange(() => this.OurFaxNo); } }

        private string _ourEmail;
        public virtual string OurEmail { get { return _ourEmail; } set { _ourEmail = value; NotifyOfPropertyChange(() => this.OurEmail); } }

        /// <summary>
        /// Province and city are each held as a separate code and text; the setters store them
        /// independently, so nothing here keeps a text in step with its code.
        /// </summary>
        private string _ourProvinceCode;
        public virtual string OurProvinceCode { get { return _ourProvinceCode; } set { _ourProvinceCode = value; NotifyOfPropertyChange(() => this.OurProvinceCode); } }

        private string _ourProvinceText;
        public virtual string OurProvinceText { get { return _ourProvinceText; } set { _ourProvinceText = value; NotifyOfPropertyChange(() => this.OurProvinceText); } }

        private string _ourCityCode;
        public virtual string OurCityCode { get { return _ourCityCode; } set { _ourCityCode = value; NotifyOfPropertyChange(() => this.OurCityCode); } }

        private string _ourCityText;
        public virtual string OurCityText { get { return _ourCityText; } set { _ourCityText = value; NotifyOfPropertyChange(() => this.OurCityText); } }

        private string _ourAddress;
        public virtual string OurAddress { get { return _ourAddress; } set { _ourAddress = value; NotifyOfPropertyChange(() => this.OurAddress); } }

        private string _ourBusinessType;
        public virtual string OurBusinessType { get { return _ourBusinessType; } set { _ourBusinessType = value; NotifyOfPropertyChange(() => this.OurBusinessType); } }

        #endregion

        /// <summary>
        /// Returns a fresh instance with OurIsMr set to true; all other properties keep their
        /// defaults, so callers fill in the name and contact fields themselves.
        /// </summary>
        public static OurInfo New()
        {
            var entity = new OurInfo
            {
                 OurIsMr = true 
            };

            return entity;
        }

        /// <summary>
        /// Left empty: OurInfo declares no collection properties.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
