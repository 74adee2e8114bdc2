/*
 * Code-behind for the purchase order detail editor, which keeps two groups of phone text boxes
 * (country, telephone, mobile) synchronised with the view model. On a text change, a handler
 * writes the typed text by reflection onto the matching property of the DataContext's CurrentInfo.
 * It then forces all three bindings in that group to push to their source, so the bound object
 * reflects every field in the group.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Reflection;
using System.Windows.Data;
using Quabevo.Module.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
namespace Quabevo.Module.PurchaseOrder.Views
{
    public partial class PurchaseOrderBillDetailView : UserControl
    {
        public PurchaseOrderBillDetailView()
        {
            InitializeComponent();  
        }

        /// <summary>
        /// The target property comes from the Text binding path: for a path A.B.C, splitting on
        /// dots picks the second segment, B. A path without a dot throws IndexOutOfRangeException.
        /// A missing binding, CurrentInfo or target property throws NullReferenceException.
        /// </summary>
        private void SetPropertyValue(TextBox txt)
        {
            Binding binding = BindingOperations.GetBinding(txt, TextBox.TextProperty);
            string objfiled = binding.Path.Path;
            string bindingFiledName = objfiled.Split('.')[1];
            PropertyInfo cur = DataContext.GetType().GetProperty("CurrentInfo");
            object curObj = cur.GetValue(DataContext, BindingFlags.Public, null, null, null);
            curObj.GetType().GetProperty(bindingFiledName).SetValue(curObj, txt.Text, BindingFlags.Public, null, null, null);                      
        }

        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {           
            // The reflective write happens before the group's bindings push, so the sibling boxes
            // then write their own current text too.
            SetPropertyValue(sender as TextBox);
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            
            SetPropertyValue(sender as TextBox);            
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// Unlike the country and telephone handlers, this one skips the reflective write and only
        /// pushes the three bindings.
        /// </summary>
        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {            
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// Same pattern as the first group, applied to the second set of fields, which end in 1.
        /// </summary>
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
