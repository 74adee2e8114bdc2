/*
 * Base behavior for validating a WPF element: on attach it hooks the event named by ValidateEvent
 * to Validate and makes the element's Tag a list of elements that currently show an error.
 * Problems are reported through DisplayValidateError and CollapsedError, which set or clear
 * DisplayErrorElement's Tag and visibility; Validate then adds DisplayErrorElement to the list or
 * removes it, according to that Tag. Setting IsRunValidate to true runs the same Validate without
 * waiting for the event.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interactivity;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class BaseInteractivityValidatorBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// The element this behavior is attached to, set in OnAttached and null before that; its
        /// Tag holds the error list.
        /// </summary>
        public FrameworkElement _triggerElement;

        /// <summary>
        /// IsRunValidatePropertyChanged is registered as the coerce callback, not a change
        /// callback, so it runs when the value is set or coerced; a true value runs Validate from
        /// code or a binding.
        /// </summary>
        public static readonly DependencyProperty IsRunValidateProperty =
            DependencyProperty.Register("IsRunValidate", typeof(bool), typeof(BaseInteractivityValidatorBehavior),
                new UIPropertyMetadata(false,null,IsRunValidatePropertyChanged));

        public static readonly DependencyProperty IsRequiredProperty =
            DependencyProperty.Register("IsRequired", typeof(bool?), typeof(BaseInteractivityValidatorBehavior),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty ValidateValueProperty =
            DependencyProperty.Register("ValidateValue", typeof(object), typeof(BaseInteractivityValidatorBehavior),
                new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty ValidateVisibleElementProperty =
            DependencyProperty.Register("ValidateVisibleElement", typeof(FrameworkElement),
                typeof(BaseInteractivityValidatorBehavior), new UIPropertyMetadata(null));

        public static readonly DependencyProperty DisplayErrorElementProperty = DependencyProperty.Register(
            "DisplayErrorElement", typeof(FrameworkElement), typeof(BaseInteractivityValidatorBehavior),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Registered under the name IgnoreRequired, not the field's spelling; XAML and bindings
        /// use that name.
        /// </summary>
        public static readonly DependencyProperty IgnoreRequredProperty =
            DependencyProperty.Register("IgnoreRequired", typeof(bool), typeof(BaseInteractivityValidatorBehavior),
                new UIPropertyMetadata(false));


        public static readonly DependencyProperty ValidateValue1Property =
            DependencyProperty.Register("ValidateValue1", typeof(object), typeof(BaseInteractivityValidatorBehavior),
                new UIPropertyMetadata(null));
        
        public static readonly DependencyProperty ValidateValue2Property =
            DependencyProperty.Register("ValidateValue2", typeof(object), typeof(BaseInteractivityValidatorBehavior),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Registered under the name IsCloseRuleValidate, matching the property below; its change
        /// callback does nothing.
        /// </summary>
        public static readonly DependencyProperty IsCloseValidateProperty =
            DependencyProperty.Register("IsCloseRuleValidate", typeof(bool), typeof(BaseInteractivityValidatorBehavior),
                new UIPropertyMetadata(false, (param0, param1) =>
                {
                }));

        public bool IsRunValidate
        {
            get { return (bool) GetValue(IsRunValidateProperty); }
            set { SetValue(IsRunValidateProperty, value); }
        }

        /// <summary>
        /// The boxed bool's ToString gives "True" or "False", which TryParse reads back; only true
        /// calls Validate, with fresh RoutedEventArgs. The value is returned as is, so this
        /// coercion never changes what was set.
        /// </summary>
        private static object IsRunValidatePropertyChanged(DependencyObject d, object basevalue)
        {
            if (basevalue == null)
            {
                return basevalue;
            }

            bool isrun;
            if (bool.TryParse(basevalue.ToString(), out isrun))
            {
                if (isrun)
                {
                    d.SaftyInvoke<BaseInteractivityValidatorBehavior>(b => { b.Validate(new RoutedEventArgs()); });
                    
                }
            }

            return basevalue;
        }

        protected override void OnAttached()
        {
            _triggerElement = this.AssociatedObject;
            // Tag is filled only when null, so several validator behaviors on one element share
            // one list; Validate expects Tag to be that list.
            if (_triggerElement.Tag == null)
            {
                _triggerElement.Tag = new List<FrameworkElement>();
            }
            // ValidateEvent is read only here, so it must be set before the behavior attaches; the
            // trigger then calls Validate each time that event of the element fires.
            var t = new System.Windows.Interactivity.EventTrigger() {EventName = this.ValidateEvent};
            t.Actions.Add(new ActionInvoke(Validate));
            Interaction.GetTriggers(_triggerElement).Add(t);
            base.OnAttached();
        }


        /// <summary>
        /// A null Tag on DisplayErrorElement removes it from the list, a non-null Tag adds it once.
        /// For example, after DisplayValidateError("Required") Validate adds it; after
        /// CollapsedError it removes it. Show or collapse the error before calling this, since it
        /// reads Tag as it is then.
        /// </summary>
        public virtual void Validate(RoutedEventArgs e)
        {
            var errorList = _triggerElement.Tag as List<FrameworkElement>;
            if (this.DisplayErrorElement != null && this.DisplayErrorElement.Tag == null)
            {
                errorList.Remove(this.DisplayErrorElement);
            }
            else if (!errorList.Contains(this.DisplayErrorElement) && DisplayErrorElement != null)
            {
                errorList.Add(this.DisplayErrorElement);
            }
        }

        public virtual void DisplayValidateError(string error)
        {
            if (this.DisplayErrorElement != null)
            {
                // A null or empty message returns early, leaving any earlier error and visibility
                // as they were.
                if (error.IsNullOrEmpty())
                {
                    return;
                }
                this.DisplayErrorElement.Visibility = Visibility.Visible;
                this.DisplayErrorElement.Tag = error ?? "Error";
            }
        }

        public virtual void CollapsedError()
        {
            if (this.DisplayErrorElement != null)
            {
                this.DisplayErrorElement.Visibility = Visibility.Collapsed;
                // Clearing Tag is what makes the next Validate drop this element from the error
                // list.
                this.DisplayErrorElement.Tag = null;
            }
        }

        public bool? IsRequired
        {
            get { return (bool?) GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        public object ValidateValue
        {
            get { return GetValue(ValidateValueProperty); }
            set { SetValue(ValidateValueProperty, value); }
        }

        public FrameworkElement ValidateVisibleElement
        {
            get { return (FrameworkElement) GetValue(ValidateVisibleElementProperty); }
            set { SetValue(ValidateVisibleElementProperty, value); }
        }

        public FrameworkElement DisplayErrorElement
        {
            get { return (FrameworkElement) GetValue(DisplayErrorElementProperty); }
            set { SetValue(DisplayErrorElementProperty, value); }
        }

        public bool IgnoreRequired
        {
            get { return (bool) GetValue(IgnoreRequredProperty); }
            set { SetValue(IgnoreRequredProperty, value); }
        }

        public object ValidateValue1
        {
            get { return GetValue(ValidateValue1Property); }
            set { SetValue(ValidateValue1Property, value); }
        }

        public object ValidateValue2
        {
            get { return GetValue(ValidateValue2Property); }
            set { SetValue(ValidateValue2Property, value); }
        }

        public bool IsCloseRuleValidate
        {
            get { return (bool) GetValue(IsCloseValidateProperty); }
            set { SetValue(IsCloseValidateProperty, value); }
        }

        public string ValidateError { get; set; }

        public string ValidateEvent { get; set; }

        public string RequiredError { get; set; }
    }
}
