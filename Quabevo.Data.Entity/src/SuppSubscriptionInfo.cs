/*
 * Holds a supplier subscription with keyword, category, location, business mode and capital
 * fields, and converts it to TradeSuppSubscriptionInfo, which carries the JSON names. Every
 * property except ProdNo reports changes through NotifyOfPropertyChange. New sets SaveFlag to 2,
 * and IsEmpty tests whether any of four filter fields holds text. ConvertToTrade copies the shared
 * fields and turns SaveFlag into a string.
 */
namespace Quabevo.Data.Entity
{
    public class SuppSubscriptionInfo : NotifyEntity
    {
        /// <summary>
        /// Instances made here start with SaveFlag 2, while
        /// TradeSuppSubscriptionInfo.ConvertToTrade produces SaveFlag 1; nothing in this class
        /// gives either value a meaning.
        /// </summary>
        public static SuppSubscriptionInfo New()
        {
            var info = new SuppSubscriptionInfo();
            info.SaveFlag = 2;
            return info;
        }

        private string _recid;
        public string RecId
        {
            get { return _recid; }
            set { _recid = value; NotifyOfPropertyChange(() => RecId); }
        }

        private string _keyword;
        public string Keyword
        {
            get { return _keyword; }
            set { _keyword = value; NotifyOfPropertyChange(() => Keyword); }
        }

        /// <summary>
        /// A plain auto-property, so changing it sends no notification, and ConvertToTrade does not
        /// copy it.
        /// </summary>
        public string ProdNo { get; set; }

        private string _catCode;
        public string CatCode
        {
            get { return _catCode; }
            set { _catCode = value; NotifyOfPropertyChange(() => CatCode); }
        }

        private string _catCnFullText;
        public string CatCnFullText
        {
            get { return _catCnFullText; }
            set { _catCnFullText = value; NotifyOfPropertyChange(() => CatCnFullText); }
        }

        private string _addressCities;
        public string AddressCities
        {
            get { return _addressCities; }
            set { _addressCities = value; NotifyOfPropertyChange(() => AddressCities); }
        }

        private string _comProvince;
        public string ComProvince
        {
            get { return _comProvince; }
            set { _comProvince = value; NotifyOfPropertyChange(() => ComProvince); }
        }

        private string _comCity;
        public string ComCity
        {
            get { return _comCity; }
            set { _comCity = value; NotifyOfPropertyChange(() => ComCity); }
        }

        private string _businessMode;
        public string BusinessMode
        {
            get { return _businessMode; }
            set { _businessMode = value; NotifyOfPropertyChange(() => BusinessMode); }
        }

        private string _registeredCapital;
        public string RegisteredCapital
        {
            get { return _registeredCapital; }
            set { _registeredCapital = value; NotifyOfPropertyChange(() => RegisteredCapital); }
        }

        private int _saveFlag;
        public int SaveFlag
        {
            get { return _saveFlag; }
            set { _saveFlag = value; NotifyOfPropertyChange(() => SaveFlag); }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; NotifyOfPropertyChange(() => IsExpanded); }
        }

        public bool IsEmpty()
        {
            // Only Keyword, ComProvince, BusinessMode and RegisteredCapital are checked, so an
            // instance with just CatCode or ComCity set still reports empty. Null and "" count
            // alike, but a space-only Keyword counts as text.
            if (string.IsNullOrEmpty(Keyword)
                && string.IsNullOrEmpty(ComProvince)
                && string.IsNullOrEmpty(BusinessMode)
                && string.IsNullOrEmpty(RegisteredCapital))
            {
                return true;
            }

            return false;
        }

        public override void ResetObservableCollection()
        {
        }

        public TradeSuppSubscriptionInfo ConvertToTrade()
        {

            // CatCnFullText, AddressCities, ProdNo and IsExpanded are not copied, so they are lost
            // on a round trip through the trade form. SaveFlag is written as text, so 2 becomes
            // "2".
            return new TradeSuppSubscriptionInfo
            {
                RecId = RecId,
                Keyword = Keyword,
                CatCode = CatCode,
                ComProvince = ComProvince,
                ComCity = ComCity,
                BusinessMode = BusinessMode,
                RegisteredCapital = RegisteredCapital,
                SaveFlag = SaveFlag.ToString()
            };
        }
    }
}
