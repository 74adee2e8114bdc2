/*
 * Invitation-code screen contract; GetQrCodeText prepares the QR code text and returns a bool.
 */
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Interface.Home
{
    public interface IInvitationCodeViewModel : IScreenViewModel
	{
        /// <summary>
        /// 创建二维码 Code
        /// </summary>
        /// <returns></returns>
        bool GetQrCodeText();
    }
}
