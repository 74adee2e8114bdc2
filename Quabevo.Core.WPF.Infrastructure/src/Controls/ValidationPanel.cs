/*
 * A content control that shows the error state of another element. Assigning ErrorElement binds
 * ErrorText to that element's Tag and ShowError to its Visibility. An element such as
 * PopUpPanelControl, whose Show writes the message to Tag and sets Visibility to Visible,
 * therefore drives the panel without further code. The remaining properties only carry layout
 * values and the mode flag for the panel's default style.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Quabevo.Core.Infrastructure.Extensions;

    public class ValidationPanel : ContentControl
    {
        /// <summary>
        /// Normally filled by the Visibility binding made in ErrorElementPropertyChanged rather
        /// than set by hand; a local value set later replaces that binding.
        /// </summary>
        public static readonly DependencyProperty ShowErrorProperty = DependencyProperty.Register(
                       "ShowError", typeof(bool), typeof(ValidationPanel), new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsBackgroundModeProperty = DependencyProperty.Register(
            "IsBackgroundMode", typeof(bool), typeof(ValidationPanel), new UIPropertyMetadata(false));

        /// <summary>
        /// NaN is the default for both sizes; through LengthConverter, XAML can write "Auto", which
        /// converts to NaN, or a length with a unit.
        /// </summary>
        public static readonly DependencyProperty ErrorBackgroundWidthProperty = DependencyProperty.Register(
            "ErrorBackgroundWidth", typeof(double), typeof(ValidationPanel), new UIPropertyMetadata(double.NaN));

        public static readonly DependencyProperty ErrorBackgroundHeightProperty = DependencyProperty.Register(
            "ErrorBackgroundHeight", typeof(double), typeof(ValidationPanel), new UIPropertyMetadata(double.NaN));

        /// <summary>
        /// Defaults to a zero margin on all four sides.
        /// </summary>
        public static readonly DependencyProperty ErrorMarginProperty = DependencyProperty.Register(
            "ErrorMargin", typeof(Thickness), typeof(ValidationPanel), new UIPropertyMetadata(new Thickness(0)));

        /// <summary>
        /// Filled from the error element's Tag by the binding made in ErrorElementPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ErrorTextProperty = DependencyProperty.Register(
       "ErrorText", typeof(string), typeof(ValidationPanel), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ErrorElementProperty = DependencyProperty.Register(
            "ErrorElement", typeof(FrameworkElement), typeof(ValidationPanel), new UIPropertyMetadata(null, ErrorElementPropertyChanged));

        static ValidationPanel()
        {
            // Points the default style lookup at this type, so the theme style keyed by
            // ValidationPanel supplies the template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ValidationPanel), new FrameworkPropertyMetadata(typeof(ValidationPanel)));
        }

        public bool ShowError
        {
            get
            {
                return (bool)GetValue(ShowErrorProperty);
            }
            set
            {
                SetValue(ShowErrorProperty, value);
            }
        }

        public bool IsBackgroundMode
        {
            get
            {
                return (bool)GetValue(IsBackgroundModeProperty);
            }
            set
            {
                this.SetValue(IsBackgroundModeProperty, value);
            }
        }

        [System.ComponentModel.TypeConverter(typeof(System.Windows.LengthConverter))]
        public double ErrorBackgroundWidth
        {
            get
            {
                return (double)GetValue(ErrorBackgroundWidthProperty);
            }
            set
            {
                SetValue(ErrorBackgroundWidthProperty, value);
            }
        }

        [System.ComponentModel.TypeConverter(typeof(System.Windows.LengthConverter))]
        public double ErrorBackgroundHeight
        {
            get
            {
                return (double)GetValue(ErrorBackgroundHeightProperty);
            }
            set
            {
                SetValue(ErrorBackgroundHeightProperty, value);
            }
        }

        public Thickness ErrorMargin
        {
            get
            {
                return (Thickness)GetValue(ErrorMarginProperty);
            }
            set
            {
                SetValue(ErrorMarginProperty, value);
            }
        }

        public string ErrorText
        {
            get
            {
                return (string)GetValue(ErrorTextProperty);
            }
            set
            {
                this.SetValue(ErrorTextProperty, value);
            }
        }

        public FrameworkElement ErrorElement
        {
            get
            {
                return (FrameworkElement)GetValue(ErrorElementProperty);
            }

            set
            {
                this.SetValue(ErrorElementProperty, value);
            }
        }

        /// <summary>
        /// Runs for every new ErrorElement. SetBinding replaces any binding on the same target
        /// property, so switching elements moves both ErrorText and ShowError to the new source
        /// instead of stacking bindings.
        /// </summary>
        private static void ErrorElementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            e.NewValue.SaftyInvoke<FrameworkElement>((element) =>
                d.SaftyInvoke<ValidationPanel>((control) =>
                {
                    // Source names the element directly, so the binding does not depend on
                    // DataContext; ErrorText is not registered as two-way, so Tag changes flow
                    // only into the panel.
                    Binding textBinding = new Binding()
                    {
                        Path = new PropertyPath("Tag"),
                        Source = (FrameworkElement)element,
                    };

                    control.SetBinding(ValidationPanel.ErrorTextProperty, textBinding);

                    // A Visibility value cannot fill a bool property by itself, so the converter
                    // turns it into the bool that ShowError needs.
                    Binding showErrorBinding = new Binding()
                    {
                        Path = new PropertyPath("Visibility"),
                        Source = (FrameworkElement)element,
                        Converter = new Xceed.Wpf.Toolkit.Core.Converters.VisibilityToBoolConverter()
                    };

                    control.SetBinding(ValidationPanel.ShowErrorProperty, showErrorBinding);
                }));
        }
    }
}
