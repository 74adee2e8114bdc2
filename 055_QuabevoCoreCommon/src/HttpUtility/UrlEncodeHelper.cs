using System.Net;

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
    }
}
