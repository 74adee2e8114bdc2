/*
 * A product row for combinations that adds order and sale prices. It replaces UsingProdNo with a
 * plain read and write of the ProdNo backing field, serialized under prodNo.
 */
using Newtonsoft.Json;
namespace Quabevo.Data.Entity.ProductInfo
{
    public class ProdInfoOfCombination : ProdInfoOfBill
    {
        private decimal? _orderPrice;
        private decimal? _salePrice;

        [JsonProperty("prodNo")]
        public override string UsingProdNo
        {
            get
            {
                return this._prodNo;
            }

            // Writes _prodNo directly, so the supplier-sharing check of the base setter is skipped
            // and ProdNo changes too. Only UsingProdNo and IsNew are signaled.
            set
            {
                this._prodNo = value;
                this.NotifyOfPropertyChange(() => this.UsingProdNo);
                this.NotifyOfPropertyChange(() => this.IsNew);
            }
        }

        [JsonProperty("orderPrice")]
        public decimal? OrderPrice
        {
            get
            {
                return this._orderPrice;
            }

            set
            {
                this._orderPrice = value;
                this.NotifyOfPropertyChange(() => this.OrderPrice);
            }
        }

        [JsonProperty("salePrice")]
        public decimal? SalePrice
        {
            get
            {
                return this._salePrice;
            }

            set
            {
                this._salePrice = value;
                this.NotifyOfPropertyChange(() => this.SalePrice);
            }
        }
    }
}
