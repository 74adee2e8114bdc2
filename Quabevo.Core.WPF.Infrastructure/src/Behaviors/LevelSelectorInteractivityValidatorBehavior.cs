/*
 * Validates a pair of selector values, where an empty value or the text "-1" counts as not chosen.
 * Each Validate call first hides the error element. Unless IsCloseRuleValidate is set, it then
 * applies the two requirement flags and shows RequiredError in the error element's Tag. The error
 * element is expected to display that Tag text.
 */
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class LevelSelectorInteractivityValidatorBehavior : BaseInteractivityValidatorBehavior
    {
        /// <summary>
        /// With the defaults (Value1 not required, Value2 required), Value2 is demanded only after
        /// Value1 has been chosen.
        /// </summary>
        public static readonly DependencyProperty IsValue1RequiredProperty = DependencyProperty.Register("IsValue1Required", typeof(bool),
                typeof(LevelSelectorInteractivityValidatorBehavior), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsValue2RequiredProperty = DependencyProperty.Register("IsValue2Required", typeof(bool),
                typeof(LevelSelectorInteractivityValidatorBehavior), new UIPropertyMetadata(true));

        public bool IsValue1Required
        {
            get { return (bool)GetValue(IsValue1RequiredProperty); }
            set { SetValue(IsValue1RequiredProperty, value); }
        }

        public bool IsValue2Required
        {
            get { return (bool)GetValue(IsValue2RequiredProperty); }
            set { SetValue(IsValue2RequiredProperty, value); }
        }
        public override void Validate(RoutedEventArgs e)
        {
            // The reset comes first, so an error shown by an earlier call disappears once the
            // values pass.
            CollapsedError();
            if (!IsCloseRuleValidate)
            {
                // With no message, this returns before base.Validate runs.
                if (RequiredError.IsNullOrEmpty())
                {
                    return;
                }

                
                // When both values are required, either one missing is an error. For example,
                // Value1 "3" with Value2 "-1" shows the error.
                if (IsValue1Required && IsValue2Required){
                    if (ValidateValue1.IsNullOrEmpty() || ValidateValue1.ToString()=="-1" || ValidateValue2.IsNullOrEmpty() || ValidateValue2.ToString() == "-1")
                    {
                        VisibleError();
                    }
                }else if (IsValue2Required && !ValidateValue1.IsNullOrEmpty() && (ValidateValue1).ToString()!="-1")
                {
                    // This branch applies when only Value2 is required and Value1 is chosen. If
                    // only IsValue1Required is true, neither branch checks anything.
                    if (ValidateValue2.IsNullOrEmpty() || ValidateValue2.ToString()=="-1")
                    {
                        VisibleError();
                    }
                }
                
            }
            // base.Validate also runs when IsCloseRuleValidate skips the checks above.
            base.Validate(e);
        }

        private void CollapsedError()
        {
            if (DisplayErrorElement == null)
            {
                return;
            }

            DisplayErrorElement.Visibility = Visibility.Collapsed;
            // Clearing Tag removes the old message text together with the visibility.
            DisplayErrorElement.Tag = null;
        }

        private void VisibleError()
        {
            if (DisplayErrorElement == null)
            {
                return;
            }

            if (RequiredError.IsNullOrEmpty())
            {
                return;
            }
                
            DisplayErrorElement.Visibility = Visibility.Visible;
            // Tag carries the RequiredError text, which the error element shows.
            DisplayErrorElement.Tag = RequiredError.IsNullOrEmpty()?"Error":RequiredError;
        }
    }
}
