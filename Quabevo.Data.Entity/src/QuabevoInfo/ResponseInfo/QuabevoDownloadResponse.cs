/*
 * Download response built by From from a DownloadResult: an error becomes a local failure with a
 * localized message, a binary body is wrapped with its bytes and file name, and any other body is
 * parsed as this type's JSON.
 */
using Quabevo.Core.Common.SOACaller.Builder;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Data.Entity.QuabevoInfo.InquiryAndQuotation;
using Newtonsoft.Json;
using System;

namespace Quabevo.Data.Entity.QuabevoInfo.ResponseInfo
{
    public class QuabevoDownloadResponse : QuabevoResponseInfoBase
    {

        public static QuabevoDownloadResponse From(DownloadResult downloadResult)
        {
            if (downloadResult.HasError)
            {
                return new QuabevoDownloadResponse
                {
                    ReturnCode = ResponseReturnCode.Exception,
                    ErrMsg = LanguageReader.GetValue("GetNewestVersionFail")
                };
            }
            else
            {
                if (downloadResult.IsBinary)
                {
                    return new QuabevoDownloadResponse
                    {
                        ReturnCode = ResponseReturnCode.Success,
                        Data = downloadResult.Bytes,
                        FileName = downloadResult.FileName
                    };
                }
                else
                {
                    // The non-binary body is parsed by GetObj into this type, so the return code
                    // and message come from the reply itself.
                    return downloadResult.GetObj<QuabevoDownloadResponse>();
                }
            }
        }

        public byte[] Data { get; private set; }

        public string FileName { get; set; }
        
    }
}
