using System;
using System.IO;
using System.Linq;
using Quabevo.Core.Common.SOACaller;

namespace Quabevo.Core.Infrastructure.Helpers
{
    public static class ExcelHelper
    {
        /// <summary>
        /// The folder of the Excel import and export templates, beside the print templates under
        /// the user's data folder; no trailing separator, callers append "\" and the file name.
        /// </summary>
        public static string TemplatePath
        {
            get { return Path.Combine(UrlHelper.DocumentPath, "QuabevoData", "Template"); }
        }

        /// <summary>
        /// Opens a saved workbook with the program the system associates with its file type.
        /// </summary>
        public static void OpenExcel(string fileName)
        {
            System.Diagnostics.Process.Start(fileName);
        }
    

        /// <summary>
        /// The 0-based column index of a column letter as NPOI's GetCell takes it: "A" = 0, "Z" = 25, "AA" = 26.
        /// </summary>
        public static int GetColIndexByLetter(string letter)
        {
            return letter.ToUpperInvariant().Aggregate(0, (index, c) => index * 26 + c - 'A' + 1) - 1;
        }

        /// <summary>
        /// A bill date as the printed forms show it (yyyy-MM-dd); no date gives an empty cell.
        /// </summary>
        public static string FormatDateTime(this DateTime? value)
        {
            return value.HasValue ? value.Value.ToString("yyyy-MM-dd") : string.Empty;
        }

        /// <summary>
        /// A fax or telephone number with its country and area codes before it, e.g. "86-21-12345678";
        /// empty parts are left out.
        /// </summary>
        public static string FormatFaxTelephone(this string number, string areaNo = "", string countryNo = "")
        {
            return string.Join("-", new[] { countryNo, areaNo, number }.Where(x => !string.IsNullOrEmpty(x)));
        }

        /// <summary>
        /// An amount in Chinese capital numerals as written on bills, e.g. 1005.30 = "壹仟零伍元叁角整",
        /// 0 = "零元整"; rounded to fen, a negative amount starts with "负".
        /// </summary>
        public static string CurrencyToChineseUpper(this decimal value)
        {
            const string digits = "零壹贰叁肆伍陆柒捌玖";
            const string units = "拾佰仟";
            var fen = (long)Math.Round(Math.Abs(value) * 100, MidpointRounding.AwayFromZero);
            var yuan = fen / 100;
            var result = string.Empty;
            var group = 0;
            var pendingZero = false;
            for (var rest = yuan; rest > 0; rest /= 10000, group++)
            {
                var part = rest % 10000;
                var text = string.Empty;
                var zero = false;
                for (var i = 0; i < 4 && part > 0; i++, part /= 10)
                {
                    var d = (int)(part % 10);
                    if (d == 0) { zero = text.Length > 0; continue; }
                    text = digits[d] + (i > 0 ? units[i - 1].ToString() : string.Empty) + (zero ? "零" : string.Empty) + text;
                    zero = false;
                }
                if (text.Length > 0)
                {
                    result = text + (group % 2 == 1 ? "万" : string.Empty) + new string('亿', group / 2) + (pendingZero && result.Length > 0 ? "零" : string.Empty) + result;
                }
                pendingZero = rest % 10000 < 1000;
            }
            result = (result.Length > 0 ? result : "零") + "元";
            var jiao = (int)(fen % 100 / 10);
            var cent = (int)(fen % 10);
            result += jiao == 0 && cent == 0 ? "整" : (jiao > 0 ? digits[jiao] + "角" : "零") + (cent > 0 ? digits[cent] + "分" : "整");
            return (value < 0 && fen > 0 ? "负" : string.Empty) + result;
        }
    }
}
