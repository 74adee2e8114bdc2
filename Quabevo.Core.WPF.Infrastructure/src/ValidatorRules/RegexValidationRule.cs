/*
 * Validates text against RegexRuleString, requiring a match or, with IsOpposite, forbidding one.
 * Null or empty values always pass. IsIgnoreCase switches to case-insensitive matching, and IsTrim
 * strips surrounding whitespace before the test.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class RegexValidationRule : BaseValidationRule
    {
        #region 属性

        private string _regexRuleString;
        public string RegexRuleString
        {
            get
            {
                return _regexRuleString;
            }
            set
            {
                _regexRuleString = value;
            }
        }

        /// <summary>
        /// 是否相反
        /// </summary>
        public bool IsOpposite { get; set; }

        /// <summary>
        /// 是否忽略大小写
        /// </summary>
        public bool IsIgnoreCase { get; set; }

        /// <summary>
        /// 是否需要先Trim再校验
        /// </summary>
        public bool IsTrim { get; set; }
        #endregion

        /// <summary>
        /// Lets the rule be created first and configured through its properties afterwards, as in
        /// XAML markup. The other constructor leaves IsTrim false.
        /// </summary>
        public RegexValidationRule() : base()
        {
        }

        /// <summary>
        /// 初始化正则验证规则类实例
        /// </summary>
        /// <param name="regexRuleString">正则表达式规则字符串</param>
        /// <param name="isOpposite">是否相反</param>
        /// <param name="isIgnoreCase">是否忽略大小写</param>
        public RegexValidationRule(string regexRuleString, bool isOpposite = false, bool isIgnoreCase = false)
        {
            _regexRuleString = regexRuleString;
            IsOpposite = isOpposite;
            IsIgnoreCase = isIgnoreCase;
        }

        /// <summary>
        /// 当正则表达式正确时返回true
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IsEnableValidate == false)
            {
                return new ValidationResult(true, null);
            }
            // The empty check runs before trimming, so whitespace-only text with IsTrim set is
            // trimmed to "" and still tested against the pattern.
            if (value == null || value.ToString().Equals(""))
            {
                return new ValidationResult(true, null);
            }
            if (IsTrim)
            {
                value = value.ToString().Trim();
            }

            if (IsOpposite == false)
            {
                // IsMatch succeeds on a match anywhere unless the pattern is anchored: "\d+"
                // accepts "ab12", while "^\d+$" rejects it. A null pattern makes IsMatch throw
                // ArgumentNullException.
                if (Regex.IsMatch(value.ToString(), _regexRuleString, IsIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None))
                {
                    return new ValidationResult(true, null);
                }
                return new ValidationResult(false, ErrorMessage);
            }
            else
            {
                // Inverted test: any match fails, so the pattern "\s" rejects "a b" and accepts
                // "ab".
                if (Regex.IsMatch(value.ToString(), _regexRuleString, IsIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None))
                {
                    return new ValidationResult(false, ErrorMessage);
                }
                return new ValidationResult(true, null);
            }
        }
    }
}
