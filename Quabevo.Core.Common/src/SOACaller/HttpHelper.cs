/*
 * Helpers for opening a URL and for HTTP calls, plus string helpers: percent-encoding every byte
 * of a string, and making a token from an MD5 hash of a login name and random value,
 * Base64-encoded without padding. The network methods each create their own QuabevoWebClient and
 * pass the timeout argument to it. The shared static UTF-8 Encoding turns request bodies into
 * bytes and byte responses back into text.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Quabevo.Core.Common.SOACaller
{
    public class HttpHelper
    {
        public static readonly Encoding Encoding;

        static HttpHelper()
        {
            // The static constructor runs before any member is used, so Encoding is set before any
            // upload or download uses it.
            Encoding = Encoding.GetEncoding("utf-8");
        }

        /// <summary>
        /// 打开浏览器
        /// </summary>
        public static void OpenUrl(string url)
        {
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception ex)
            {
                //有些系统安装的浏览器路径不准确，如果出错，采用指定IE路径
                try
                {
                    // The fallback only runs for strings starting with "http", which also covers
                    // "https". A failure here is swallowed, so OpenUrl never throws.
                    if (url.StartsWith("http"))
                    {
                        System.Diagnostics.Process.Start("IExplore.exe", url);
                    }
                }
                catch (Exception err)
                { /* 如果没有指定路径下得IE，则会出错*/
                }
            }
        }

        /// <summary>   
        /// Convert Byte[] to Hex   
        /// <example>   
        /// string hex = UrlEncode(str,System.Text.Encoding.GetEncoding("gb2312"));   
        /// </example>   
        /// </summary> 
        public static string UrlEncode(string str, Encoding encoding)
        {
            StringBuilder returnStr = new StringBuilder();
            byte[] byStr = encoding.GetBytes(str);
            for (int i = 0; i < byStr.Length; i++)
            {
                // Every byte is escaped, even letters and digits. Convert.ToString gives lowercase
                // hex with no leading zero, and PadLeft restores two digits: "A" (0x41) becomes
                // "%41", and byte 0x0A becomes "%0a".
                returnStr.Append("%" + Convert.ToString(byStr[i], 16).PadLeft(2, '0'));
            }
            return returnStr.ToString();
        }
        /// <summary>   
        /// 创建token
        /// </summary>
        public static string CreateToken(string loginName, string randomNum)
        {
            // The two values are joined with no separator, so only their combined text affects the
            // hash.
            string input = string.Format("{0}{1}", loginName, randomNum);
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            var inputByte = Encoding.UTF8.GetBytes(input);
            var encryBytes = md5.ComputeHash(inputByte);
            // MD5 always yields 16 bytes, so every token has the same length for a given encoder.
            string token = Create64Token(encryBytes);
            return token;
        }

        /// <summary>   
        /// 创建64位token
        /// </summary>
        public static string Create64Token(byte[] data)
        {
            string b = Base64Encoder.GetEncoded(data);
            return b.TrimEnd('=');
        }

        public static string UpLoadDataString(string uri, string jsonEntity, int timeout = 0)
        {
            QuabevoWebClient client = new QuabevoWebClient(timeout);
            byte[] sendData = Encoding.GetBytes(jsonEntity);
            // The response bytes are decoded as UTF-8, whatever charset the server sends.
            string response = Encoding.GetString(client.UploadData(uri, "POST", sendData));

            return response;
        }

        public static void UpLoadDataStringAsync(string uri, string jsonEntity, int timeout = 0)
        {
            jsonEntity = UrlEncode(jsonEntity, Encoding);
            QuabevoWebClient client = new QuabevoWebClient(timeout);
            // The percent-encoded body gets one leading double-quote character before it is turned
            // into bytes.
            byte[] sendData = Encoding.GetBytes("\"" + jsonEntity);
            // This starts the upload and returns at once. No completion handler is attached, so
            // the caller never sees the response or any error.
            client.UploadDataAsync(new Uri(uri), "POST", sendData);
        }

        public static string DownloadDataString(string uri, int timeout = 0)
        {
            QuabevoWebClient client = new QuabevoWebClient(timeout);
            string response = Encoding.GetString(client.DownloadData(uri));
            return response;
        }

        public static string DownloadString(string uri, int timeOut = 0)
        {
            var client = new QuabevoWebClient(timeOut);
            // Decoding is left to the client here, unlike DownloadDataString, which always decodes
            // the bytes as UTF-8.
            string response = client.DownloadString(uri);

            return response;
        }
    }
}
