/*
 * Rejects text that is not a whole number between MinValue and MaxValue inclusive. Empty input
 * passes, and other rules decide whether a value is required.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// 用于验证输入的整数是否在指定范围内的校验
    /// </summary>
    public class IntegerRangeValidationRule : BaseValidationRule
    {
        /// <summary>
        /// 最小验证数值
        /// </summary>
        public int MinValue { get; set; }

        /// <summary>
        /// 最大校验数值
        /// </summary>
        public int MaxValue { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IsEnableValidate == false)
            {
                return new ValidationResult(true, null);
            }

            //未输入验证，交由另一个验证处理是否需要输入
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return new ValidationResult(true, null);
            }

            var valueString = value.ToString();
            int intValue;
            // Example with 1..10: "11" fails the range check, while "2.5" and "abc" fail to parse.
            // "10" and "1" pass because both bounds are inclusive.
            if (!int.TryParse(valueString, out intValue) || intValue > MaxValue || intValue < MinValue)
            {
                // The default message is written into ErrorMessage once, so later failures reuse
                // that text even if the bounds change.
                if (string.IsNullOrWhiteSpace(ErrorMessage))
                {
                    ErrorMessage = string.Format("值必须在{0}到{1}之间", MinValue.ToString(), MaxValue.ToString());
                }
                return new ValidationResult(false, ErrorMessage);
            }

            return new ValidationResult(true, null);
        }
    }
}
