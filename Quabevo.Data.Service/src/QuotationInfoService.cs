using Quabevo.Data.Entity;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoInfo.Soa.ResponseInfo;
using Quabevo.Data.Reposiory;
using Quabevo.Data.Service.Interface.InquiryAndQuotation;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// Requests go out with the user id and token of the sign-in kept on this computer.
    /// </summary>
    public class QuotationInfoService : IQuotationInfoService
    {
        private readonly ILoginInfoRepository _loginInfoRepository;

        public QuotationInfoService(ILoginInfoRepository loginInfoRepository)
        {
            _loginInfoRepository = loginInfoRepository;
        }

        public QuotationInfo GetMirror(QuotationInfo info, out QuabevoDetailQuotationResponseInfo responseInfo)
        {
            var login = _loginInfoRepository.GetLoginInfo() ?? new LoginInfo();
            responseInfo = InquiryInfoService.Send(() => QuabevoDetailQuotationRequestInfo.New(login.UserId, login.Token, info.QuotationId).Request<QuabevoDetailQuotationResponseInfo>());
            return string.IsNullOrEmpty(responseInfo.ErrMsg) ? QuotationInfo.Copy(responseInfo) : null;
        }

        /// <summary>
        /// The portal's reply is not needed; a failure leaves the quotation unread there.
        /// </summary>
        public void SetReadFlag(QuotationInfo info)
        {
            var login = _loginInfoRepository.GetLoginInfo() ?? new LoginInfo();
            InquiryInfoService.Send(() => QuabevoSetQuotationReadRequestInfo.New(login.UserId, login.Token, info.QuotationId).Request<QuabevoResponseInfoBase>());
        }
    }
}
