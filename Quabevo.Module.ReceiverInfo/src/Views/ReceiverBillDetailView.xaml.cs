/*
 * Code-behind for a detail form whose phone text boxes are bound through paths like SelectedBill.X
 * but must also write into the DataContext's CurrentInfo object. For country-code and phone-code
 * edits, SetPropertyValue copies the box text onto CurrentInfo by reflection. Every handler then
 * makes all three boxes of its group push their text to their binding sources. The plain group and
 * the group suffixed 1 are handled separately.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Quabevo.Module.ReceiverInfo.Views
{
    /// <summary>
    /// Interaction logic for ReceiverBillDetailView.xaml
    /// </summary>
    public partial class ReceiverBillDetailView : UserControl
    {
        public ReceiverBillDetailView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 在不修改DataContext中CurrentInfo属性的前提下，将txt中的值，绑定到CurrentInfo对应的属性上。
        /// </summary>
        /// <param name="txt"></param>
        private void SetPropertyValue(TextBox txt)
        {
            // Throws if the box has no Text binding, because the binding is used without a null
            // check.
            var binding = BindingOperations.GetBinding(txt, TextBox.TextProperty);
            string propertyName = binding.Path.Path;
            // Takes the second dot-separated segment, so "SelectedBill.TelNo" gives "TelNo" and
            // "A.B.C" gives "B"; a path with no dot throws IndexOutOfRangeException.
            string realPropertyName = propertyName.Split('.')[1];//SelectedBill.XXXYYY,我们需要获取的是XXXYYY这部分，因为SelectedBill被CurrentInfo代替了

            // The DataContext must expose a public CurrentInfo property, found by name at run
            // time, so renaming it breaks this silently until the event fires.
            PropertyInfo realBindToPropertyInfo = this.DataContext.GetType().GetProperty("CurrentInfo");
            var realBindToValue = realBindToPropertyInfo.GetValue(DataContext, BindingFlags.Public, null, null, null);
            // Sets a string value, so the target property on CurrentInfo must accept string or
            // SetValue throws.
            realBindToValue.GetType().GetProperty(realPropertyName).SetValue(realBindToValue, txt.Text, BindingFlags.Public, null, null, null);
        }

        /// <summary>
        /// 国家区号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Copy to CurrentInfo first, then push the bound values of the whole group.
            this.SetPropertyValue(sender as TextBox);
            // UpdateSource writes each box's current text to its source now, whatever the
            // bindings' UpdateSourceTrigger is.
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// 电话区号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SetPropertyValue(sender as TextBox);
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// 手机号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The mobile box skips SetPropertyValue and only pushes the group's bindings.
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }


        /// <summary>
        /// 国家区号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtContryNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same steps as the plain group, applied only to the boxes suffixed 1.
            this.SetPropertyValue(sender as TextBox);
            this.txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// 电话区号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTelNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SetPropertyValue(sender as TextBox);
            this.txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// 手机号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMobileNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Mirrors txtMobileNo_TextChanged for the second group.
            this.txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
