/*
 * Code-behind for the contact editing view. The country and telephone boxes first copy their text,
 * by reflection, into the matching property of the DataContext's CurrentInfo. The mobile box skips
 * that step. All three TextChanged handlers then call UpdateSource on all three bindings, so every
 * keystroke writes the three numbers to their sources together, whatever update trigger the
 * bindings declare.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Reflection;

namespace Quabevo.Module.Supplier.Views
{
    /// <summary>
    /// ContacterSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class ContacterSettingView
    {
        public ContacterSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This uses only the second segment of the binding path, e.g. "CurrentInfo.ContactNo"
        /// gives "ContactNo". The value is always written to the object returned by the
        /// DataContext's CurrentInfo property, so a path with fewer than two segments cannot be
        /// handled.
        /// </summary>
        void SetPropertyValue(TextBox txt)
        {
            string pathName = BindingOperations.GetBinding(txt, TextBox.TextProperty).Path.Path;//路径 例如CurrentInfo.ContactNo
            string propertyName = pathName.Split('.')[1];//属性的名称用来匹配
            PropertyInfo mainProperty = this.DataContext.GetType().GetProperty("CurrentInfo");//取值
            object contactInfoValue = mainProperty.GetValue(this.DataContext, BindingFlags.Public, null, null, null);
            contactInfoValue.GetType().GetProperty(propertyName).SetValue(contactInfoValue, txt.Text, BindingFlags.Public, null, null, null);

        }

        /// <summary>
        /// Pushing all three bindings keeps the other two numbers in step with the one being typed.
        /// </summary>
        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);
            BindingExpression contryBinding = txtContryNo.GetBindingExpression(TextBox.TextProperty);
            BindingExpression telNoBinding = txtTelNo.GetBindingExpression(TextBox.TextProperty);
            BindingExpression mobileNoBinding = txtMobileNo.GetBindingExpression(TextBox.TextProperty);
            contryBinding.UpdateSource();
            telNoBinding.UpdateSource();
            mobileNoBinding.UpdateSource();
        }
        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox); 
            BindingExpression contryBinding = txtContryNo.GetBindingExpression(TextBox.TextProperty);
            BindingExpression telNoBinding = txtTelNo.GetBindingExpression(TextBox.TextProperty);
            BindingExpression mobileNoBinding = txtMobileNo.GetBindingExpression(TextBox.TextProperty);
            contryBinding.UpdateSource();
            telNoBinding.UpdateSource();
            mobileNoBinding.UpdateSource();
        }

        /// <summary>
        /// This handler only pushes the bindings and does not call SetPropertyValue.
        /// </summary>
        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            BindingExpression contryBinding = txtContryNo.GetBindingExpression(TextBox.TextProperty);
            BindingExpression telNoBinding = txtTelNo.GetBindingExpression(TextBox.TextProperty);
            BindingExpression mobileNoBinding = txtMobileNo.GetBindingExpression(TextBox.TextProperty);
            contryBinding.UpdateSource();
            telNoBinding.UpdateSource();
            mobileNoBinding.UpdateSource();
        }
        
    }
}
