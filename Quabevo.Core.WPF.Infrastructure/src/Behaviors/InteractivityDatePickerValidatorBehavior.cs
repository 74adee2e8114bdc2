/*
 * Validates dates picked in DatePicker controls instead of the text value the base class parses.
 * It runs a required check on ValidateElement's text, day-range checks on its SelectedDate
 * relative to today, and a start-before-end check between ValidateElement1 and ValidateElement2.
 * Every run first clears both error elements with CollapsedError, then shows errors, then updates
 * the list of elements in error kept in the trigger element's Tag. The inherited Validate is
 * replaced without being called, so this list upkeep is done here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class InteractivityDatePickerValidatorBehavior : InteractivityDateValidatorBehavior
    {
        public static readonly DependencyProperty ValidateElementProperty =
            DependencyProperty.Register("ValidateElement", typeof(DatePicker),
                                        typeof(InteractivityDatePickerValidatorBehavior), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ValidateElement1Property =
            DependencyProperty.Register("ValidateElement1", typeof(DatePicker),
                                        typeof(InteractivityDatePickerValidatorBehavior), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ValidateElement2Property =
            DependencyProperty.Register("ValidateElement2", typeof(DatePicker),
                                        typeof(InteractivityDatePickerValidatorBehavior), new UIPropertyMetadata(null));

        public DatePicker ValidateElement
        {
            get { return (DatePicker)GetValue(ValidateElementProperty); }
            set { SetValue(ValidateElementProperty, value); }
        }

        public DatePicker ValidateElement1
        {
            get { return (DatePicker)GetValue(ValidateElement1Property); }
            set { SetValue(ValidateElement1Property, value); }
        }

        public DatePicker ValidateElement2
        {
            get { return (DatePicker)GetValue(ValidateElement2Property); }
            set { SetValue(ValidateElement2Property, value); }
        }


        public override void Validate(RoutedEventArgs e)
        {
            // The error list is read from the trigger element's Tag and is updated in place at the
            // end of the run.
            var errorElements = _triggerElement.Tag as List<FrameworkElement>;
            CollapsedError();

            if (!IsCloseRuleValidate)
            {
                // The required error takes priority over the date rules. It shows only when the
                // picker's text is empty, a message is set, IgnoreRequired is off and there is an
                // element to show it in.
                if (!IgnoreRequired && !RequiredError.IsNullOrEmpty() &&
                    DisplayErrorElement != null &&
                ValidateElement.IsNotNull() && ValidateElement.Text.IsNullOrEmpty())
                {
                    DisplayValidateError(RequiredError);
                }
                else
                {
                    DateTime date;
                    DateTime minDate;
                    DateTime maxDate;
                    if (ValidateElement.IsNotNull() && ValidateElement.SelectedDate.IsNotNullOrEmpty())
                    {
                        date = ValidateElement.SelectedDate.Value;
                        // Both limits count whole days from today's date. With MinIntervalDay 1 on
                        // the 10th, the 10th is too early and the 11th passes. A null
                        // MinIntervalDay skips this check, and a MaxIntervalDay of 0 or less skips
                        // the upper one.
                        if (
                            MinIntervalDay.HasValue &&
                            date.Date < DateTime.Now.Date.AddDays(MinIntervalDay.Value)
                            )
                        {
                            DisplayValidateError(MinIntervalDayError);
                        }
                        else if (MaxIntervalDay > 0 && date.Date > DateTime.Now.Date.AddDays((double)MaxIntervalDay))
                        {
                            DisplayValidateError(MaxIntervalDayError);
                        }
                    }
                    // Unlike the base class, the pair check runs even when ValidateElement already
                    // showed an error, and it needs GroupMinMaxValidatedError to be set. The end
                    // date must be strictly later, so equal dates fail as well.
                    if (ValidateElement1.IsNotNull() && ValidateElement1.SelectedDate.IsNotNullOrEmpty() &&
                        ValidateElement2.IsNotNull() && ValidateElement2.SelectedDate.IsNotNull() &&
                        !GroupMinMaxValidatedError.IsNullOrEmpty())
                    {
                        minDate = ValidateElement1.SelectedDate.Value;
                        maxDate = ValidateElement2.SelectedDate.Value;
                        if (maxDate <= minDate)
                        {
                            DisplayGroupValidateError(GroupMinMaxValidatedError);
                        }
                    }
                }
            }

            var trackedElement = DisplayErrorElement;
            if (trackedElement == null ||
                (trackedElement.Tag == null && DisplayGroupMinMaxValidatedErrorElement != null &&
                 DisplayGroupMinMaxValidatedErrorElement.Tag != null))
            {
                // Only this run tracks the group element; the shared property keeps its own marker.
                trackedElement = DisplayGroupMinMaxValidatedErrorElement;
            }

            // CollapsedError nulled the Tags at the start, so a null Tag means this run showed no
            // error on the tracked element and it leaves the list. A non-null Tag adds the element
            // if it is not already listed.
            if (trackedElement != null && trackedElement.Tag == null)
            {
                errorElements.Remove(trackedElement);
            }
            else if (trackedElement != null)
            {
                if (!(errorElements.Contains(trackedElement)))
                    errorElements.Add(trackedElement);
            }

            // A group element added by an earlier run leaves the list once its error is gone.
            if (DisplayGroupMinMaxValidatedErrorElement != null && DisplayGroupMinMaxValidatedErrorElement.Tag == null)
            {
                errorElements.Remove(DisplayGroupMinMaxValidatedErrorElement);
            }
        }
    }
}
