/*
 * Accepts a date strictly after the current moment and no more than 180 days ahead. Disabled
 * validation and null or empty input pass.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class DateGreaterThanTodayLessThanDateValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            if (value.IsNullOrEmpty())
                return new ValidationResult(true, null);

            DateTime date;
            // Both bounds use DateTime.Now, so time of day matters: a date-only entry for today
            // parses as midnight and fails once the day has begun. Unparseable text also fails.
            if (!DateTime.TryParse(value.ToString(), out date) || date <= DateTime.Now || date > DateTime.Now.AddDays(180))
                return new ValidationResult(false, ErrorMessage);

            return new ValidationResult(true, null);
        }
    }
}
