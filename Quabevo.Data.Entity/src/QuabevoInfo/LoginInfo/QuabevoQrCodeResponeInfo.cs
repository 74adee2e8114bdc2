/*
 * Response to a QR code request, carrying the code text from the qrCode JSON field.
 */
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
    public class QuabevoQrCodeResponeInfo : QuabevoResponseInfoBase
    {
        [JsonProperty("qrCode")]
        public string QrCodeText { get; set; }
    }
}
