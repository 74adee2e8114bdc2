/*
 * An outbound line whose product number maps to the JSON name "productCode" rather than the
 * parent's "prodNo". The value is kept in the inherited _prodNo field, and setting it also raises
 * IsNew.
 */
using Quabevo.Data.Entity.Warehouse;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.SaleOrder
{
    public class BatchProdInfoOfOutWarehouse : Warehouse.ProdInfoOfOutWarehouse
    {
        /// <summary>
        /// 产品代码
        /// </summary>
        [JsonProperty("productCode")]
        public override string UsingProdNo
        {
            get { return _prodNo; }
            set
            {
                _prodNo = value;
                NotifyOfPropertyChange(() => UsingProdNo);
                NotifyOfPropertyChange(() => IsNew);
            }
        }
    }
}
