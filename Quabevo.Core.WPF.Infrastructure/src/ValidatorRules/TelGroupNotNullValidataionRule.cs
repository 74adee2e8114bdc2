/*
 * Requires at least one usable contact across three TextBoxes: country code, telephone number and
 * mobile number. TypeMark chooses which field this instance checks. That field is judged by the
 * incoming value, and the other fields by their current text. The country-code and telephone sides
 * fail only when their own value and the mobile box are both empty. The mobile side fails only
 * when it and both other boxes are empty.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// 电话绑定为一个对象属性的验证
    /// </summary>
    public class TelGroupNotNullValidataionRule : BaseValidationRule
    {
        /// <summary>
        /// 国家电话区号
        /// </summary>
        public DependencyObject CountryNoElement { get; set; }

        /// <summary>
        /// 省市电话区号
        /// </summary>
        public DependencyObject TelNoElement { get; set; }

        /// <summary>
        /// 手机电话号码
        /// </summary>
        public DependencyObject MobileNoElement { get; set; }

        /// <summary>
        /// Matched case-insensitively against "countryno", "telno" and "mobileno". Any other text
        /// fails, and a null TypeMark throws on ToLower.
        /// </summary>
        public string TypeMark { get; set; }//验证类型,区号/号码/手机
        public string CurrentTypeMark { get; set; }//区号/号码/手机

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IsEnableValidate == false)
            {
                return new ValidationResult(true, null);
            }

            // All three elements are cast to TextBox. If any is unset, the rule fails.
            if (CountryNoElement != null && TelNoElement != null && MobileNoElement != null)
            {
                string countryNo = ((TextBox)CountryNoElement).Text;
                string telNo = ((TextBox)TelNoElement).Text;
                string mobileNo = ((TextBox)MobileNoElement).Text;
                bool isCountryNoEmpty = string.IsNullOrEmpty(countryNo);
                bool isTelNoEmpty = string.IsNullOrEmpty(telNo);
                bool isMobileNoEmpty = string.IsNullOrEmpty(mobileNo);

                switch (TypeMark.ToLower())
                {
                    case "countryno":
                        // A value that is not a string counts as empty through the as cast.
                        // Example: an empty country code passes while the mobile box has text, and
                        // the telephone box is not consulted.
                        if (string.IsNullOrEmpty(value as string) && isMobileNoEmpty)
                        {
                            return new ValidationResult(false, ErrorMessage);
                        }
                        else
                        {
                            return new ValidationResult(true, null);
                        }
                    case "telno":
                        if (string.IsNullOrEmpty(value as string) && isMobileNoEmpty)
                        {
                            return new ValidationResult(false, ErrorMessage);
                        }
                        else
                        {
                            return new ValidationResult(true, null);
                        }
                    case "mobileno":
                        // The mobile side uses the incoming value rather than isMobileNoEmpty,
                        // because the mobile box's text may not yet hold the pending input.
                        if (isCountryNoEmpty && isTelNoEmpty && string.IsNullOrEmpty(value as string))
                        {
                            return new ValidationResult(false, ErrorMessage);
                        }
                        else
                        {
                            return new ValidationResult(true, null);
                        }
                    // An unrecognized TypeMark always fails.
                    default:
                        return new ValidationResult(false, ErrorMessage);
                }
            }

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
