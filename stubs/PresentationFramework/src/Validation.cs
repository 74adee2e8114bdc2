// Run-time stand-ins for WPF's validation rule types, so that 045's rules (103's BaseValidationRule and below) load under
// Mono. ValidationResult only keeps what its constructor is given, as WPF's does; nothing validates here.
using System.Globalization;

namespace System.Windows.Controls
{
    /// <summary>
    /// The base of binding validation rules.
    /// </summary>
    public abstract class ValidationRule
    {
        public abstract ValidationResult Validate(object value, CultureInfo cultureInfo);
    }

    /// <summary>
    /// The outcome of a rule: valid or not, and the error shown.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(bool isValid, object errorContent)
        {
            IsValid = isValid;
            ErrorContent = errorContent;
        }

        public bool IsValid { get; }

        public object ErrorContent { get; }

        public static ValidationResult ValidResult { get; } = new ValidationResult(true, null);
    }
}
