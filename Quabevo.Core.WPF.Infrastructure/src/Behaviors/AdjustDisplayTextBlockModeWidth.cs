/*
 * Defines the attached bool AdjustIt; when it changes, a TextBoxEx or ComboBoxEx in display-text
 * mode gets its Width reset to NaN, so it sizes to its content instead of keeping a fixed width.
 */
using System.Windows;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;

// ReSharper disable CheckNamespace
namespace Quabevo.Core.WPF.Infrastructure.Behaviors
// ReSharper restore CheckNamespace
{
    public class AdjustDisplayTextBlockModeWidth
    {
        public static readonly DependencyProperty AdjustItProperty = DependencyProperty.RegisterAttached(
            "AdjustIt", 
            typeof (bool), 
            typeof (AdjustDisplayTextBlockModeWidth), 
            new UIPropertyMetadata(false,AdjustChange));

        public static bool GetAdjustIt(DependencyObject obj)
        {
            return (bool) obj.GetValue(AdjustItProperty);
        }

        public static void SetAdjustIt(DependencyObject obj, bool value)
        {
            obj.SetValue(AdjustItProperty, value);
        }



        /// <summary>
        /// Runs on every change of AdjustIt, to true or to false, because the new value is never
        /// read; IsDisplayTextMode is checked only at that moment, so a later switch into display
        /// mode leaves Width alone.
        /// </summary>
        private static void AdjustChange(DependencyObject d,DependencyPropertyChangedEventArgs  e)
        {
            if (d is TextBoxEx)
            {
                d.SaftyInvoke<TextBoxEx>(w =>
                {
                    if(w.IsDisplayTextMode)
                    {
                        w.Width = double.NaN;
                    }
                });
            }

            if (d is ComboBoxEx)
            {
                
                d.SaftyInvoke<ComboBoxEx>(w =>
                {
                    if(w.IsDisplayTextMode)
                    {
                        w.Width = double.NaN;
                    }
                });
            }
        }
    }
}
