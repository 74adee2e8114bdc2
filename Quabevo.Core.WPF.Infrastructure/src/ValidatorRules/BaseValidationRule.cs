using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// Base of the project's validation rules: a switch that turns the rule on and the message a
    /// failed check reports.
    /// </summary>
    public abstract class BaseValidationRule : ValidationRule
    {
        /// <summary>
        /// Off by default; a rule whose switch is off lets every value pass.
        /// </summary>
        public bool IsEnableValidate { get; set; }

        /// <summary>
        /// Error content of the ValidationResult returned when the check fails.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
