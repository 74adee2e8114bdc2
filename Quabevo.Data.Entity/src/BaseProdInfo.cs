
/*
 * Holds the product fields shared by bill rows and other product entities: name, description,
 * unit, brand, model and several nullable quantity and price values. Each setter stores its value
 * and then calls NotifyOfPropertyChange for the same property, so bound views see every edit.
 * NeedSave is the exception: it is a plain auto-property with no notification. Only ProdName,
 * DescItem and Unit carry explicit JSON names. Derived classes such as the bill row type build on
 * these properties and override the virtual ones.
 */
namespace Quabevo.Data.Entity
{
    using Newtonsoft.Json;
    public abstract class BaseProdInfo : NotifyEntity
    {
        private string _prodName;
        private string _descItem;
        private string _unit;

        /// <summary>
        /// All five quantity and price values are nullable, so null means not entered rather than
        /// zero; readers must handle null before doing arithmetic.
        /// </summary>
        private decimal? _upperQuantity;
        private decimal? _lowerQuantity;
        private decimal? _originalQuantity;
        private decimal? _originalUnitPrice;
        private decimal? _nowQuantity;

        private string _brand;
        private string _produceModel;

        /// <summary>
        /// ProdName, DescItem and Unit are virtual and map to the JSON keys prodName, descItem and
        /// unit. The quantity, price, brand and model properties below have no JsonProperty
        /// attribute.
        /// </summary>
        [JsonProperty("prodName")]
        public virtual string ProdName
        {
            get
            {
                return this._prodName;
            }

            set
            {
                this._prodName = value;
                this.NotifyOfPropertyChange(() => this.ProdName);
            }
        }

      

        [JsonProperty("descItem")]
        public virtual string DescItem
        {
            get
            {
                return this._descItem;
            }

            set
            {
                this._descItem = value;
                this.NotifyOfPropertyChange(() => this.DescItem);
            }
        }

        [JsonProperty("unit")]
        public virtual string Unit
        {
            get
            {
                return this._unit;
            }

            set
            {
                this._unit = value;
                this.NotifyOfPropertyChange(() => this.Unit);
            }
        }

        public decimal? OriginalQuantity
        {
            get
            {
                return _originalQuantity;
            }
            set
            {
                _originalQuantity = value;
                this.NotifyOfPropertyChange(() => OriginalQuantity);
            }
        }

        public decimal? OriginalUnitPrice
        {
            get 
            { 
                return _originalUnitPrice;
            }
            set
            {
                _originalUnitPrice = value;
                this.NotifyOfPropertyChange(() => OriginalUnitPrice);
            }
        }

        public decimal? UpperQuantity
        {
            get
            {
                return _upperQuantity;
            }
            set
            {
                _upperQuantity = value;
                this.NotifyOfPropertyChange(() => UpperQuantity);
            }
        }
        public decimal? LowerQuantity
        {
            get
            {
                return _lowerQuantity;
            }
            set
            {
                _lowerQuantity = value;
                this.NotifyOfPropertyChange(() => LowerQuantity);
            }
        }
        public decimal? NowQuantity
        {
            set
            {
                _nowQuantity = value;
                this.NotifyOfPropertyChange(() => NowQuantity);
            }
            get { return _nowQuantity; }
        }

        /// <summary>
        /// Changing NeedSave raises no change notification, unlike every other property here.
        /// </summary>
        public virtual bool NeedSave { get; set; }

     

        /// <summary>
        /// The class keeps no collections, so there is nothing for this override to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
            
        }

        public string Brand
        {
            get
            {
                return this._brand;
            }

            set
            {
                this._brand = value;
                this.NotifyOfPropertyChange(() => this.Brand);
            }
        }

        public string ProduceModel
        {
            get
            {
                return this._produceModel;
            }

            set
            {
                this._produceModel = value;
                this.NotifyOfPropertyChange(() => this.ProduceModel);
            }
        }
    }
}
