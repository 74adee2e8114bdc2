/*
 * Code-behind for a detail view with two groups of three phone text boxes: country code, telephone
 * and mobile, the second group suffixed "1". When a country-code or telephone box changes,
 * SetPropertyValue writes its text by reflection into the matching property of the DataContext's
 * CurrentInfo object. Every handler then forces all three bindings in its group to push to source,
 * so the group's validation is rerun together. The mobile handlers only push the bindings.
 */
using System.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Data;
using System.IO.IsolatedStorage;

namespace Quabevo.View.ReturnedBill.Views
{
	public partial class ReturnedBillDetailView : UserControl
	{
		public ReturnedBillDetailView()
		{
			// Required to initialize variables
			InitializeComponent();          
		}

        /// <summary>
        /// Finds the target property from the box's Text binding path. The path must contain a dot:
        /// for "CurrentInfo.TelNo" the name is "TelNo". A path without a dot makes the [1] index
        /// throw. The DataContext must expose a public CurrentInfo property. The target property
        /// must accept a string, since Text is assigned as-is.
        /// </summary>
        private void SetPropertyValue(TextBox txt)
        {
            // 首先获取属性赋值信息
            var groupBinding = BindingOperations.GetBinding(txt, TextBox.TextProperty);
            // 获取源对象的属性
            var path = groupBinding.Path.Path;
            // 获取源对象的属性名
            var sourceProperty = path.Split('.')[1];
            // 获取当前详细信息对象
            var activeInfoProperty = DataContext.GetType().GetProperty("CurrentInfo");
            // CurrentInfo is read on every call, so the text goes to whichever record is current
            // when the event fires.
            var activeInfo = activeInfoProperty.GetValue(DataContext, null);
            // 获取源对象的类型，从其类型中获取属性，把txt的值赋值给该属性
            activeInfo.GetType().GetProperty(sourceProperty).SetValue(activeInfo, txt.Text, null);
        }

        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The value is written to CurrentInfo first, and then each box in the group pushes its
            // own text through its binding.
            SetPropertyValue(sender as TextBox);
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);
            // 强制数据触发，让数据有效性回到之前的状态
            // 由于控件焦点转移可能会触发验证，因此，进行强制更新源状态
           txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
           txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
           txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the other two handlers, this one does not call SetPropertyValue; the mobile
            // value reaches the source only through its binding update.
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }


        private void txtContryNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);
            txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtTelNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);
            // 强制数据触发，让数据有效性回到之前的状态
            // 由于控件焦点转移可能会触发验证，因此，进行强制更新源状态
            txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtMobileNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
