using System;
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class DateLessThanTodayValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            // Null or empty input counts as valid, as in the other date rules.
            if (value.IsNullOrEmpty())
                return new ValidationResult(true, null);

            // Passes only a date before today; today and later dates fail.
            DateTime date;
            if (!DateTime.TryParse(value.ToString(), out date) || date >= DateTime.Today)
                return new ValidationResult(false, ErrorMessage);

            return new ValidationResult(true, null);
        }
    }
}
