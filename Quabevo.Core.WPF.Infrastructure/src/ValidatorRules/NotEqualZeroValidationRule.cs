using System.Globalization;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    ///   برای اعتبار سنجی بخش هایی از قبیل فیلدهای پول و عدد استفاده می شود که دارای عدد 0
    ///     نباید باشد.
    /// </summary>
    public class NotEqualZeroValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Null or empty input passes. Only a filled-in value that is zero or not a number
            // fails.
            if (!IsEnableValidate || value == null || string.IsNullOrEmpty(value.ToString()))
                return new ValidationResult(true, null);

            var strValue = value.ToString();

            double dblValue;
            // The comparison is exact, so 0.001 and -5 pass.
            if (!double.TryParse(strValue, out dblValue) || 0 == dblValue)
                return new ValidationResult(false, ErrorMessage);

            return new ValidationResult(true, null);
        }
    }
}
