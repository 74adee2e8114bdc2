/*
 * Accepts text that parses as a double greater than zero. Unlike the date rules, empty text is an
 * error here, not a pass.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class GreaterThanZeroValidataionRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            var strValue = value.ToString();

            double dblValue;
            // The parse uses the thread's current culture, not the cultureInfo argument. For
            // example, "5" passes, while "0" and "-3" fail.
            if (string.IsNullOrEmpty(strValue) || !double.TryParse(strValue, out dblValue) || dblValue <= 0)
                return new ValidationResult(false, ErrorMessage);

            return new ValidationResult(true, null);
        }
    }
}
