/*
 * Validates a date given as the base class's ValidateValue, or a pair of dates in ValidateValue1
 * and ValidateValue2. Errors appear in DisplayErrorElement or in a separate group error element. A
 * run collapses both error elements and checks required input, then the single date's day range
 * relative to today. The pair order is checked only when there is no parsable single date, and the
 * run then hands over to the base Validate. An error element's Tag serves as a marker:
 * CollapsedError sets it to null and DisplayGroupValidateError to a non-null value.
 */
using System;
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class InteractivityDateValidatorBehavior : BaseInteractivityValidatorBehavior
    {
        public static readonly DependencyProperty DisplayGroupMinMaxValidatedErrorElementProperty =
            DependencyProperty.Register("DisplayGroupMinMaxValidatedErrorElement", typeof (FrameworkElement),
                                        typeof (InteractivityDateValidatorBehavior), new UIPropertyMetadata(null));

        public FrameworkElement DisplayGroupMinMaxValidatedErrorElement
        {
            get { return (FrameworkElement)GetValue(DisplayGroupMinMaxValidatedErrorElementProperty); }
            set { SetValue(DisplayGroupMinMaxValidatedErrorElementProperty, value); }
        }


        public string GroupMinMaxValidatedError { get; set; }

        /// <summary>
        /// Upper limit in days after today; 0 or less turns the check off.
        /// </summary>
        public int MaxIntervalDay { get; set; }

        public string MaxIntervalDayError { get; set; }

        /// <summary>
        /// Lower limit in days from today. Null turns the check off, and a negative value lets past
        /// dates through; for example, -7 accepts dates up to a week ago.
        /// </summary>
        public int? MinIntervalDay { get; set; }
        public string MinIntervalDayError { get; set; }


        public override void Validate(RoutedEventArgs e)
        {
            CollapsedError();

            if (!IsCloseRuleValidate)
            {
                if (!IgnoreRequired && !RequiredError.IsNullOrEmpty() &&
                    DisplayErrorElement != null &&
                    ValidateValue.IsNullOrEmpty())
                {
                    DisplayValidateError(RequiredError);
                }
                else
                {
                    DateTime date;
                    DateTime minDate;
                    DateTime maxDate;

                    // TryParse uses the current culture. A value that does not parse falls through
                    // to the pair check below instead of raising an error of its own.
                    if (ValidateValue.IsNotNullOrEmpty() &&
                        DateTime.TryParse(ValidateValue.ToString(), out date))
                    {
                        if (
                            MinIntervalDay.HasValue &&
                            date.Date < DateTime.Now.Date.AddDays(MinIntervalDay.Value))
                        {
                            DisplayValidateError(MinIntervalDayError);
                        }
                        else
                        {
                            if (DateTime.Now.Date.AddDays(MaxIntervalDay) < date && (MaxIntervalDay > 0))
                            {
                                DisplayValidateError(MaxIntervalDayError);
                            }
                        }
                    }
                    else
                    {
                        // Both values must parse and the end must be strictly after the start, so
                        // equal dates give the group error.
                        if (ValidateValue1.IsNotNullOrEmpty() &&
                            DateTime.TryParse(ValidateValue1.ToString(), out minDate) &&
                            ValidateValue2.IsNotNullOrEmpty() &&
                            DateTime.TryParse(ValidateValue2.ToString(), out maxDate) &&
                            !GroupMinMaxValidatedError.IsNullOrEmpty() && maxDate <= minDate
                            )
                        {
                            DisplayGroupValidateError(GroupMinMaxValidatedError);
                        }
                    }

                }
            }

            // The base Validate runs last, after this run's errors are set, and also when
            // IsCloseRuleValidate skipped the rules.
            base.Validate(e);
        }

        public override void CollapsedError()
        {
            if (DisplayErrorElement != null)
            {
                DisplayErrorElement.Visibility = Visibility.Collapsed;
                DisplayErrorElement.Tag = null;
            }
            if (DisplayGroupMinMaxValidatedErrorElement != null)
            {
                DisplayGroupMinMaxValidatedErrorElement.Visibility = Visibility.Collapsed;
                DisplayGroupMinMaxValidatedErrorElement.Tag = null;
            }
        }

        public void DisplayGroupValidateError(string groupError)
        {
            if (DisplayGroupMinMaxValidatedErrorElement != null)
            {
                DisplayGroupMinMaxValidatedErrorElement.Visibility = Visibility.Visible;
                // The fallback keeps Tag non-null when no message is set, so the element still
                // counts as being in error.
                DisplayGroupMinMaxValidatedErrorElement.Tag = groupError ?? "error";
            }
        }
    }
}
