/*
 * A WPF validation rule that reports every value as valid, ignoring both the value and the culture
 * it receives.
 */
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;

namespace Quabevo.View.Base.ValidationRules
{
    public class InputContentExistValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(true, null);
        }
    }
}
