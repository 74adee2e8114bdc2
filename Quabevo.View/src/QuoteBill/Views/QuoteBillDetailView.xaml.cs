/*
 * Code-behind for the quote bill detail view that keeps the country code, area code and mobile
 * number text boxes in step. When the country or area code text changes, SetPropertyValue writes
 * the text by reflection onto the matching property of the DataContext's CurrentInfo. Then all
 * three boxes push their Text bindings to the source. The mobile box skips the reflection step and
 * only pushes the three bindings.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.Common;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Caliburn.Micro;
using Quabevo.Data.Service;
using Quabevo.Core.Infrastructure.Helpers;
using System.Windows.Data;



namespace Quabevo.View.QuoteBill.Views
{
    /// <summary>
    /// QuoteBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class QuoteBillDetailView : UserControl
    {
       

        public QuoteBillDetailView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// For a Text binding path such as "CurrentInfo.SupplierContacterCountryCode", splitting on
        /// '.' gives two segments, and the second names the property to set. Any first segment is
        /// ignored, because CurrentInfo is always fetched by name from the DataContext. The path
        /// needs at least two segments, and the DataContext must expose CurrentInfo.
        /// </summary>
        private void SetPropertyValue(TextBox txt)
        {
            Binding binding = BindingOperations.GetBinding(txt, TextBox.TextProperty);
            string path = binding.Path.Path;
            string[] pathSegments = path.Split('.');
            string propertyName = pathSegments[1];
            PropertyInfo currentInfoProperty = this.DataContext.GetType().GetProperty("CurrentInfo");
            object currentInfo = currentInfoProperty.GetValue(this.DataContext, BindingFlags.Public, null, null, null);
            // The raw TextBox text is assigned as-is, so the named property must accept a string.
            currentInfo.GetType().GetProperty(propertyName).SetValue(currentInfo, txt.Text, BindingFlags.Public, null, null, null);
        }

        /// <summary>
        /// 国家区号改变、要刷新绑定的区号、电话号码、移动电话号码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // 手工设置CurrentInfo对应属性的值（SupplierContacterCountryCode）
            this.SetPropertyValue(sender as TextBox);

            // 刷新其他绑定（区号、电话号码、移动电话号码）
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // Pushing each box's current text to its source makes all three bound properties match
            // what is on screen, not only the one set by reflection.
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// 区号改变、要刷新绑定的国家区号、电话号码、移动电话号码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // 手工设置CurrentInfo对应属性的值（SupplierContacterTelCode）
            this.SetPropertyValue(sender as TextBox);

            // 刷新其他绑定（国家区号、电话号码、移动电话号码）
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // Same refresh as the country code handler: all three boxes push their text to their
            // sources after the reflection write.
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// Unlike the other two handlers, this one sets nothing by reflection; it relies on the
        /// three bindings' own UpdateSource calls.
        /// </summary>
        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // 刷新其他绑定（国家区号、电话号码）
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
