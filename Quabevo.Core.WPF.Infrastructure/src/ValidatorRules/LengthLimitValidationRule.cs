using System.Globalization;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// Limits the digits of a number: at most IntegerLength before the decimal point and at most
    /// DecimalLength after it (a limit of 0 or less is no limit). Empty input passes.
    /// </summary>
    public class LengthLimitValidationRule : BaseValidationRule
    {
        public int IntegerLength { get; set; }

        public int DecimalLength { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate || value == null)
                return new ValidationResult(true, null);

            var text = value.ToString().Trim().TrimStart('-', '+');
            if (text.Length == 0)
                return new ValidationResult(true, null);

            var point = text.IndexOf('.');
            var integerPart = point < 0 ? text : text.Substring(0, point);
            var decimalPart = point < 0 ? string.Empty : text.Substring(point + 1);

            if ((IntegerLength > 0 && integerPart.Length > IntegerLength)
                || (DecimalLength > 0 && decimalPart.Length > DecimalLength))
                return new ValidationResult(false, ErrorMessage);

            return new ValidationResult(true, null);
        }
    }
}
