// Stand-in for Fluent.Spinner (Fluent ribbon): a number box with its Value, bounds and display format; parses typed text; draws nothing of its own.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    public class Spinner : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(Spinner),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(Spinner), new FrameworkPropertyMetadata(0.0, OnBoundsChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(Spinner), new FrameworkPropertyMetadata(double.MaxValue, OnBoundsChanged));

        /// <summary>
        /// Increment is only stored here, because this stub has no up and down buttons and nothing
        /// steps Value by it, whereas Fluent's Spinner adds or subtracts it on each button press.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(double), typeof(Spinner), new FrameworkPropertyMetadata(1.0));

        /// <summary>
        /// Format is only stored here, since the stub shows no text box, whereas Fluent's Spinner
        /// displays Value as text through this format.
        /// </summary>
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            "Format", typeof(string), typeof(Spinner), new FrameworkPropertyMetadata("F1"));

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>The step of one press of the up or down button.</summary>
        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        /// <summary>The format the value is shown with.</summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        /// <summary>Reads typed text as a number (a trailing % or the format's symbols are ignored); null when it is no number.</summary>
        protected virtual double? ParseTextBoxText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            double value;
            var trimmed = text.Trim().TrimEnd('%').Trim();
            return double.TryParse(trimmed, NumberStyles.Any, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var spinner = (Spinner)d;
            return Math.Max(spinner.Minimum, Math.Min(spinner.Maximum, (double)baseValue));
        }

        private static void OnBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var spinner = (Spinner)d;
            var handler = spinner.ValueChanged;
            if (handler != null)
            {
                handler(spinner, new RoutedPropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue));
            }
        }
    }
}
