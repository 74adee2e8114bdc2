/*
 * Holds one delivery address that is read from JSON, bound through change notifications and stored
 * in INFRA_DELIVERY_ADDRESS. Each backing field is written only through its property, which then
 * calls NotifyOfPropertyChange. The JSON isMain string passes through IsMainTag into the IsMain
 * flag, and ReceiverDetailAdress builds display text from the province, city and street fields.
 * CustomMapper persists the address columns plus Id, IsDemo, IsDeleted and the two timestamps,
 * while the list, temporary and computed members stay out of the table.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity.SystemAdminParam;
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 收货地址类
    /// </summary>
    public class DeliveryAddress : NotifyEntity
    {
        private bool _ismain;
        private string _receiveraddress;
        private string _receivercitycode;
        private string _receivercitytext;
        private string _receivercitytext1;
        private string _receiverprovincecode;
        private string _receiverprovincetext;
        private string _isMainTag;
        private IList<SysAdminParameter> _cityList;

        /// <summary>
        /// 详细地址
        /// </summary>
        [JsonProperty("receiverAddress")]
        public string ReceiverAddress
        {
            get { return _receiveraddress; }
            set
            {
                _receiveraddress = value;
                NotifyOfPropertyChange(() => ReceiverAddress);
            }
        }

        /// <summary>
        /// 省份代码
        /// </summary>
        [JsonProperty("receiverProvinceCode")]
        public string ReceiverProvinceCode
        {
            get { return _receiverprovincecode; }
            set
            {
                _receiverprovincecode = value;
                NotifyOfPropertyChange(() => ReceiverProvinceCode);
            }
        }

        /// <summary>
        /// 省份
        /// </summary>
        [JsonProperty("receiverProvinceText")]
        public string ReceiverProvinceText
        {
            get { return _receiverprovincetext; }
            set
            {
                _receiverprovincetext = value;
                NotifyOfPropertyChange(() => ReceiverProvinceText);
            }
        }

        /// <summary>
        /// 城市代码
        /// </summary>
        [JsonProperty("receiverCityCode")]
        public string ReceiverCityCode
        {
            get { return _receivercitycode; }
            set
            {
                _receivercitycode = value;
                NotifyOfPropertyChange(() => ReceiverCityCode);
            }
        }

        /// <summary>
        /// 城市
        /// </summary>
        [JsonProperty("receiverCityText")]
        public string ReceiverCityText
        {
            get { return _receivercitytext; }
            set
            {
                _receivercitytext = value;
                NotifyOfPropertyChange(() => ReceiverCityText);
            }
        }

        /// <summary>
        /// 是否主地址
        /// </summary>
        [JsonProperty("isMain")]
        public string IsMainTag
        {
            get { return _isMainTag; }
            set
            {
                _isMainTag = value;
                // Only the exact string "1" yields true; "0", null, "true" or " 1" all yield
                // false. IsMainTag sends no notification of its own, but assigning IsMain here
                // does. Setting IsMain directly leaves IsMainTag unchanged, so the two can
                // disagree afterwards.
                this.IsMain = _isMainTag == "1";
            }
        }

        public bool IsMain
        {
            get { return _ismain; }
            set
            {
                _ismain = value;
                NotifyOfPropertyChange(() => IsMain);
            }
        }

        /// <summary>
        /// Excluded from the table by the Ignore call in CustomMapper, so it lives only in memory.
        /// </summary>
        public virtual string ReceiverCityText1
        {
            get { return _receivercitytext1; }
            set
            {
                _receivercitytext1 = value;
                NotifyOfPropertyChange(() => ReceiverCityText1);
            }
        }

        /// <summary>
        /// Computed on every read, and no notification is raised for it when the province, city or
        /// address changes.
        /// </summary>
        public virtual string ReceiverDetailAdress
        {
            get
            {
                // When the province text is non-null and equal to the city text, the city is left
                // out: province "Shanghai", city "Shanghai", address "Road 1" gives "Shanghai Road
                // 1". This branch does not Trim, so a null address leaves a trailing space.
                if (_receiverprovincetext != null && _receiverprovincetext.Equals(_receivercitytext)) {
                    return string.Format("{0} {1}", _receiverprovincetext, this._receiveraddress);
                }
                // Otherwise all three parts are joined with spaces and the ends trimmed:
                // "Zhejiang", "Hangzhou", "Road 1" gives "Zhejiang Hangzhou Road 1". A null
                // province gives "Hangzhou Road 1", and all three null give an empty string. A
                // null city still leaves a double space in the middle.
                return string.Format("{0} {1} {2}", _receiverprovincetext, _receivercitytext, _receiveraddress).Trim();
            }
        }

        public IList<SysAdminParameter> CityList
        {
            get { return _cityList; }
            set
            {
                _cityList = value;
                NotifyOfPropertyChange(() => CityList);
            }
        }

        /// <summary>
        /// A plain property with no notification, no JSON name and no column mapping.
        /// </summary>
        public long TempId { get; set; }

        public static DeliveryAddress New()
        {
            var address = new DeliveryAddress();
            return address;
        }

        /// <summary>
        /// Overrides the base hook with an empty body, so CityList and the other fields are left as
        /// they are.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }

    public class CustomMapper : ClassMapper<DeliveryAddress>
    {
        public CustomMapper()
        {
            Table("INFRA_DELIVERY_ADDRESS");
            Map(f => f.Id)
                  .Column("Id")
                  .Key(KeyType.Identity);
            Map(f => f.IsDemo)
                  .Column("IsDemo");
            Map(f => f.IsDeleted)
                  .Column("IsDeleted");
            Map(f => f.AddedTime)
                  .Column("AddedTime");
            Map(f => f.UpdatedTime)
                  .Column("UpdatedTime");
            Map(f => f.ReceiverAddress)
                  .Column("ReceiverAddress");
            Map(f => f.ReceiverProvinceCode)
                  .Column("ReceiverProvinceCode");
            Map(f => f.ReceiverProvinceText)
                  .Column("ReceiverProvinceText");
            Map(f => f.ReceiverCityCode)
                  .Column("ReceiverCityCode");
            Map(f => f.ReceiverCityText)
                  .Column("ReceiverCityText");
            Map(f => f.IsMain)
                  .Column("IsMain");
            Map(f => f.ReceiverCityText1)
                  .Ignore();
        }
    }
}
