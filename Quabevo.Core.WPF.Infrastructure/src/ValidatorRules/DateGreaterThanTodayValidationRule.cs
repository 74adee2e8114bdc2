/*
 * Accepts a date at or after the current moment, and lets disabled validation and null or empty
 * input pass.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class DateGreaterThanTodayValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            if (value.IsNullOrEmpty())
                return new ValidationResult(true, null);

            DateTime date;
            // The check compares against DateTime.Now, not the start of today, so a date-only
            // entry for today (midnight) fails once the day has begun.
            if (!DateTime.TryParse(value.ToString(), out date) || date < DateTime.Now)
                return new ValidationResult(false, ErrorMessage);

            return new ValidationResult(true, null);
        }
    }
}
