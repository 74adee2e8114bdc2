/*
 * A proxy login response that also carries the QR code text from qrCode.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo.LoginInfo
{
    public class QuabevoQrCodeScanResponeInfo : QuabevoProxyLoginResponeInfo
    {
        [JsonProperty("qrCode")]
        public string QrCodeText { get; set; }
    }
}
