using System.Net;
using System.Text;

namespace HttpUtility.Helper
{
    public static class UrlEncodeHelper
    {
        /// <summary>
        /// Turns %XX escapes (read as UTF-8) and '+' back into text; null stays null.
        /// </summary>
        public static string UrlDecode(string str)
        {
            return WebUtility.UrlDecode(str);
        }

        /// <summary>
        /// Form-encodes the text in the given encoding: letters, digits and - _ . ! * ( ) stay,
        /// a space becomes '+', every other byte %xx; e.g. "鞋 a" in GB2312 gives "%d0%ac+a".
        /// Null stays null.
        /// </summary>
        public static string UrlEncode(string str, Encoding encoding)
        {
            if (str == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            foreach (var b in encoding.GetBytes(str))
            {
                var c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.!*()".IndexOf(c) >= 0)
                {
                    sb.Append(c);
                }
                else if (c == ' ')
                {
                    sb.Append('+');
                }
                else
                {
                    sb.Append('%').Append(b.ToString("x2"));
                }
            }
            return sb.ToString();
        }
    }
}
