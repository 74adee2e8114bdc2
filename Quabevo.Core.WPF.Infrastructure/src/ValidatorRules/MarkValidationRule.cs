/*
 * Gives a one-shot error: setting HasErrorMark makes the next validation fail with ErrorMessage,
 * and the flag is then cleared.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class MarkValidationRule : BaseValidationRule
    {
        public bool HasErrorMark { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            if (HasErrorMark)
            {
                // Clearing the flag here means a second Validate call passes unless HasErrorMark
                // is set again.
                HasErrorMark = false;

                return new ValidationResult(false, ErrorMessage);
            }

            return new ValidationResult(true, null);
        }
    }
}
