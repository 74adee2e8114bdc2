/*
 * Checks helpers against local servers and plain inputs: TradeHttpHelper's token, its requests and
 * its reading of recFlag replies, ExcelHelper's column letters and printed formats, and
 * SystemHelper's file CRC and write probe. Serve answers every request at a prefix with a
 * callback's text on a background thread until the listener closes. It sets no status code, so a
 * null answer still goes out as an empty 200 reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Helpers;
using Xunit;

namespace Quabevo.Tests.Core.Infrastructure
{
    /// <summary>
    /// The helpers reach their servers through the SiteSetting.xml shipped beside the program
    /// (TradeHostSite on 127.0.0.1:8080, AcltUri on 127.0.0.1:1107); a listener answers there.
    /// </summary>
    [Collection("Local servers")]
    public class HelperTests
    {
        private static void Serve(string prefix, Func<HttpListenerRequest, string, string> answer, Action run)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = listener.GetContext();
                        var body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        var bytes = HttpHelper.Encoding.GetBytes(answer(ctx.Request, body) ?? "");
                        ctx.Response.ContentLength64 = bytes.Length;
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            try { run(); } finally { listener.Close(); }
        }

        [Fact]
        public void TradeHttpHelperReadsResultsAndDropsFailures()
        {
            var seen = new List<string>();
            Serve(QuabevoWebApiUrl.TradeHostSite + "abizclient/", (req, body) =>
            {
                // The token is sent as is (Base64 may hold '+'), so it is looked for in the raw URL.
                var token = req.RawUrl.Contains("&acToken=" + HttpHelper.CreateToken("buyer", req.QueryString["acRandomNum"]));
                // The body and the token flag are joined without a space, so the save entry ends
                // in {"id":3}True.
                seen.Add(req.HttpMethod + " " + Path.GetFileName(req.Url.AbsolutePath.TrimEnd('/')) + " " + body + token);
                if (req.Url.AbsolutePath.Contains("judge")) return "{\"recFlag\":\"0\",\"data\":\"Y\"}";
                // data holds the list as JSON text inside the JSON reply, and GetSubscription
                // unpacks it into a and b.
                if (req.Url.AbsolutePath.Contains("getsub")) return "{\"recFlag\":\"0\",\"data\":\"[\\\"a\\\",\\\"b\\\"]\"}";
                return "{\"recFlag\":\"1\",\"recMsg\":\"refused\"}";
            }, () =>
            {
                TradeHttpHelper.ClearUserInfo();
                // With no user set, the judge call sends nothing: seen holds three requests, all
                // made after SetUserInfo.
                Assert.False(TradeHttpHelper.JudgeSubscriptioninfo());
                TradeHttpHelper.SetUserInfo("buyer");
                Assert.True(TradeHttpHelper.JudgeSubscriptioninfo());
                Assert.Equal(new[] { "a", "b" }, TradeHttpHelper.GetSubscription<string>());
                // recFlag 1 marks a refusal, so the save reports false.
                Assert.False(TradeHttpHelper.SaveSubscription(new { id = 3 }));
            });
            Assert.Equal(new[] { "GET judgesubscriptioninfo True", "GET getsubscription True", "POST savesubscription.json {\"id\":3}True" }, seen);
        }

        [Fact]
        public void ExcelHelperFormatsCellsAsThePrintedBillsShowThem()
        {
            // Letters become zero-based column indexes: AG is 1×26 + 7 − 1 = 32.
            Assert.Equal(new[] { 0, 25, 26, 32 }, new[] { "A", "Z", "AA", "AG" }.Select(ExcelHelper.GetColIndexByLetter));
            // A run of zero digits is written as a single 零, and 整 ends an amount with no fen, as
            // in 1005.3 and 100000005 but not 100100.05.
            Assert.Equal("壹仟零伍元叁角整", 1005.3m.CurrencyToChineseUpper());
            Assert.Equal("壹拾万零壹佰元零伍分", 100100.05m.CurrencyToChineseUpper());
            Assert.Equal("壹亿零伍元整", 100000005m.CurrencyToChineseUpper());
            Assert.Equal("零元整", 0m.CurrencyToChineseUpper());
            // The empty second part adds nothing, leaving only the remaining parts joined by a
            // hyphen.
            Assert.Equal("86-12345678", ExcelHelper.FormatFaxTelephone("12345678", "", "86"));
            Assert.Equal("", ExcelHelper.FormatDateTime(null));
            Assert.Equal("2024-03-05", ((DateTime?)new DateTime(2024, 3, 5)).FormatDateTime());
        }

        [Fact]
        public void SystemHelperTakesTheFileCrcAndProbesWriteAccess()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.db"), "123456789");
            // 0xCBF43926 is the standard CRC-32 check value for the text 123456789.
            Assert.Equal(0xCBF43926L, SystemHelper.GetCrcCodeFromFile(Path.Combine(folder, "a.db")));
            Assert.True(SystemHelper.CheckCanWrite(folder));
            // A folder that does not exist gives false rather than an exception.
            Assert.False(SystemHelper.CheckCanWrite(Path.Combine(folder, "missing")));
            Directory.Delete(folder, true);
        }
    }
}
