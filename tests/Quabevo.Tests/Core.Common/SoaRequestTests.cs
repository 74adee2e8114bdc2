/*
 * Runs SOA client calls against an HttpListener at SoaClientV2 and checks what they send and how
 * they read the answers. Serve hands each request and its body to a callback on a background
 * thread. A null answer becomes status 500 with an empty body, and a request whose query has file
 * is answered as octet-stream instead of JSON. The tests cover the token and JSON form of
 * old-style requests, downloads that tell files from messages, DES-encoded sign-in text, and file
 * upload and download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Common.SOACaller.Builder;
using Xunit;

namespace Quabevo.Tests.Core.Common
{
    /// <summary>
    /// The older SOA requests go to SoaClientV2 of the shipped SiteSetting.xml (127.0.0.1:8080),
    /// where a listener answers.
    /// </summary>
    [Collection("Local servers")]
    public class SoaRequestTests
    {
        private class Reply
        {
            public string ReturnCode { get; set; }
        }

        private class Publish : QuabevoSoaOldRequestInfoBase
        {
            private readonly HttpMethod m_Method;
            public Publish(HttpMethod method) { m_Method = method; }
            public override HttpMethod HttpMethod { get { return m_Method; } }
            protected override string UrlPart { get { return "/inquiry/client"; } }
        }

        private static void Serve(Func<HttpListenerRequest, string, string> answer, Action run)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(QuabevoWebApiUrl.SoaClientV2 + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // GetContext throws once the listener is closed after run, and the empty
                        // catch ends the loop there. IsBackground keeps the thread from holding
                        // the process open.
                        var ctx = listener.GetContext();
                        var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        var text = answer(ctx.Request, body);
                        if (text == null) ctx.Response.StatusCode = 500;
                        ctx.Response.ContentType = ctx.Request.QueryString["file"] != null ? "application/octet-stream" : "application/json;charset=UTF-8";
                        var bytes = HttpHelper.Encoding.GetBytes(text ?? "");
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            // Closing in finally frees the prefix even when an assertion inside run fails.
            try { run(); } finally { listener.Close(); }
        }

        [Fact]
        public void PostCarriesTokenAndJsonFormAndReadsTheReply()
        {
            var seen = new List<string>();
            Serve((req, body) =>
            {
                var token = SOACaller20.CreateToken(CoFuncHelper.SOAPrivateKey, "buyer");
                // Each entry holds the method, the path, whether _token_ equals the token made
                // from the SOA key and buyer, the _un_ value and the decoded body.
                seen.Add(req.HttpMethod + " " + req.Url.AbsolutePath + " " + (req.QueryString["_token_"] == token) + " "
                         + req.QueryString["_un_"] + " " + WebUtility.UrlDecode(body));
                // Only requests naming buyer get a reply; all others get status 500.
                return req.QueryString["_un_"] == "buyer" ? "{\"ReturnCode\":\"0\"}" : null;
            }, () =>
            {
                var post = new Publish(HttpMethod.Post);
                post.AddQueryStringDataForPost("buyer");
                post.AddFomDataCollJson_(new { billNo = "XJ-1" });
                Assert.Equal("0", post.Request<Reply>().ReturnCode);

                var get = new Publish(HttpMethod.Get);
                get.AddQueryStringDataToken();
                get.AddQueryStringDataForGet();
                // The GET names no user, so the server answers 500. Request then gives null, and
                // RequestWithException throws WebException.
                Assert.Null(get.Request<Reply>(5000));
                Assert.Throws<WebException>(() => get.RequestWithException<Reply>(5000));
            });
            // The path is SoaClientV2's path plus UrlPart, and the form was sent as json= followed
            // by the serialized object.
            Assert.Equal("POST /Sn/SN.SOA/Service.asmx/inquiry/client True buyer json={\"billNo\":\"XJ-1\"}", seen[0]);
            // The token mismatch, the empty _un_ and the empty body leave the two trailing spaces.
            Assert.Equal("GET /Sn/SN.SOA/Service.asmx/inquiry/client False  ", seen[1]);
        }

        [Fact]
        public void DownloadTellsFilesFromJsonMessagesAndFailures()
        {
            Serve((req, body) => req.QueryString["file"] != null ? "PK" : "{\"ReturnCode\":\"9\"}", () =>
            {
                var file = RequestBuilder.Get(QuabevoWebApiUrl.SoaClientV2 + "/excel").Param("file", "1").ExecuteDownload();
                Assert.True(!file.HasError && file.IsBinary);
                var message = RequestBuilder.Get(QuabevoWebApiUrl.SoaClientV2 + "/excel").ExecuteDownload();
                Assert.False(message.IsBinary);
                Assert.Equal("9", message.GetObj<Reply>().ReturnCode);
            });
            // Outside Serve nothing listens, so the download fails and reports HasError; the
            // timeout bounds the wait.
            Assert.True(RequestBuilder.Get(QuabevoWebApiUrl.SoaClientV2 + "/excel").Timeout(3000).ExecuteDownload().HasError);
        }

        [Fact]
        public void SavedSignInIsDesEncodedAndAForeignTextIsRefused()
        {
            var text = DESHelper.Encode("{\"LoginName\":\"采购员\"}");
            Assert.Equal("{\"LoginName\":\"采购员\"}", DESHelper.Decode(text));
            // Eight bytes that Encode did not produce fail to decode with some exception.
            Assert.ThrowsAny<Exception>(() => DESHelper.Decode(Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 })));
        }

        [Fact]
        public void UploadedFileGetsTheServiceIdAndDownloadReadsItBack()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "PK");
            // The upload answers 42 only when the multipart body names quote.xls, and the download
            // answers only for id 42 and userId 7.
            Serve((req, body) => req.Url.AbsolutePath.EndsWith("/upload_file") ? (body.Contains("filename=\"quote.xls\"") ? "42" : null)
                : req.QueryString["id"] == "42" && req.QueryString["userId"] == "7" ? "PK" : null, () =>
            {
                Assert.Equal(42, SOACaller20.UploadFile(file, "quote.xls"));
                Assert.Equal("PK", HttpHelper.Encoding.GetString(SOACaller20.DownloadFile(7, "42", "att")));
            });
            // With no listener the upload fails and reports 0 instead of throwing.
            Assert.Equal(0, SOACaller20.UploadFile(file));
            File.Delete(file);
        }
    }
}
