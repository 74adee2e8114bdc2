/*
 * Range rule for a pair of min and max TextBoxes. It fails when either text is not a number or max
 * is below min, and passes when either box is empty. After a passing check, UpdateOtherSource
 * pushes the binding source of MinText and then, on a later call, MaxText, so those boxes run
 * their rules again. A static dictionary records which boxes were pushed. Once both keys are
 * present, the dictionary is cleared, which ends the chain of re-validations.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// 区间校验，应用于大小值中间的input校验。
    /// </summary>
    public class NotLessValidationRule : BaseValidationRule
    {
        /// <summary>
        /// 大值
        /// </summary>
        public DependencyObject MaxText { get; set; }

        /// <summary>
        /// 小值
        /// </summary>
        public DependencyObject MinText { get; set; }

        /// <summary>
        /// Static, so all instances share it. It holds only the keys "MinText" and "MaxText", and
        /// the bool values are never read.
        /// </summary>
        private static Dictionary<string, bool> Dictionary = new Dictionary<string, bool>();

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IsEnableValidate == false)
            {
                return new ValidationResult(true, null);
            }

            if (MaxText != null && MinText != null)
            {
                double curMax = 0;
                double curMin = 0;
                string maxValueString = ((TextBox)MaxText).Text.Trim();
                string minValueString = ((TextBox)MinText).Text.Trim();
                // Example: max "" and min "3" passes, since a half-filled range is not checked.
                if (string.IsNullOrEmpty(maxValueString) || string.IsNullOrEmpty(minValueString))
                {
                    // When both boxes were already pushed, the cycle resets. Otherwise the boxes
                    // are pushed so they re-validate against the now-incomplete pair.
                    if (Dictionary.ContainsKey("MinText") && Dictionary.ContainsKey("MaxText"))
                    {
                        Dictionary.Clear();
                    }
                    else
                    {
                        UpdateOtherSource();
                    }

                    return new ValidationResult(true, null);
                }
                if (double.TryParse(maxValueString.ToString(), out curMax) == false)
                {
                    return new ValidationResult(false, ErrorMessage);
                }
                if (double.TryParse(minValueString.ToString(), out curMin) == false)
                {
                    return new ValidationResult(false, ErrorMessage);
                }
                // Equal bounds pass: max 5 with min 5 is valid. Max 4 with min 5 fails and pushes
                // neither box.
                if (curMax < curMin)
                {
                    return new ValidationResult(false, ErrorMessage);
                }

                return UpdateOtherSource();
            }
            // If either TextBox is unset, the rule always fails.
            return new ValidationResult(false, ErrorMessage);
        }
        /// <summary>
        /// Trace from an empty dictionary: the first call adds "MinText" and updates MinText's
        /// source; the next adds "MaxText" and updates MaxText; the third finds both keys and
        /// clears them. Every call returns valid.
        /// </summary>
        private ValidationResult UpdateOtherSource()
        {
            if (Dictionary.ContainsKey("MinText") && Dictionary.ContainsKey("MaxText"))
            {
                Dictionary.Clear();
            }
            else
            {
                if (!Dictionary.ContainsKey("MinText"))
                {

                    Dictionary.Add("MinText", true);
                    ((TextBox)MinText).GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }
                else if (!Dictionary.ContainsKey("MaxText"))
                {

                    Dictionary.Add("MaxText", true);
                    ((TextBox)MaxText).GetBindingExpression(TextBox.TextProperty).UpdateSource();
                }

                return new ValidationResult(true, null);
            }
            return new ValidationResult(true, null);
        }
    }
}
