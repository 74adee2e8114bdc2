
/*
 * Holds a warehouse's name and default flag. StoreRoomName raises a change notification, while
 * IsMain, read from the JSON key isCommon, is a plain auto-property that notifies nothing. New
 * returns a blank instance, and the class has no collections to reset.
 */
namespace Quabevo.Data.Entity
{
    using Newtonsoft.Json;

    /// <summary>
    /// 【最佳实践】仓库的信息类
    /// </summary>
    public class StoreRoomInfo : NotifyEntity
    {
        private string _storeRoomName;

        /// <summary>
        /// 获取或设置 是否为默认仓库.
        /// </summary>
        /// <value>是否为默认仓库.</value>
        [JsonProperty("isCommon")]
        public bool IsMain { get; set; }

        /// <summary>
        /// 获取或设置 仓库名称.
        /// </summary>
        /// <value>仓库名称.</value>
        [JsonProperty("name")]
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

        public static StoreRoomInfo New()
        {
            return new StoreRoomInfo();
        }

        public override void ResetObservableCollection()
        {
           
        }
    }
}
