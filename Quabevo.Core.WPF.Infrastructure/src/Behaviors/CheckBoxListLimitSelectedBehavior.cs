/*
 * Keeps at most two check boxes ticked inside a ListBox that has IsLimitSelected set. Once two are
 * checked, every unchecked box is disabled, and when the count drops below two all boxes are
 * enabled again. Setting the attached property hooks the ListBox's Loaded and Unloaded events.
 * Loaded collects the CheckBox of each item container, subscribes to its Checked and Unchecked
 * events and applies the rule once to the starting state. The check handlers read the list that
 * each box shares with its ListBox through CheckBoxesProperty, and Unloaded unsubscribes and
 * empties that list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class CheckBoxListLimitSelectedBehavior
    {
        public static readonly DependencyProperty IsLimitSelectedProperty =
            DependencyProperty.RegisterAttached("IsLimitSelected", typeof(bool), typeof(CheckBoxListLimitSelectedBehavior),
                                                new UIPropertyMetadata(false, IsLimitSelectedPropertyChanged));

        /// <summary>
        /// Each ListBox keeps its own list of boxes, and each box points at its list, so two
        /// limited lists loaded together keep separate counts.
        /// </summary>
        private static readonly DependencyProperty CheckBoxesProperty =
            DependencyProperty.RegisterAttached("CheckBoxes", typeof(IList<CheckBox>), typeof(CheckBoxListLimitSelectedBehavior));

        public static bool GetIsLimitSelected(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsLimitSelectedProperty);
        }

        public static void SetIsLimitSelected(DependencyObject obj, bool value)
        {
            obj.SetValue(IsLimitSelectedProperty, value);
        }

        static void IsLimitSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SaftyInvoke<ListBox>(listBox =>
                                       {
                                           // The work is deferred to Loaded, where listBox_Loaded
                                           // reads each item's generated container.
                                           listBox.Loaded += listBox_Loaded;
                                           listBox.Unloaded += listBox_Unloaded;
                                       });
        }

        static void listBox_Unloaded(object sender, RoutedEventArgs e)
        {
            sender.SaftyInvoke<ListBox>(listBox =>
                                        {
                                            // The list box keeps its Loaded and Unloaded hooks,
                                            // so a reload reruns the setup.
                                            var checkBoxes = listBox.GetValue(CheckBoxesProperty) as IList<CheckBox> ?? new List<CheckBox>();
                                            // Handlers come off before Clear so the removed boxes
                                            // stop changing the list's state.
                                            checkBoxes.Foreach(c =>
                                                                   {
                                                                       c.Checked -= checkbox_Checked;
                                                                       c.Unchecked -= checkbox_Unchecked;
                                                                   });

                                            checkBoxes.Clear();

                                        });
        }

        static void listBox_Loaded(object sender, RoutedEventArgs e)
        {
            sender.SaftyInvoke<ListBox>(listBox =>
                                            {
                                                // A fresh list is made on every load, so boxes from
                                                // an earlier load are not counted again.
                                                var checkBoxes = new List<CheckBox>();
                                                listBox.SetValue(CheckBoxesProperty, checkBoxes);
                                                foreach (var item in listBox.Items)
                                                {
                                                    // Only the CheckBox that FindVisualChild returns for
                                                    // a container takes part; items where it finds none
                                                    // are skipped.
                                                    var listBoxItem = listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                                                    var checkbox = listBoxItem.FindVisualChild<CheckBox>();
                                                    if (checkbox != null)
                                                    {
                                                        checkbox.Checked += checkbox_Checked;
                                                        checkbox.Unchecked += checkbox_Unchecked;
                                                        checkBoxes.Add(checkbox);
                                                        // The box gets the same list instance as its
                                                        // ListBox, so its handlers count all boxes of this
                                                        // list and no others.
                                                        checkbox.SetValue(CheckBoxesProperty, checkBoxes);
                                                    }
                                                }

                                                // Applies the limit to the starting state. For
                                                // example, with two of five boxes checked the other
                                                // three start disabled, and with one checked all
                                                // five are enabled.
                                                var selectItemCount = checkBoxes.Count(c => c.IsChecked.ToBool());
                                                if (selectItemCount >= 2)
                                                {
                                                    SetAllFalse(checkBoxes);
                                                    return;
                                                }
                                                SetAllTrue(checkBoxes);
                                            });
        }

     
        /// <summary>
        /// Runs after the box has become unchecked, so the count already excludes it. Going from
        /// two checked to one enables every box again.
        /// </summary>
        static void checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            var checkBoxes = (IList<CheckBox>)((CheckBox)sender).GetValue(CheckBoxesProperty);
            var selectItemCount = checkBoxes.Count(c => c.IsChecked.ToBool());
            if (selectItemCount < 2)
            {
                SetAllTrue(checkBoxes);
            }
        }

        /// <summary>
        /// Runs after the box is checked, so the count includes it; the second check disables the
        /// remaining unchecked boxes.
        /// </summary>
        static void checkbox_Checked(object sender, RoutedEventArgs e)
        {
            var checkBoxes = (IList<CheckBox>)((CheckBox)sender).GetValue(CheckBoxesProperty);
            var selectItemCount = checkBoxes.Count(c => c.IsChecked.ToBool());
            if (selectItemCount >= 2)
            {
                SetAllFalse(checkBoxes);
            }
        }

        /// <summary>
        /// Checked boxes stay enabled, so the user can still untick one and free a slot.
        /// </summary>
        static void SetAllFalse(IList<CheckBox> checkBoxes)
        {
            foreach (var checkbox in checkBoxes)
            {
                if (!checkbox.IsChecked.ToBool())
                {
                    checkbox.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Enables every box, checked or not, without looking at the count; callers decide when the
        /// limit no longer applies.
        /// </summary>
        static void SetAllTrue(IList<CheckBox> checkBoxes)
        {
            foreach (var checkbox in checkBoxes)
            {
                checkbox.IsEnabled = true;
            }
        }
    }
}
