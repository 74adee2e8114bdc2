/*
 * Attached to each RadioButton of a group, this behavior copies that button's Value into its
 * Binding property when the button is checked, or when it loads already checked. If Binding on
 * every button is bound TwoWay to one source property, that property ends up holding the number of
 * the selected option. Unchecking writes nothing; the newly checked button overwrites the value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace Quabevo.View.InquireBill.Specific
{
    public class RadioButtonGroupToNumber : Behavior<RadioButton>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            if (this.AssociatedObject != null)
            {
                // Handlers are added on attach and removed in OnDetaching, so a detached behavior
                // stops writing.
                this.AssociatedObject.Loaded += AssociatedObject_Loaded;
                this.AssociatedObject.Checked += RadioButtonGroupToNumber_Checked;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.Loaded -= AssociatedObject_Loaded;
                this.AssociatedObject.Checked -= RadioButtonGroupToNumber_Checked;
            }
        }

        void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // Checked may have fired before this handler was hooked, so a button that is already
            // checked pushes its value on Load; a null IsChecked counts as unchecked.
            if (radioButton.IsChecked.HasValue && radioButton.IsChecked.Value)
            {
                this.Binding = this.Value;
            }
        }

        void RadioButtonGroupToNumber_Checked(object sender, RoutedEventArgs e)
        {
            this.Binding = this.Value;
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public int Binding
        {
            get { return (int)GetValue(BindingProperty); }
            set { SetValue(BindingProperty, value); }
        }
        /// <summary>
        /// Value defaults to -1 and Binding defaults to 0, so an unset Value writes -1.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int),
            typeof(RadioButtonGroupToNumber), new UIPropertyMetadata(-1));
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register("Binding", typeof(int),
            typeof(RadioButtonGroupToNumber), new UIPropertyMetadata(0));
    }
}
