/*
 * Cross-field rule for a province ComboBox, a city ComboBox and an address TextBox. Once any of
 * the three holds something, the province and the address must be filled too. SelfController names
 * the control this instance is attached to, and that control's pending value replaces its current
 * SelectedValue or Text. When a required field other than its own is empty, the rule pushes that
 * control's binding source so it validates again. Only the instance's own control can receive a
 * failure. The city is read but never required.
 */
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

// ReSharper disable once CheckNamespace

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// 国家省市地址校验规则
    /// </summary>
    public class ProvinceCityAddressPairValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Static and shared by every instance. Set just before the address write below, it makes
        /// the next address validation return valid once and then clear.
        /// </summary>
        private static bool _isValidating = false;

        public ComboBox ProvinceComboBox { get; set; }

        public ComboBox CityComboBox { get; set; }

        public TextBox AddressTextBox { get; set; }

        /// <summary>
        /// Compared with each control to decide whose current value the incoming value replaces.
        /// </summary>
        public object SelfController { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IsEnableValidate == false)
            {
                return new ValidationResult(true, null);
            }

            if (ProvinceComboBox != null && CityComboBox != null && AddressTextBox != null)
            {
                object provinceId = ProvinceComboBox.SelectedValue;
                object cityId = CityComboBox.SelectedValue;
                object address = AddressTextBox.Text;

                // Equals falls back to reference equality for these controls, so SelfController
                // must be the very same control object. For example, when it is CityComboBox,
                // cityId becomes the incoming value.
                if (Equals(SelfController, ProvinceComboBox))
                {
                    provinceId = value;
                }
                if (Equals(SelfController, CityComboBox))
                {
                    cityId = value;
                }
                if (Equals(SelfController, AddressTextBox))
                {
                    address = value;
                }

                // The check is triggered by any non-empty field, the city included.
                if (provinceId.IsNotNullOrEmpty() || cityId.IsNotNullOrEmpty() || address.IsNotNullOrEmpty())
                {
                    if (provinceId.IsNullOrEmpty())
                    {
                        if (Equals(SelfController, ProvinceComboBox))
                        {
                            return new ValidationResult(false, ErrorMessage);
                        }

                        // Uses the SelectedValue binding first and falls back to the Text binding.
                        // A province with neither binding is skipped.
                        var bindingExpression = ProvinceComboBox.GetBindingExpression(ComboBox.SelectedValueProperty)
                                                ?? ProvinceComboBox.GetBindingExpression(ComboBox.TextProperty);
                        if (bindingExpression != null)
                        {
                            bindingExpression.UpdateSource();
                        }
                    }

                    if (address.IsNullOrEmpty())
                    {
                        if (Equals(SelfController, AddressTextBox))
                        {
                            if (_isValidating)
                            {
                                _isValidating = false;
                                return new ValidationResult(true, null);
                            }
                            if (_isValidating == false)
                            {
                                _isValidating = true;
                                // The own address is empty: the flag is set before the TextBox
                                // receives the incoming value, so the next address validation,
                                // including one raised by this write, passes once. This call
                                // itself fails.
                                AddressTextBox.Text = value != null ? value.ToString() : string.Empty;
                                return new ValidationResult(false, ErrorMessage);
                            }
                        }
                        else
                        {
                            var bindingExpression = AddressTextBox.GetBindingExpression(TextBox.TextProperty);
                            if (bindingExpression != null)
                            {
                                bindingExpression.UpdateSource();
                            }
                        }
                    }
                }

                // Also reached when all three fields are empty, or when only fields other than the
                // own one were missing.
                return new ValidationResult(true, null);
            }

            // If any of the three controls is unset, the rule always fails.
            return new ValidationResult(false, ErrorMessage);
        }
    }
}
