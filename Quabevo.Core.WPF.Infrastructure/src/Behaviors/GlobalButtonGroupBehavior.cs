/*
 * Makes every button with IsButtonGroup set, across the whole application, act as one exclusive
 * group. Clicking one sets IsChecked to true on it and to false on every other toggle button in
 * the group. The group is a single static list that buttons join when the property changes, and
 * the click handler walks that list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using Quabevo.Core.Infrastructure.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class GlobalButtonGroupBehavior
    {                                                            
        public static readonly DependencyProperty IsButtonGroupProperty =
            DependencyProperty.RegisterAttached("IsButtonGroup", typeof (bool), typeof (GlobalButtonGroupBehavior),
                                                new UIPropertyMetadata(false, IsButtonGroupPropertyChanged));

        /// <summary>
        /// Static, so the group spans all windows and lasts for the application's lifetime; buttons
        /// are only ever added to it.
        /// </summary>
        private static readonly IList<ButtonBase> groupButtons = new List<ButtonBase>();

        public static bool GetIsButtonGroup(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsButtonGroupProperty);
        }

        public static void SetIsButtonGroup(DependencyObject obj, bool value)
        {
            obj.SetValue(IsButtonGroupProperty, value);
        }

        private static void IsButtonGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue.IsNullOrEmpty())
            {
                return;
            }

            d.SaftyInvoke<ButtonBase>(element =>
                                          {
                                              element.Click += element_Click;
                                              groupButtons.Add(element);
                                          });
        }

        static void element_Click(object sender, RoutedEventArgs e)
        {
            sender.SaftyInvoke<ButtonBase>(btn =>
                                               {
                                                   foreach (var button in groupButtons)
                                                   {
                                                       // Buttons are compared through Equals, so only the
                                                       // clicked one is set to true. A ToggleButton flips
                                                       // its own IsChecked before raising Click, so setting
                                                       // true here keeps an already checked button checked
                                                       // when it is clicked again, as in a radio group.
                                                       if (Equals(button, btn))
                                                       {
                                                           button.SaftyInvoke<ToggleButton>(tgBtn => tgBtn.IsChecked = true);
                                                       }
                                                       else
                                                       {
                                                           button.SaftyInvoke<ToggleButton>(tgBtn => tgBtn.IsChecked = false) ;
                                                       }
                                                   }
                                               });

        }
    }
}
