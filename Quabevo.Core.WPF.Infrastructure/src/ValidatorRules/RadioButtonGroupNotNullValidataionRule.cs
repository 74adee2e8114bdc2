/*
 * Passes when the bound value reads as true or the GroupElement radio button is checked. Otherwise
 * it fails with ErrorMessage.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    public class RadioButtonGroupNotNullValidataionRule : BaseValidationRule
    {
        #region --------------------------------- Properties ---------------------------------

        public DependencyObject GroupElement { get; set; }

        #endregion

        #region --------------------------------- Override Methods ---------------------------------

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (!IsEnableValidate)
                return new ValidationResult(true, null);

            var firstRadioButton = GroupElement as RadioButton;

            // The value's text goes through bool.Parse, so a bound true passes without consulting
            // GroupElement.
            if (value != null && bool.Parse(value.ToString()))
                return new ValidationResult(true, null);

            // A null IsChecked, meaning the indeterminate state, is treated as unchecked and falls
            // through to the error.
            if (firstRadioButton.IsChecked != null)
                if (firstRadioButton.IsChecked.Value == true)
                    return new ValidationResult(true, null);

            return new ValidationResult(false, ErrorMessage);
        }

        #endregion
    }
}
