using System.Globalization;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// 控制可选的isvalidatorenabled属性，让控件不再需要validatorRule属性
    /// </summary>
    public class TelGroupNotNullValidataionRuleEx : TelGroupNotNullValidataionRule
    {
        /// <summary>
        /// 控制是否启用校验
        /// </summary>
        public bool IsValidatorEnabled { get; set; }

        /// <summary>
        /// Performs application-specific validation on input values.
        /// </summary>
        /// <param name="value">The value object to validate.</param>
        /// <param name="cultureInfo">The <see cref="T:System.Globalization.CultureInfo"/> object to use for validation.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationResult"/> object that indicates whether the entered value is valid.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Every value passes until IsValidatorEnabled is set to true, since it defaults to
            // false.
            if (IsValidatorEnabled == false)
            {
                return new ValidationResult(true, null);
            }
            return base.Validate(value, cultureInfo);
        }
    }
}
