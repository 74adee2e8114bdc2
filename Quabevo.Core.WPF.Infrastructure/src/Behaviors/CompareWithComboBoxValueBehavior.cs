/*
 * Hides a combo box when its text equals another combo box's text, is empty, or is the placeholder
 * "请选择", and shows it otherwise. There are two attached properties: CompareComboBox handles plain
 * ComboBox targets and checks once when the target is Loaded. CompareComboBoxEx handles ComboBoxEx
 * targets, checks on Loaded and on every TextChanged, and only acts in display-text mode. Setting
 * either property attaches the handlers to the target and captures the compared combo box from
 * e.NewValue.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Behaviors
{
    public class CompareWithComboBoxValueBehavior
    {
        /// <summary>
        /// 相关下列框
        /// </summary>
        public static readonly DependencyProperty CompareComboBoxProperty =
                DependencyProperty.RegisterAttached("CompareComboBox", typeof(ComboBox), typeof(CompareWithComboBoxValueBehavior),
                    new UIPropertyMetadata(null, CompareStringChange));


        public static ComboBox GetCompareComboBox(DependencyObject obj)
        {
            return (ComboBox)obj.GetValue(CompareComboBoxProperty);
        }

        public static void SetCompareComboBox(DependencyObject obj, ComboBox value)
        {
            obj.SetValue(CompareComboBoxProperty, value);
        }

        
        private static void CompareStringChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null value or one of the wrong type returns early, so no handler is attached.
            if (e.NewValue == null || !(e.NewValue is ComboBox)) return;
            d.SaftyInvoke<ComboBox>(cmb =>
            {
                // The check runs only on load, so later text changes in either box do not change
                // the visibility.
                cmb.Loaded += (param0, param1) =>
                {
                    // The closure reads the compared box's Text through the captured e.NewValue at
                    // load time. For example, if both boxes show "A" the target collapses, and if
                    // it shows "B" against "A" it stays visible.
                    if (cmb.Text == e.NewValue.SaftyGetProperty<string, ComboBox>(cmbCompare => cmbCompare.Text) || cmb.Text == "" || cmb.Text == "请选择")
                        cmb.Visibility = Visibility.Collapsed;
                    else
                        cmb.Visibility = Visibility.Visible;
                };
            });
        }

        /// <summary>
        /// 相关下列框
        /// </summary>
        public static readonly DependencyProperty CompareComboBoxExProperty =
                DependencyProperty.RegisterAttached("CompareComboBoxEx", typeof(ComboBoxEx), typeof(CompareWithComboBoxValueBehavior),
                    new UIPropertyMetadata(null, CompareWithComboBoExPropertyChange));


        public static ComboBoxEx GetCompareComboBoxEx(DependencyObject obj)
        {
            return (ComboBoxEx)obj.GetValue(CompareComboBoxExProperty);
        }

        public static void SetCompareComboBoxEx(DependencyObject obj, ComboBoxEx value)
        {
            obj.SetValue(CompareComboBoxExProperty, value);
        }


        private static void CompareWithComboBoExPropertyChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null || !(e.NewValue is ComboBoxEx)) return;
            d.SaftyInvoke<ComboBoxEx>(cmb =>
            {
                // Both handlers run the same check, but only changes to the target's own text
                // trigger it, not changes to the compared box.
                cmb.Loaded += (param0, param1) =>
                {
                    CompareToSetVisiblilty(cmb, e);
                };
                cmb.TextChanged += (param0, param1) =>
                {
                    CompareToSetVisiblilty(cmb, e);
                };
            });
        }

        private static void CompareToSetVisiblilty(ComboBoxEx cmb, DependencyPropertyChangedEventArgs e)
        {
            // Outside display-text mode the current visibility is left untouched.
            if (cmb.IsDisplayTextMode == false) return;
            // Unlike the ComboBox path, a null Text also collapses the box.
            if (cmb.Text == e.NewValue.SaftyGetProperty<string, ComboBoxEx>(cmbCompare => cmbCompare.Text) || cmb.Text == "" || cmb.Text == "请选择" || cmb.Text == null)
            {
                cmb.Visibility = Visibility.Collapsed;
            }
            else
            {
                cmb.Visibility = Visibility.Visible;
            }
        }
    }
}
