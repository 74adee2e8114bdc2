// Stand-in for Gma.QrCodeNet.Encoding.ErrorCorrectionLevel (QrCode.Net): the four QR error-correction levels.
namespace Gma.QrCodeNet.Encoding
{
    public enum ErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }
}
