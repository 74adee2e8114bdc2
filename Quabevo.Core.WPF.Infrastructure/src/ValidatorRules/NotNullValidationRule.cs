/*
 * Fails with ErrorMessage when the value is null or empty, unless IsEnableValidate is off.
 */
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// روتین کنترل مقدار عنصر که خالی نباشد
    /// </summary>
    public class NotNullValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            // Emptiness is decided entirely by the IsNullOrEmpty extension, so its rules define
            // what counts as empty for non-string values.
            if (!value.IsNullOrEmpty())
                return new ValidationResult(true, null);

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
