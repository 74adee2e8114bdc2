/*
 * Reads inquiries from a remote service through request objects built with the stored login's user
 * id and token. Every call goes through Send, which turns exceptions and missing replies into a
 * response with ErrMsg set, so request failures never escape these methods. The list call returns
 * an empty list on any error and the detail call returns null. The ICommonHandler members run the
 * same calls and discard the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public class InquiryInfoService : IInquiryInfoService
    {
        private readonly ILoginInfoRepository _loginInfoRepository;

        public InquiryInfoService(ILoginInfoRepository loginInfoRepository)
        {
            _loginInfoRepository = loginInfoRepository;
        }

        public List<InquiryInfo> GetInquireInfos(out QuabevoListInquireResponseInfo responseInfo)
        {
            // With no stored login an empty LoginInfo is used, so the request still goes out with
            // its default user id and token.
            var login = _loginInfoRepository.GetLoginInfo() ?? new LoginInfo();
            responseInfo = Send(() => QuabevoListInquireRequestInfo.New(login.UserId, login.Token).Request<QuabevoListInquireResponseInfo>());
            if (!string.IsNullOrEmpty(responseInfo.ErrMsg) || responseInfo.Infos == null)
            {
                return new List<InquiryInfo>();
            }
            return responseInfo.Infos.Select(x => InquiryInfo.Copy(x)).ToList();
        }

        public InquiryInfo GetMirror(InquiryInfo info, out QuabevoDetailInquireResponseInfo responseInfo)
        {
            // A null item sends nothing and returns an empty response with no ErrMsg.
            if (info == null)
            {
                responseInfo = new QuabevoDetailInquireResponseInfo();
                return null;
            }
            var login = _loginInfoRepository.GetLoginInfo() ?? new LoginInfo();
            responseInfo = Send(() => QuabevoDetailInquireRequestInfo.New(login.UserId, login.Token, info.InquiryId).Request<QuabevoDetailInquireResponseInfo>());
            return string.IsNullOrEmpty(responseInfo.ErrMsg) ? InquiryInfo.Copy(responseInfo) : null;
        }

        #region ICommonHandler<InquiryInfo>
        public int GetRowCount(bool IsincludeDeleted = false)
        {
            // Each count fetches the full list again; a failed request counts as 0.
            return GetInquireInfos(out _).Count;
        }

        public InquiryInfo GetMirror(InquiryInfo item, bool IsRelatedDataInclude = true)
        {
            return GetMirror(item, out _);
        }

        public InquiryInfo GetRelativeEntity(InquiryInfo Entity)
        {
            return GetMirror(Entity, out _);
        }
        #endregion

        /// <summary>
        /// Runs the request; a failure or a missing reply comes back as a response whose ErrMsg
        /// tells it, which the screens show as a network error.
        /// </summary>
        internal static TResponse Send<TResponse>(Func<TResponse> request) where TResponse : QuabevoResponseInfoBase, new()
        {
            try
            {
                return request() ?? new TResponse { ErrMsg = "No response from the service." };
            }
            catch (Exception ex)
            {
                // Any exception becomes a response carrying only its message.
                return new TResponse { ErrMsg = ex.Message };
            }
        }
    }
}
