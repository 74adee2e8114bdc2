/*
 * Adds its own IsValidatorEnabled switch to NotNullValidationRule and replaces the check without
 * calling the base. A value is valid when either switch is off or it passes the IsNotNullOrEmpty
 * extension; otherwise it fails with ErrorMessage.
 */
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// 控制可选的isvalidatorenabled属性，让控件不再需要validatorRule属性
    /// </summary>
    public class NotNullValidationRuleEx : NotNullValidationRule
    {
        /// <summary>
        /// 控制是否启用校验
        /// </summary>
        public bool IsValidatorEnabled { get; set; }

        /// <summary>
        /// 验证通过
        /// </summary>
        private static readonly ValidationResult ValidatedResult = new ValidationResult(true, null);

        /// <summary>
        /// Successes return the one cached ValidatedResult instance. A failure is built per call so
        /// it carries the current ErrorMessage.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IsValidatorEnabled == false)
            {
                return ValidatedResult;
            }

            if (IsEnableValidate == false)
            {
                return ValidatedResult;
            }

            if (value.IsNotNullOrEmpty())
            {
                return ValidatedResult;
            }

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
