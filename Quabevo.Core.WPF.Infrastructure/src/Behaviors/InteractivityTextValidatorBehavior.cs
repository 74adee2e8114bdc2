/*
 * Checks a text value against required, group-required, maximum-length and regular-expression
 * rules, and shows failures through marker elements whose Visibility and Tag it sets. Validate
 * picks where the value comes from: the item containers of a Selector, a named child of a
 * container read by reflection, or the TextBox that raised the event. It then runs
 * SingleElementValidate once per value. Behaviours on one trigger element share a list of failing
 * markers in that element's Tag: the IsFirst one must run first to reset it, each adds or removes
 * its own markers, and the IsLast one marks the event handled while any remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class InteractivityTextValidatorBehavior : BaseInteractivityValidatorBehavior
    {
        public static readonly DependencyProperty DisplayGroupRequiredErrorElementProperty =
            DependencyProperty.Register("DisplayGroupRequiredErrorElement", typeof(FrameworkElement), typeof(InteractivityTextValidatorBehavior));

        public static readonly DependencyProperty ValidateItemsElementProperty =
            DependencyProperty.Register("ValidateItemsElement", typeof(Selector), typeof(InteractivityTextValidatorBehavior));

        public static readonly DependencyProperty ValidateItemsDisplayErrorElementProperty =
            DependencyProperty.Register("ValidateItemsDisplayErrorElement", typeof(FrameworkElement), typeof(InteractivityTextValidatorBehavior));

        public static readonly DependencyProperty ContainerElementProperty =
            DependencyProperty.Register("ContainerElement", typeof(FrameworkElement), typeof(InteractivityTextValidatorBehavior));

        public FrameworkElement DisplayGroupRequiredErrorElement
        {
            get { return (FrameworkElement)this.GetValue(DisplayGroupRequiredErrorElementProperty); }
            set { this.SetValue(DisplayGroupRequiredErrorElementProperty, value); }
        }

        public Selector ValidateItemsElement
        {
            get { return (Selector)this.GetValue(ValidateItemsElementProperty); }
            set { this.SetValue(ValidateItemsElementProperty, value); }
        }

        public FrameworkElement ValidateItemsDisplayErrorElement
        {
            get { return (FrameworkElement)this.GetValue(ValidateItemsDisplayErrorElementProperty); }
            set { this.SetValue(ValidateItemsDisplayErrorElementProperty, value); }
        }

        public FrameworkElement ContainerElement
        {
            get { return (FrameworkElement)this.GetValue(ContainerElementProperty); }
            set { this.SetValue(ContainerElementProperty, value); }
        }

        public String ValidateElementNameInContainer { get; set; }
        /// <summary>
        /// Holds the name of a public property that Validate reads by reflection from the child
        /// named by ValidateElementNameInContainer. If no such property exists, ValidateValue is
        /// left unchanged.
        /// </summary>
        public String ValidateElementTypeInContainer { get; set; }
        /// <summary>
        /// Names the child that shows this behaviour's error, looked up inside each item container
        /// or inside ContainerElement.
        /// </summary>
        public String DisplayErrorInItemsElementName { get; set; }
        public String ValidateTextInItemsElementName { get; set; }

        /// <summary>
        /// Regular-expression pattern. A value that fails to match is an error; with IsOpposite
        /// set, a value that does match is the error instead.
        /// </summary>
        public String ValidateRule { get; set; }
        public String GroupRequiredError { get; set; }

        /// <summary>
        /// Zero or less turns the length check off. With 10, the value "hello world" has length 11,
        /// so the group marker shows ValidateMaxError and the regex check is skipped.
        /// </summary>
        public int ValidateMaxLength { get; set; }
        public String ValidateMaxError { get; set; }

        public bool IsOpposite { get; set; }
        public bool IsFirst { get; set; }
        public bool IsLast { get; set; }

        public override void Validate(RoutedEventArgs e)
        {
            // Stays null when there is no trigger element or its Tag holds no
            // List<FrameworkElement>. In that case the shared-list bookkeeping is skipped.
            IList<FrameworkElement> errorList = null;

            if (_triggerElement != null)
            {
                // A new list drops every marker left from the previous run, giving the whole chain
                // a fresh start.
                if (IsFirst)
                    _triggerElement.Tag = new List<FrameworkElement>();

                errorList = _triggerElement.Tag as List<FrameworkElement>;
            }

            if (ValidateItemsElement != null)
            {
                foreach (var item in ValidateItemsElement.Items)
                {
                    // Each item's marker and text come from named children of its generated
                    // container and overwrite the shared fields before SingleElementValidate reads
                    // them. When the TextBox is found, IsRequired follows its visibility, so a
                    // hidden box is not required.
                    var container = ValidateItemsElement.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;

                    DisplayErrorElement = container.SaftyGetProperty(element => element.FindVisualChild<FrameworkElement>(DisplayErrorInItemsElementName));
                    ValidateValue = container.SaftyGetProperty(element => element.FindVisualChild<TextBox>(ValidateTextInItemsElementName)
                        .SaftyGetProperty(txt =>
                        {
                            IsRequired = (txt.Visibility == Visibility.Visible);
                            return txt.Text;
                        }));

                    SingleElementValidate(errorList, e);
                }
            }
            else if (ContainerElement != null)
            {
                // The value is read by reflection from the named child, but the error marker is
                // looked up in ContainerElement itself, not in that child.
                var container = ContainerElement.FindVisualChild<FrameworkElement>(ValidateElementNameInContainer);

                DisplayErrorElement = ContainerElement.FindVisualChild<FrameworkElement>(DisplayErrorInItemsElementName);

                if (container != null)
                {
                    var propInfo =
                        container.GetType().GetProperty(ValidateElementTypeInContainer);

                    if (propInfo != null)
                        ValidateValue = propInfo.GetValue(container, BindingFlags.Public, null, null,
                                                          System.Globalization.CultureInfo.CurrentCulture);
                }

                SingleElementValidate(errorList, e);
            }
            else
            {
                // With neither source set, the value comes only from the event's TextBox inside
                // SingleElementValidate.
                SingleElementValidate(errorList, e);
            }
        }

        /// <summary>
        /// Clears the markers first, then applies the rules in order: required, group-required,
        /// maximum length, regular expression. A required failure jumps straight to the list
        /// bookkeeping, and the length and regex checks exclude each other.
        /// </summary>
        private void SingleElementValidate(IList<FrameworkElement> errorList, RoutedEventArgs e)
        {
            CollapsedError();

            // With rules switched off, all checks are skipped, but the cleared markers still reach
            // the bookkeeping, which takes them out of the shared list.
            if (IsCloseRuleValidate)
                goto FormatValitateWork;

            var doc = e.OriginalSource;
            // This also runs in container mode, so a TextBox event source replaces the value read
            // by reflection.
            if (ValidateItemsElement == null)
                doc.SaftyInvoke<TextBox>(t =>
                                         {
                                             ValidateValue = t.Text;
                                         });

            if (ValidateVisibleElement != null)
                IsRequired = (ValidateVisibleElement.Visibility == Visibility.Visible);

            // A null IsRequired counts as required. The check also needs a message and a marker to
            // show it on.
            if (!IgnoreRequired && (IsRequired == null || (IsRequired == true)) && RequiredError.IsNotNullOrEmpty() && DisplayErrorElement != null)
            {
                if ((ValidateValue.IsNullOrEmpty()))
                {
                    DisplayValidateError(RequiredError);
                    goto FormatValitateWork;
                }
            }

            // The group rule fails only when both ValidateValue1 and ValidateValue2 are empty.
            if (!IgnoreRequired && (IsRequired == null || (IsRequired == true)) && GroupRequiredError.IsNotNullOrEmpty() && DisplayGroupRequiredErrorElement != null)
                if ((ValidateValue1.IsNullOrEmpty() && ValidateValue2.IsNullOrEmpty()))
                {
                    if (GroupRequiredError.IsNullOrEmpty())
                        return;

                    DisplayGroupRequiredErrorElement.Visibility = Visibility.Visible;
                    DisplayGroupRequiredErrorElement.Tag = GroupRequiredError ?? "Error";
                    goto FormatValitateWork;
                }

            if (ValidateMaxLength > 0 && ValidateValue.IsNotNullOrEmpty() && ValidateValue.ToString().Length > ValidateMaxLength && DisplayGroupRequiredErrorElement != null)
            {
                DisplayGroupRequiredErrorElement.Visibility = Visibility.Visible;
                DisplayGroupRequiredErrorElement.Tag = ValidateMaxError ?? "Error";
            }
            else if (ValidateRule.IsNotNullOrEmpty() && ValidateValue.IsNotNullOrEmpty())
            {
                var regx = new System.Text.RegularExpressions.Regex(ValidateRule);

                if (ValidateValue.IsNotNullOrEmpty())
                {
                    // With rule ^\d+$ and value "12a" there is no match, so the error shows.
                    // IsOpposite flips this, showing it only for a match such as "12".
                    if (IsOpposite && regx.IsMatch(ValidateValue.ToString()))
                        DisplayValidateError(ValidateError);
                    else if (!IsOpposite && !regx.IsMatch(ValidateValue.ToString()))
                        DisplayValidateError(ValidateError);
                }
            }

        FormatValitateWork:
            if (errorList == null)
                return;

            // A marker whose Tag is still null after the checks counts as cleared and leaves the
            // list. Any other marker is added at most once. The group marker is kept the same way,
            // beside this behaviour's own marker.
            foreach (var marker in new[] { DisplayErrorElement, DisplayGroupRequiredErrorElement })
            {
                if (marker != null && marker.Tag == null)
                    errorList.Remove(marker);
                else if (marker != null && !errorList.Contains(marker))
                    errorList.Add(marker);
            }

            // ValidateItemsDisplayErrorElement shows only while a marker whose Name starts with
            // "items_" is in the list. The IsLast behaviour marks the event handled only while any
            // marker remains.
            if (errorList.Count > 0)
            {
                if (ValidateItemsDisplayErrorElement != null)
                {
                    if (errorList.Any(element => element.Name.StartsWith("items_")))
                        ValidateItemsDisplayErrorElement.Visibility = Visibility.Visible;
                    else
                        ValidateItemsDisplayErrorElement.Visibility = Visibility.Collapsed;
                }

                if (IsLast)
                    e.Handled = true;
            }
            else if (ValidateItemsDisplayErrorElement != null)
                ValidateItemsDisplayErrorElement.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Without a display marker in items mode, each item is searched and overwrites the field,
        /// so the last match is kept. Nulling the Tags is what lets SingleElementValidate drop
        /// these markers from the shared list.
        /// </summary>
        public override void CollapsedError()
        {
            if (DisplayErrorElement == null)
            {
                if (ValidateItemsElement == null)
                    return;

                foreach (var item in ValidateItemsElement.Items)
                {
                    DisplayErrorElement = (item as FrameworkElement).FindVisualChild<FrameworkElement>(DisplayErrorInItemsElementName);
                }
            }

            if (DisplayErrorElement != null)
            {
                DisplayErrorElement.Visibility = Visibility.Collapsed;
                DisplayErrorElement.Tag = null;
            }

            if (DisplayGroupRequiredErrorElement != null)
            {
                DisplayGroupRequiredErrorElement.Visibility = Visibility.Collapsed;
                DisplayGroupRequiredErrorElement.Tag = null;
            }
        }
    }
}
