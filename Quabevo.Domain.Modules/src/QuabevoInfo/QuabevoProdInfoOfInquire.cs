/*
 * Maps an inquiry product line to a JSON shape, with Newtonsoft attributes fixing the camel-case
 * field names. Convert fills name, spec, unit and quantity from a ProdInfoOfInquire and starts
 * TempPhotoIds as an empty list so AddTempPhotoId can append to it. CatCode stays 0 unless set
 * afterwards.
 */
using System.Collections.Generic;
using Quabevo.Core.WPF.Common;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Bills;
using Newtonsoft.Json;

namespace Quabevo.Domain.Modules.QuabevoInfo
{
    public class QuabevoProdInfoOfInquire : QuabevoEntity
    {
        [JsonProperty("prodName")]
        public string ProdName { get; set; }

        [JsonProperty("itemSpec")]
        public string ItemSpec { get; set; }

        [JsonProperty("purchaseUnitText")]
        public string UnitText { get; set; }

        [JsonProperty("purchaseQuantity")]
        public string Quantity { get; set; }

        public static QuabevoProdInfoOfInquire Convert(ProdInfoOfInquire info)
        {
            // ItemSpec joins DescItem and Remarks with no separator, and Quantity is stored as the
            // text of its ToString.
            var prod = new QuabevoProdInfoOfInquire()
            {
                ProdName = info.ProdName,
                ItemSpec = info.DescItem + info.Remarks,
                UnitText = info.Unit,
                Quantity = info.Quantity.ToString(),
                TempPhotoIds = new List<long>()
            };
            return prod;
        }

        [JsonProperty("catCode")]
        public long CatCode { get; set; }

        [JsonProperty("tempPhotoIds")]
        public IList<long> TempPhotoIds { get; set; }

        public void AddTempPhotoId(long id)
        {
            TempPhotoIds.Add(id);
        }
    }
}
