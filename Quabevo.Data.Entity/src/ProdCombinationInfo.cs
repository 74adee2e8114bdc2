/*
 * Holds one combination product for binding and JSON transfer: each header field stores its value
 * and then raises a change notification, while the sub-products live in the base class's
 * collection, which is mapped to "subProdList". The two response classes wrap a list or a single
 * combination read from the "data" key of a response.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.ProductInfo;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 组合商品信息
    /// </summary>
    public class ProdCombinationInfo : BillInfoWithProd<ProdInfoOfCombination>
    {
        /// <summary>
        /// Backing fields for the text properties; each stays null until it is set or deserialized.
        /// </summary>
        private string _prodno, _prodcustomno, _prodname, _unit, _descitem, _remarks;

        /// <summary>
        /// Nullable, so a missing quantity is kept as null rather than read as zero.
        /// </summary>
        private int? _quantity;

        [JsonProperty("prodNo")]
        public string ProdNo
        {
            get { return _prodno; }
            set
            {
                _prodno = value;
                // The field is stored before the notification so that handlers reading ProdNo get
                // the new value; every setter below keeps this order.
                NotifyOfPropertyChange(() => ProdNo);
            }
        }

        [JsonProperty("prodCustomNo")]
        public string ProdCustomNo
        {
            get { return _prodcustomno; }
            set
            {
                _prodcustomno = value;
                NotifyOfPropertyChange(() => ProdCustomNo);
            }
        }

        [JsonProperty("prodName")]
        public string ProdName
        {
            get { return _prodname; }
            set
            {
                _prodname = value;
                NotifyOfPropertyChange(() => ProdName);
            }
        }

        [JsonProperty("unit")]
        public string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                NotifyOfPropertyChange(() => Unit);
            }
        }

        [JsonProperty("descItem")]
        public string DescItem
        {
            get { return _descitem; }
            set
            {
                _descitem = value;
                NotifyOfPropertyChange(() => DescItem);
            }
        }

        [JsonProperty("remarks")]
        public string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                NotifyOfPropertyChange(() => Remarks);
            }
        }

        /// <summary>
        /// Quantity has no JsonProperty attribute, so Json.NET writes it under the name "Quantity"
        /// and matches it case-insensitively when reading.
        /// </summary>
        public int? Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                NotifyOfPropertyChange(() => Quantity);
            }
        }

        /// <summary>
        /// Overridden so the sub-products map to the JSON key "subProdList" instead of the base
        /// "prodList".
        /// </summary>
        [JsonProperty("subProdList")]
        public override ObservableCollection<ProdInfoOfCombination> UIProdInfos { get; set; }

        /// <summary>
        /// 是否保存成功，用于保存成功之后关闭窗体时不进行提示用户保存商品
        /// </summary>
        public bool IsSaveSuccess { get; set; }

        /// <summary>
        /// Use this factory; the constructor alone leaves UIProdInfos null, and AddProdInfo and
        /// CalcAggregateAmount would then throw.
        /// </summary>
        public static ProdCombinationInfo New()
        {
            return new ProdCombinationInfo()
            {
                UIProdInfos = new ObservableCollection<ProdInfoOfCombination>()
            };
        }

        /// <summary>
        /// An empty override: the sub-product collection is not reset for combinations.
        /// </summary>
        public override void ResetObservableCollection()
        {

        }
    }

    /// <summary>
    /// 组合商品列表
    /// </summary>
    public class QuabevoProdCombinationInfoListResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// The list of combinations sits under the "data" key; it stays null if the response has no
        /// such key.
        /// </summary>
        [JsonProperty("data")]
        public IList<ProdCombinationInfo> Infos { get; set; }

        /// <summary>
        /// Member information returned with the list under "vipInfo", kept apart from the
        /// combinations themselves.
        /// </summary>
        [JsonProperty("vipInfo")]
        public VipSimpleInfo VipInfo { get; set; }
    }

    /// <summary>
    /// 组合商品详情
    /// </summary>
    public class QuabevoProdCombinationInfoDetailResponse : QuabevoResponseInfoBase
    {
        /// <summary>
        /// A single combination under "data". Json.NET builds it with the constructor, so
        /// UIProdInfos stays null unless "subProdList" is present.
        /// </summary>
        [JsonProperty("data")]
        public ProdCombinationInfo Info { get; set; }
    }
}
