/*
 * Checks a ComboBox that picks a name against a TextBox that holds a custom value. A value fails
 * only when the TextBox has text and the ComboBox has no selected item. TypeMark tells which side
 * this instance serves. On the "customValue" side, the rule mirrors the incoming value into the
 * TextBox, refreshes the ComboBox Text binding source so the name side validates again, and
 * passes. A static flag makes the first customValue call after that TextBox write pass at once.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class ComboBoxCustomPropValueValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Static, so every instance of this class shares the flag. It is set just before the
        /// TextBox write and cleared by the next customValue call.
        /// </summary>
        private static bool _isValidating = false;

        /// <summary>
        /// 属性名称控件
        /// </summary>
        public DependencyObject ComboBoxElement { get; set; }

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

            if (ComboBoxElement != null && CustomValueElement != null)
            {
                string name, customValue;
                // Both strings start empty, so a missing TextBox or ComboBox counts as an empty
                // field.
                name = customValue = string.Empty;

                var customValueTextBox = CustomValueElement as TextBox;
                if (customValueTextBox != null)
                {
                    customValue = customValueTextBox.Text;

                    if (TypeMark != null && TypeMark == "customValue")
                    {
                        if (_isValidating)
                        {
                            _isValidating = false;
                            return new ValidationResult(true, null);
                        }
                        if (!_isValidating)
                        {
                            // Example: value "5" and TextBox text "" differ, so the flag is set
                            // and the TextBox becomes "5". A null value is compared as "", so
                            // equal strings skip the write.
                            if ((value ?? string.Empty).ToString() != customValue)
                            {
                                _isValidating = true;
                                customValueTextBox.Text = value != null ? value.ToString() : string.Empty;
                            }
                        }
                    }
                }

                if (ComboBoxElement is ComboBox)
                {
                    // The value side ends here as valid; it only pushes the ComboBox Text binding
                    // so the name side's rule runs again.
                    if (TypeMark == "customValue")
                    {
                        ((ComboBox)ComboBoxElement).GetBindingExpression(ComboBox.TextProperty).UpdateSource();
                        return new ValidationResult(true, null);
                    }
                    // The name is the selected item's ToString, not the ComboBox's typed Text.
                    name = ((ComboBox)ComboBoxElement).SelectedItem != null ? ((ComboBox)ComboBoxElement).SelectedItem.ToString() : string.Empty;
                }

                bool isNameEmpty = string.IsNullOrEmpty(name);
                bool isCustomValueEmpty = string.IsNullOrEmpty(customValue);

                // Fails only for a non-empty custom value with no name selected; an empty custom
                // value passes whatever the ComboBox holds.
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

            // Fails whenever either referenced element is unset.
            return new ValidationResult(false, ErrorMessage);
        }
    }
}
