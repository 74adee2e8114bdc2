/*
 * Requires the bound value to parse as a double equal to the number in the TextBox given as
 * CompareValue. Empty input, text that does not parse on either side, or an unset CompareValue all
 * fail. Checking runs only while both IsValidatorEnabled and the inherited IsEnableValidate are
 * on.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// 数值校验
    /// </summary>
    public class NotEqualValidationRule : BaseValidationRule
    {
        /// <summary>
        /// 比较数值
        /// </summary>
        public DependencyObject CompareValue { get; set; }

        /// <summary>
        /// 控制是否启用校验
        /// </summary>
        public bool IsValidatorEnabled { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IsValidatorEnabled == false)
            {
                return new ValidationResult(true, null);
            }

            if (IsEnableValidate == false)
            {
                return new ValidationResult(true, null);
            }

            // Unlike rules that leave emptiness to others, an empty value fails here.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return new ValidationResult(false, ErrorMessage);
            }

            var curValue = value.ToString();
            double curNumb;
            if (double.TryParse(curValue, out curNumb) == false)
            {
                return new ValidationResult(false, ErrorMessage);
            }

            if (CompareValue == null)
            {
                return new ValidationResult(false, ErrorMessage);
            }
            // CompareValue is cast to TextBox, and its trimmed text is parsed.
            var cValue = ((TextBox)CompareValue).Text.Trim();
            double cNumb;
            if (double.TryParse(cValue, out cNumb) == false)
            {
                return new ValidationResult(false, ErrorMessage);
            }
            // Exact double comparison: "2" matches "2.0", but "2" and "2.01" differ and fail.
            if (cNumb != curNumb)
            {
                return new ValidationResult(false, ErrorMessage);
            }
            return new ValidationResult(true, null);
        }
    }
}
