/*
 * Defines a ContentControl cell exposing one styling dependency property, the SolidColorBrush
 * MinValueBackground, which styles and templates can set or bind.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl.Primitives
{
    public class ContrastGridCell : ContentControl
    {
        public SolidColorBrush MinValueBackground
        {
            get { return (SolidColorBrush)GetValue(MinValueBackgroundProperty); }
            set { SetValue(MinValueBackgroundProperty, value); }
        }

        /// <summary>
        /// The default brush is created once at registration and shared by every cell that sets no
        /// value of its own.
        /// </summary>
        public static readonly DependencyProperty MinValueBackgroundProperty =
            DependencyProperty.Register("MinValueBackground",
                typeof(SolidColorBrush), typeof(ContrastGridCell), new UIPropertyMetadata(new SolidColorBrush(Color.FromRgb(224, 254, 246))));

        public ContrastGridCell()
        {

        }
    }
}
