/*
 * Check box that mirrors IsChecked into a two-way IsCheckedReal property and back, makes an
 * enclosing ListBoxItem's selection follow the check state, and can swallow left mouse presses
 * while IsReadOnly is set. User toggles raise Checked or Unchecked, which write IsCheckedReal; its
 * change callback then writes IsChecked with isChanging raised, so that echo is not written back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class CheckBoxEx : CheckBox
    {
        /// <summary>
        /// Static, so this guard is shared by every CheckBoxEx instance rather than held per
        /// control.
        /// </summary>
        static bool isChanging = false;
        public CheckBoxEx()
            : base()
        {
            Checked += new RoutedEventHandler(RadioButtonExtended_Checked);
            Unchecked += new RoutedEventHandler(RadioButtonExtended_Unchecked);
        }


        void RadioButtonExtended_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!isChanging)
                IsCheckedReal = false;
        }

        void RadioButtonExtended_Checked(object sender, RoutedEventArgs e)
        {
            if (!isChanging)
                IsCheckedReal = true;
        }

        /// <summary>
        /// Binds two-way by default, so a bound source receives user toggles without an explicit
        /// Mode.
        /// </summary>
        public static readonly DependencyProperty IsCheckedRealProperty =
            DependencyProperty.Register("IsCheckedReal", typeof(bool?), typeof(CheckBoxEx),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, IsCheckedRealChanged));

        public bool IsCheckedReal
        {
            get { return (bool)GetValue(IsCheckedRealProperty); }
            set { SetValue(IsCheckedRealProperty, value); }

        }

        public static void IsCheckedRealChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {


            // Raising the guard first stops the Checked and Unchecked handlers from writing
            // IsCheckedReal again while IsChecked is set from it.
            isChanging = true;
            var r = (d as CheckBoxEx);
            r.IsChecked = (bool?)e.NewValue;
            isChanging = false;

            // Only a check box inside a ListBoxItem drives that item's selection.
            var listBoxItem = r.FindAncestor<ListBoxItem>();
            if (listBoxItem == null)
                return;

            listBoxItem.IsSelected = r.IsChecked.ToBool();
        }



        #region PublicMethods (1) 

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(CheckBoxEx),
            new UIPropertyMetadata(false, IsReadOnlyPropertyChanged));

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        private static void IsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Compares the text form of the new value, so only true attaches the handler; setting
            // false attaches nothing.
            if (e.NewValue.ToString().ToLower() == "true")
                d.SaftyInvoke<CheckBoxEx>(r =>
                {
                    r.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(CheckBoxEx_PreviewMouseLeftButtonDown);
                });
           
        }

        private static void CheckBoxEx_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reads IsReadOnly at press time, so once IsReadOnly goes back to false the already
            // attached handler lets clicks through.
            e.Handled = sender.SaftyGetProperty<bool, CheckBoxEx>(r => r.IsReadOnly);
        }
        #endregion //PublicMethods 
    }
}
