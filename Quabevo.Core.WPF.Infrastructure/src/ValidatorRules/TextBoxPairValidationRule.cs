/*
 * Pairs the validated control with a partner TextBox given in the constructor, so that filling
 * only one of the two is reported. ClearElements releases the partner reference, and Validate
 * needs it set again before use.
 */
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

// ReSharper disable once CheckNamespace

namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// TextBox配对校验, 当两个配对的TextBox至少有一个TextBox输入数据,两个TextBox都需要输入数据验证
    /// </summary>
    public class TextBoxPairValidationRule : BaseValidationRule, IReferenceElementValidatorRule
    {
        /// <summary>
        /// 需要进行配对校验的TextBox
        /// </summary>
        private TextBox _otherPairTextBox;

        /// <summary>
        /// 销毁引用源
        /// </summary>
        public void ClearElements()
        {
            _otherPairTextBox = null;
        }

        /// <summary>
        /// The partner is read live on each Validate, so its current Text counts, not its text at
        /// construction.
        /// </summary>
        public TextBoxPairValidationRule(TextBox pairTextBox)
        {
            _otherPairTextBox = pairTextBox;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var ownerValue = value;

            // Passes when both are empty or both are filled. Own "" with partner "b" fails, while
            // own "a" with partner "" passes here, so only the empty side reports the error.
            if ((ownerValue.IsNullOrEmpty() && _otherPairTextBox.Text.IsNullOrEmpty())
                || (ownerValue.IsNotNullOrEmpty() && _otherPairTextBox.Text.IsNotNullOrEmpty()))
            {
                return new ValidationResult(true, null);
            }

            if (ownerValue.IsNullOrEmpty())
            {
                return new ValidationResult(false, ErrorMessage);
            }

            return new ValidationResult(true, null);
        }
    }
}
