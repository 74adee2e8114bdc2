/*
 * Runs a not-empty check only when a three-state switch allows it. A null CanValidateMark skips
 * validation, IsOppsite inverts its value, and only an effective true goes on to IsEnableValidate
 * and the emptiness test.
 */
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// For Check should validate or Not
    /// </summary>
    public class NotNullMarkValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Null means never validate, whatever IsOppsite is set to. For example, CanValidateMark
        /// false with IsOppsite true gives an effective true, so empty input fails.
        /// </summary>
        public bool? CanValidateMark { get; set; }

        public bool IsOppsite { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!CanValidateMark.HasValue)
                return new ValidationResult(true, null);

            var canValidateMark = CanValidateMark.Value;

            if (IsOppsite)
                canValidateMark = !canValidateMark;

            if (!canValidateMark)
                return new ValidationResult(true, null);

            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            if (!value.IsNullOrEmpty())
                return new ValidationResult(true, null);

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
