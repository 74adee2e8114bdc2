/*
 * Code-behind for a detail view with two groups of three contact-number boxes that write their
 * text into the bound object as it changes. The country and telephone handlers first copy the text
 * by reflection into the property of the DataContext's CurrentInfo object named by the box's
 * binding path. Each handler then pushes every box in its group to its binding source. The mobile
 * handlers do only the second step.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Common;






namespace Quabevo.Module.ReturnedInfo.Views
{
    /// <summary>
    /// ReturnedBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ReturnedBillDetailView : UserControl
    {
        public ReturnedBillDetailView()
        {
            InitializeComponent();
        }
        #region


        /// <summary>
        /// The target property name is the second segment of the Text binding path, so
        /// CurrentInfo.TelNo gives TelNo and any later segments are ignored.
        /// </summary>
        private void SetPropertyValue(TextBox txt)
        {
            var expression = System.Windows.Data.BindingOperations.GetBinding(txt, TextBox.TextProperty);
            // If the box's Text has no binding, GetBinding returns null and this line throws.
            string propertyName = expression.Path.Path;
            string[] properties = propertyName.Split('.');
            // A path with no dot throws here, because index 1 does not exist.
            string newPropertyName = properties[1];
            //获取绑定的数据源对象
            var info = this.DataContext.GetType().GetProperty("CurrentInfo");
            object obj = info.GetValue(this.DataContext, System.Reflection.BindingFlags.Public, null, null, null);
            PropertyInfo pro = obj.GetType().GetProperty(newPropertyName);
            // The raw Text string is assigned, so the named property must be settable with a
            // string.
            pro.SetValue(obj, txt.Text, System.Reflection.BindingFlags.Public, null, null, null);
        }

        //供应商方信息
        //  联系电话及手机
        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            this.SetPropertyValue(txt);
            // All three boxes of the group are flushed, not just the sender, so each bound
            // property matches the text currently shown.
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        //  联系电话及手机
        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            this.SetPropertyValue(txt);
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        //  联系电话及手机
        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This handler makes no reflection write and only flushes the three bindings.
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        //办理人方信息
        //  联系电话及手机
        private void txtContryNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            this.SetPropertyValue(txt);
            // This repeats the supplier-group steps for the boxes with the 1 suffix.
            txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        //  联系电话及手机
        private void txtTelNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            this.SetPropertyValue(txt);
            txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
       }

        //  联系电话及手机
        private void txtMobileNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }



        #endregion
    }
}
