using System;
using System.Globalization;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class DateLessThanTodayValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            // Rejects any date before the current clock time, so a date-only value for today
            // fails.
            DateTime date;
            if (!DateTime.TryParse(value.ToString(), out date) || date < DateTime.Now)
                return new ValidationResult(false, ErrorMessage);

            return new ValidationResult(true, null);
        }
    }
}
