/*
 * Builds and runs one HTTP call and turns the reply into a typed object, a multipart upload or a
 * downloaded file. Callers chain Header, Param, ParamOptional, file Param and Timeout, which fill
 * shared collections and fields, and then call one Execute method. GET calls put parameters in the
 * query string; POST, PUT and DELETE are all sent with the method name
 * KoalaSoaCaller.PostMethodName, and PUT and DELETE differ only by the command text appended to
 * the URL. Every path except ExecuteWithException catches all exceptions and returns a default or
 * empty result.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using HttpUtility.Helper;
using Newtonsoft.Json;

namespace Quabevo.Core.Common.SOACaller.Builder {
    public class Request {
        public string Url {
            get {
                return  url;
            }
        }

        /// <summary>
        /// Chosen once at construction; it picks the branch in each Execute method.
        /// </summary>
        private readonly HttpMethod method;
        private readonly string url;
        /// <summary>
        /// Set replaces an existing key, so Param("a","1") then Param("a","2") sends only a=2.
        /// </summary>
        private readonly NameValueCollection paramItems = new NameValueCollection();
        private readonly NameValueCollection httpHeaderItems = new NameValueCollection();
        /// <summary>
        /// Five minutes in milliseconds, passed to QuabevoWebClient and to HttpWebRequest.Timeout.
        /// </summary>
        private int timeout = 300000;

        // For file upload
        private string fileArg;
        private string fileName;
        private byte[] fileByte;

        /// <summary>
        /// Internal so that instances come from RequestBuilder.
        /// </summary>
        internal Request(HttpMethod method, string url) {
            this.method = method;
            this.url = url;
        }

        public Request Header(string name, string value) {
            httpHeaderItems.Set(name, value);
            return this;
        }

        public Request Param(string name, string value) {
            paramItems.Set(name, value);
            return this;
        }

        /// <summary>
        /// Null, empty or whitespace values are skipped, so a blank value never removes or
        /// overwrites an earlier value.
        /// </summary>
        public Request ParamOptional(string name, string value) {
            if (!string.IsNullOrWhiteSpace(value)) {
                paramItems.Set(name, value);
            }
            return this;
        }

        /// <summary>
        /// A null value adds nothing; 5 is sent as "5" through the string overload.
        /// </summary>
        public Request ParamOptional(string name, int? value) {
            if (!value.HasValue) {
                return this;
            }
            return ParamOptional(name, value.Value.ToString());
        }

        public Request Param(string name, string fileName, byte[] bytes) {
            this.fileArg = name;
            this.fileName = fileName;
            this.fileByte = bytes;

            return this;
        }

        public Request Timeout(int timeout) {
            this.timeout = timeout;
            return this;
        }

        /// <summary>
        /// Any failure, whether network, HTTP status or JSON, yields default(TResult): null for
        /// reference types, 0 for an int result.
        /// </summary>
        public TResult Execute<TResult>() {

            try	{
                return ExecuteWithException<TResult>();
            } catch (Exception) {
                return default(TResult);
            }
        }

        /// <summary>
        /// Exceptions reach the caller here, unlike Execute.
        /// </summary>
        public TResult ExecuteWithException<TResult>() {

            switch (method) {
                case HttpMethod.Get:
                    return EexecuteGet<TResult>();
                case HttpMethod.Post:
                    // POST appends an empty command, so the URL is used unchanged.
                    return ExecuteJsonResult<TResult>(string.Empty);
                case HttpMethod.Put:
                    return ExecuteJsonResult<TResult>(KoalaSoaCaller.PutCommand);
                case HttpMethod.Delete:
                    return ExecuteJsonResult<TResult>(KoalaSoaCaller.DeleteCommand);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sends the string parameters and the file in one multipart body; GET and DELETE throw
        /// inside the try and return default(TResult).
        /// </summary>
        public TResult ExecuteUpload<TResult>() {

            try {
                switch (method) {
                    case HttpMethod.Post:
                        return ExecuteUpload<TResult>(string.Empty);
                    case HttpMethod.Put:
                        return ExecuteUpload<TResult>(KoalaSoaCaller.PutCommand);
                    default:
                        throw new ArgumentOutOfRangeException(method.ToString());
                }
            } catch (Exception) {
                return default(TResult);
            }
        }

        /// <summary>
        /// Only Get and Post are supported; on any failure the result has no bytes (HasError).
        /// </summary>
        public DownloadResult ExecuteDownload() {

            try {
                switch (method) {
                    case HttpMethod.Get:
                        return EexecuteGetDownload();
                    case HttpMethod.Post:
                        return ExecutePostDownload();
                    default:
                        throw new ArgumentOutOfRangeException(method.ToString());
                }
            } catch (Exception) {
                // A null content type and null bytes with an empty file name mark the failure.
                return new DownloadResult(null, null, string.Empty);
            }
        }

        #region PrivateMethod
        private TResult EexecuteGet<TResult>() {
            using (WebClient webClient = MakeWebClient()) {
                // WebClient adds these QueryString entries to the URL when it sends the request.
                foreach (var key in paramItems.AllKeys) {
                    webClient.QueryString.Set(key, paramItems[key]);
                }

                var response = webClient.DownloadString(url);
                return JsonConvertHelper.DeserializeObject<TResult>(response);
            }
        }

        private TResult ExecuteJsonResult<TResult>(string cmd) {

            using (WebClient webClient = MakeWebClient()) {
                // The parameters are sent as a form body, and the reply bytes are read as UTF-8
                // JSON.
                var responseBytes = webClient.UploadValues(url + cmd, KoalaSoaCaller.PostMethodName, paramItems);
                var response = System.Text.Encoding.UTF8.GetString(responseBytes);
                return JsonConvertHelper.DeserializeObject<TResult>(response);
            }
        }

        private TResult ExecuteUpload<TResult>(string cmd) {
            var multiPart = new MultiPartParameter();
            // The multipart body must be built first, because its ContentType, which carries the
            // boundary, is read afterward for the header.
            var upoadInfo = multiPart.SetStringPart(paramItems)
                                     .SetFilePart(fileArg, fileName, fileByte)
                                     .End();

            using (WebClient webClient = MakeWebClient()) {
                webClient.Headers[HttpRequestHeader.ContentType] = multiPart.ContentType;
                // The file fields may still be null when no file Param call was made.
                var responseBytes = webClient.UploadData(new Uri(url + cmd), KoalaSoaCaller.PostMethodName, upoadInfo);
                var response = System.Text.Encoding.UTF8.GetString(responseBytes);
                return JsonConvertHelper.DeserializeObject<TResult>(response);
            }
        }

        private DownloadResult EexecuteGetDownload() {

            using (var webClient = MakeWebClient()) {
                foreach (var key in paramItems.AllKeys) {
                    webClient.QueryString.Set(key, paramItems[key]);
                }

                var response = webClient.DownloadData(url);
                // Read after DownloadData, because ResponseHeaders holds the headers of the last
                // reply.
                var contentType = webClient.ResponseHeaders[HttpResponseHeader.ContentType];

                var fileName = string.Empty;
                var contentDisposition = webClient.ResponseHeaders["Content-disposition"];
                // Without the header the file name stays empty; with it, the FileName value is
                // parsed and URL-decoded.
                if (!string.IsNullOrWhiteSpace(contentDisposition)) {
                    var content = new System.Net.Mime.ContentDisposition(contentDisposition);
                    fileName = content.FileName;
                    fileName = UrlEncodeHelper.UrlDecode(fileName);
                }

                return new DownloadResult(contentType,response, fileName);
            }
        }

        private DownloadResult ExecutePostDownload() {

            int byteRead;

            var multiPart = new MultiPartParameter();
            // Only the string parameters go in this body; file fields are not used for downloads.
            var body = multiPart.SetStringPart(paramItems).End();

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = KoalaSoaCaller.PostMethodName;
            request.ContentType = multiPart.ContentType;
            request.Timeout = this.timeout;

            // Headers are set here directly, because this path uses HttpWebRequest and not
            // MakeWebClient.
            foreach (var key in httpHeaderItems.AllKeys) {
                request.Headers.Set(key, httpHeaderItems[key]);
            }

            // The body has to be written and its stream closed before GetResponse sends the
            // request.
            using (var writer = request.GetRequestStream()) {
                writer.Write(body, 0, body.Length);
            }

            var webResponse = request.GetResponse();
            var contentType = webResponse.ContentType;

            byte[] fileBuffer = null;
            using (var ms = new System.IO.MemoryStream()) {
                using (var responseStream = webResponse.GetResponseStream()) {
                    var bufferSize = 10 * 1024;
                    var buff = new byte[bufferSize];

                    // Copies the reply in 10 KB pieces until Read returns 0; a null stream leaves
                    // the buffer empty.
                    while (responseStream != null &&
                           (byteRead = responseStream.Read(buff, 0, buff.Length)) > 0) {
                        ms.Write(buff, 0, byteRead);
                    }
                }

                fileBuffer = ms.ToArray();
            }

            var fileName = string.Empty;
            string contentDisposition = webResponse.Headers["Content-disposition"];
            if (!string.IsNullOrWhiteSpace(contentDisposition)) {
                var content = new System.Net.Mime.ContentDisposition(contentDisposition);
                fileName = content.FileName;
                fileName = UrlEncodeHelper.UrlDecode(fileName);
            }

            return new DownloadResult(contentType, fileBuffer, fileName);
        }

        /// <summary>
        /// Every WebClient path gets its headers and timeout here.
        /// </summary>
        private WebClient MakeWebClient() {
            var client = new QuabevoWebClient(this.timeout);
            foreach (var key in httpHeaderItems.AllKeys) {
                client.Headers.Set(key, httpHeaderItems[key]);
            }
            return client;
        }
        #endregion
    }
}
