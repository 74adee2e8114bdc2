/*
 * Builds a letter code for a string one UTF-16 character at a time. Characters below 256 pass
 * through, and others are compared under the zh-CN culture against ordered threshold characters to
 * yield "z", "zh" or the character itself. The thread culture is switched only around that
 * comparison and restored afterwards.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// 中符字符简称转换辅助类
    /// </summary>
    public class ChineseConvertToLetter
    {
        /// <summary>
        /// 获取首字母,比如:深圳->sz
        /// </summary>
        public static string UtilIndexCode(string IndexTxt)
        {
            string Index = null;
            // An empty input returns null because Index starts null and nothing is appended; a
            // null input throws on Length.
            for (int i = 0; i < IndexTxt.Length; i++)
            {
                // Substring(i, 1) splits a surrogate pair into two halves, each converted on its
                // own.
                Index += ConvertCharacter(IndexTxt.Substring(i, 1));
            }
            return Index;
        }

        private static string ConvertCharacter(string sHzd)
        {
            // Code units 256 and above, including every CJK ideograph, take the culture-sensitive
            // path; ASCII and Latin-1 characters come back unchanged.
            if (Convert.ToChar(sHzd) < 0 || Convert.ToChar(sHzd) >= 256)
            {
                // The caller's culture is saved and then restored in finally, so it is back in
                // place even if the comparison throws.
                CultureInfo previous = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("zh-CN");
                try
                {
                    return GetFirstLetter(sHzd);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = previous;
                }
            }
            else
            {
                return sHzd;
            }
        }

        private static string GetFirstLetter(string sHzd)
        {
            // string.CompareTo uses the current culture, which ConvertCharacter sets to zh-CN so
            // the pinyin sort order applies. The first threshold the character sorts
            // before decides the result, so these checks must stay in ascending order. Characters
            // sorting before the first threshold or after the last come back unchanged.
            if (sHzd.CompareTo("帀") < 0)
                return sHzd;
            // Results depend on the zh-CN collation data the runtime's globalization library
            // supplies, so another platform can move a character between branches.
            if (sHzd.CompareTo("座") < 0)
                return "z";
            if (sHzd.CompareTo("咗") < 0)
                return "z";
            if (sHzd.CompareTo("匝") < 0)
                return "z";
            if (sHzd.CompareTo("竀") < 0)
                return "z";
            if (sHzd.CompareTo("栽") < 0)
                return "z";
            if (sHzd.CompareTo("载") < 0)
                return "z";
            if (sHzd.CompareTo("再") < 0)
                return "z";
            if (sHzd.CompareTo("暂") < 0)
                return "z";
            if (sHzd.CompareTo("赞") < 0)
                return "z";
            if (sHzd.CompareTo("攒") < 0)
                return "z";
            if (sHzd.CompareTo("咱") < 0)
                return "z";
            if (sHzd.CompareTo("簪") < 0)
                return "z";
            if (sHzd.CompareTo("偺") < 0)
                return "z";
            if (sHzd.CompareTo("昝") < 0)
                return "z";
            if (sHzd.CompareTo("怎") < 0)
                return "z";
            if (sHzd.CompareTo("增") < 0)
                return "z";
            if (sHzd.CompareTo("祖") < 0)
                return "z";
            if (sHzd.CompareTo("組") < 0)
                return "z";
            // From here the result is "zh"; any character reaching this check already sorts at or
            // after every earlier threshold.
            if (sHzd.CompareTo("再") < 0)
                return "zh";
            if (sHzd.CompareTo("祯") < 0)
                return "zh";
            if (sHzd.CompareTo("贞") < 0)
                return "zh";
            if (sHzd.CompareTo("胗") < 0)
                return "zh";
            if (sHzd.CompareTo("珍") < 0)
                return "zh";
            return sHzd;
        }
    }
}
