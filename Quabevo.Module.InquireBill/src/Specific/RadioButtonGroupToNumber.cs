namespace Quabevo.Module.InquireBill.Specific
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    /// <summary>
    /// Radio 按钮
    /// </summary>
    public class RadioButtonGroupToNumber : Behavior<RadioButton>
    {
        /// <summary>
        /// IsValue
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value",
                typeof(int),
                typeof(RadioButtonGroupToNumber),
                new UIPropertyMetadata(-1));

        /// <summary>
        /// IsBinding
        /// </summary>
        public static readonly DependencyProperty BindingProperty =
            DependencyProperty.Register(
                "Binding",
                typeof(int),
                typeof(RadioButtonGroupToNumber),
                new UIPropertyMetadata(0));

        /// <summary>
        ///Gets  the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public int Value
        {
            get { return (int)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the bound number.
        /// </summary>
        public int Binding
        {
            get { return (int)this.GetValue(BindingProperty); }
            set { this.SetValue(BindingProperty, value); }
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        protected override void OnAttached()
        {
            // Two handlers are hooked on attach. Loaded picks up a button that is already checked
            // when the view loads, since no Checked event fires for that state. Checked covers
            // later choices.
            base.OnAttached();
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.Loaded += new System.Windows.RoutedEventHandler(this.AssociatedObject_Loaded);
                this.AssociatedObject.Checked += new System.Windows.RoutedEventHandler(this.RadioButtonGroupToNumber_Checked);
            }
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        protected override void OnDetaching()
        {
            // The same handlers are unhooked here, so a detached behaviour no longer writes to
            // Binding.
            base.OnDetaching();
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.Loaded -= new System.Windows.RoutedEventHandler(this.AssociatedObject_Loaded);
                this.AssociatedObject.Checked -= new System.Windows.RoutedEventHandler(this.RadioButtonGroupToNumber_Checked);
            }
        }

        /// <summary>
        /// Associateds the object_ loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void AssociatedObject_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsChecked is nullable for three-state buttons, and both null and false leave Binding
            // unchanged.
            if ((sender as RadioButton).IsChecked != null)
            {
                if ((sender as RadioButton).IsChecked.Value)
                {
                    // The default Value is -1, so a button whose Value is never set writes -1.
                    this.Binding = this.Value;
                }
            }
        }

#pragma warning disable 1591
        private void RadioButtonGroupToNumber_Checked(object sender, RoutedEventArgs e)
        {
            // Each button in a group carries its own behaviour, and all of them bind Binding to
            // the same source, so the checked button's Value becomes the number. Unchecking never
            // resets Binding.
            this.Binding = this.Value;
        }
#pragma warning restore 1591
    }
}
