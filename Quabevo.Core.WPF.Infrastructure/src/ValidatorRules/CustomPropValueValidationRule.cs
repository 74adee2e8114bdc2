/*
 * Checks a TextBox holding a custom property name against a TextBox holding its value. Input is
 * rejected only when the value box has text and the name box is empty. With TypeMark
 * "customValue", the incoming value is mirrored into the value TextBox, the name box's Text
 * binding source is pushed so the name side validates again, and the call passes. A static flag
 * makes the customValue call that follows that write pass at once and then resets.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class CustomPropValueValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Static and shared by every instance of this class; it guards only the write into the
        /// value TextBox below.
        /// </summary>
        private static bool _isValidating = false;

        /// <summary>
        /// 属性名称控件
        /// </summary>
        public DependencyObject CustomNameElement { get; set; }

        /// <summary>
        /// 属性值控件
        /// </summary>
        public DependencyObject CustomValueElement { get; set; }

        /// <summary>
        /// 验证类型,标记名称/标记值
        /// </summary>
        public string TypeMark { get; set; }


        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IsEnableValidate == false)
            {
                return new ValidationResult(true, null);
            }

            if (CustomNameElement != null && CustomValueElement != null)
            {
                string name, customValue;
                name = customValue = string.Empty;

                var customValueTextBox = CustomValueElement as TextBox;
                if (customValueTextBox != null)
                {
                    customValue = customValueTextBox.Text;

                    // Only the value side mirrors the incoming value; other TypeMark values just
                    // read the TextBox text.
                    if (TypeMark != null && TypeMark == "customValue")
                    {
                        if (_isValidating)
                        {
                            _isValidating = false;
                            return new ValidationResult(true, null);
                        }
                        if (!_isValidating)
                        {
                            // Example: value null and box text "x" compare as "" versus "x", so
                            // the flag is set and the box is cleared to "".
                            if ((value ?? string.Empty).ToString() != customValue)
                            {
                                _isValidating = true;
                                customValueTextBox.Text = value != null ? value.ToString() : string.Empty;
                            }
                        }
                    }
                }

                if (CustomNameElement is TextBox)
                {
                    // The value side stops here as valid, after asking the name box's binding to
                    // update its source and so run its rules.
                    if (TypeMark == "customValue")
                    {
                        ((TextBox)CustomNameElement).GetBindingExpression(TextBox.TextProperty).UpdateSource();
                        return new ValidationResult(true, null);
                    }
                    name = ((TextBox)CustomNameElement).Text;
                }

                bool isNameEmpty = string.IsNullOrEmpty(name);
                bool isCustomValueEmpty = string.IsNullOrEmpty(customValue);

                // Example: name "" with value "10" fails; name "" with value "" passes; name
                // "Color" with value "10" passes.
                if (isCustomValueEmpty == false)
                {
                    if (isNameEmpty)
                    {
                        return new ValidationResult(false, ErrorMessage);
                    }
                    return new ValidationResult(true, null);
                }
                return new ValidationResult(true, null);
            }

            // If either element is unset, the rule always fails.
            return new ValidationResult(false, ErrorMessage);
        }
    }
}
