/*
 * Holds one customer address as province, city and street text plus province and city codes, with
 * each field-backed property raising a change notification for binding. CityList holds
 * SysAdminParameter entries for the view. IsEmpty judges whether any address text was entered, and
 * ConvertToDeliveryAddress copies the address into a DeliveryAddress.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.SystemAdminParam;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 供应商送货地址
    /// </summary>
    public class CustomerAddress : NotifyEntity
    {
        /// <summary>
        /// Excluded from JSON, so deserialized addresses start with Id 0; ConvertToDeliveryAddress
        /// passes the Id on as TempId.
        /// </summary>
        [JsonIgnore]
        public Int64 Id
        { get; set; }

        /// <summary>
        /// True only when province, city and street text are all empty; the codes are ignored, so
        /// an address with only ProvinceKey set still counts as empty.
        /// </summary>
        public bool IsEmpty
        { get { return ProvinceText.IsNullOrEmpty() && CityText.IsNullOrEmpty() && AddressText.IsNullOrEmpty(); } }

        private string _deliveryaddress;
        /// <summary>
        /// 街道地址
        /// </summary>
        [JsonProperty("address")]
        public string AddressText
        {
            get { return _deliveryaddress; }
            set { _deliveryaddress = value; NotifyOfPropertyChange(() => AddressText); }
        }

        private string _deliverycitytext;
        /// <summary>
        /// 城市
        /// </summary>
        [JsonProperty("cityText")]
        public string CityText
        {
            get { return _deliverycitytext; }
            set { _deliverycitytext = value; NotifyOfPropertyChange(() => CityText); }
        }

        private string _deliverycitycode;
        /// <summary>
        /// 城市编码
        /// </summary>
        [JsonProperty("cityCode")]
        public string CityKey
        {
            get { return _deliverycitycode; }
            set { _deliverycitycode = value; NotifyOfPropertyChange(() => CityKey); }
        }

        private string _deliveryprovincetext;
        /// <summary>
        /// 省份
        /// </summary>
        [JsonProperty("provinceText")]
        public string ProvinceText
        {
            get { return _deliveryprovincetext; }
            set { _deliveryprovincetext = value; NotifyOfPropertyChange(() => ProvinceText); }
        }

        private string _deliveryprovincecode;
        /// <summary>
        /// 省份编码
        /// </summary>
        [JsonProperty("provinceCode")]
        public string ProvinceKey
        {
            get { return _deliveryprovincecode; }
            set { _deliveryprovincecode = value; NotifyOfPropertyChange(() => ProvinceKey); }
        }

        private IList<SysAdminParameter> _cityList;

        /// <summary>
        /// 城市列表
        /// </summary>
        public IList<SysAdminParameter> CityList
        {
            get { return _cityList; }
            set { _cityList = value; NotifyOfPropertyChange(() => CityList); }
        }

        /// <summary>
        /// 转换为DeliveryAddress
        /// </summary>
        public DeliveryAddress ConvertToDeliveryAddress()
        {
            // Copies text and codes field by field; CityList is not carried over.
            return new DeliveryAddress
            {
                TempId = Id,
                ReceiverAddress = AddressText,
                ReceiverProvinceCode = ProvinceKey,
                ReceiverProvinceText = ProvinceText,
                ReceiverCityCode = CityKey,
                ReceiverCityText = CityText,
            };
        }
    }
}
