/*
 * Supplier existence rules. The base rule returns a passing result for every value. The Ex variant
 * reads its own switch first and then defers to the base, so neither rule fails any value.
 */
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;

namespace Quabevo.View.Base.ValidationRules
{
    public class SupplierExistValidationRule : BaseValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(true, null);
        }
    }

    /// <summary>
    /// 须附带条件的供应商是否存在验证规则. 
    /// </summary>
    public class SupplierExistValidationRuleEx : SupplierExistValidationRule
    {
        /// <summary>
        /// 是否可知验证
        /// </summary>
        public bool IsValidatorEnabled { get; set; }

        /// <summary>
        /// 验证方法
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            //不需要验证,直接返回
            if (!IsValidatorEnabled)
            {
                // IsValidatorEnabled defaults to false, so this branch is taken unless the flag is
                // set.
                return new ValidationResult(true, null);
            }

            //需要验证
            return base.Validate(value, cultureInfo);
        }
    }
}
