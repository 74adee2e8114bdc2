/*
 * Requires a value that is non-null, not empty by the IsNullOrEmpty extension, and not equal to
 * NullElement, so a chosen sentinel object counts as missing.
 */
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class NotNullIncludeNullElementValidationRule : BaseValidationRule
    {
        /// <summary>
        /// NullElement is compared through value.Equals. Left null, it adds no extra rejection,
        /// because null values already fail before the comparison.
        /// </summary>
        public object NullElement { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            if (value != null && !value.IsNullOrEmpty() && !value.Equals(NullElement))
                return new ValidationResult(true, null);

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
