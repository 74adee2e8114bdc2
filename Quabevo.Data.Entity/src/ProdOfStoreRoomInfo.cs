
/*
 * Holds one warehouse's stock figure for a product, read from the JSON keys warehouseName and
 * currentQuantity. Both setters raise change notifications so bound views update.
 */
namespace Quabevo.Data.Entity
{
    using Newtonsoft.Json;

    /// <summary>
    /// 仓库中物品的库存信息类
    /// </summary>
    public class ProdOfStoreRoomInfo : NotifyEntity
    {
        private string _storeRoomName;
        /// <summary>
        /// The quantity here is a double, unlike the decimal quantities on product rows, so
        /// converting between them needs an explicit cast.
        /// </summary>
        private double _quantity;

        /// <summary>
        /// 获取或设置 仓库名称.
        /// </summary>
        /// <value>仓库名称.</value>
        [JsonProperty("warehouseName")]
        public string StoreRoomName
        {
            get 
            { 
                return _storeRoomName;
            }
            set
            {
                _storeRoomName = value;
                NotifyOfPropertyChange(() => StoreRoomName);
            }
        }

        /// <summary>
        /// 获取或设置 Quantity.
        /// </summary>
        /// <value>数量.</value>
        [JsonProperty("currentQuantity")]
        public double Quantity
        {
            get 
            { 
                return _quantity;
            }
            set
            {
                _quantity = value;
                NotifyOfPropertyChange(() => Quantity);
            }
        }
    }
    
}
