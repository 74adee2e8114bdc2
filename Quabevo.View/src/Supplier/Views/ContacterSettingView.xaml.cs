/*
 * Code-behind for the contacter settings form: when the country, telephone or mobile box changes,
 * the handlers push every phone box's Text binding back to its source, and the first two also
 * write the typed text straight onto the DataContext's CurrentInfo object through reflection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Reflection;

namespace Quabevo.View.Supplier.Views
{
    public partial class ContacterSettingView
    {
        public ContacterSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the segment after the first dot of the box's Text binding path, so
        /// CurrentInfo.TelNo gives TelNo, and sets that property of CurrentInfo to the text; the
        /// box needs a Text binding with at least two path segments and the DataContext a
        /// CurrentInfo property, or this throws.
        /// </summary>
        private void SetPropertyValue(TextBox txt)
        {
            Binding binding = BindingOperations.GetBinding(txt, TextBox.TextProperty);
            string path = binding.Path.Path;
            string propertyName = path.Split('.')[1];
            PropertyInfo propertyInfoState = DataContext.GetType().GetProperty("CurrentInfo");
            object entityState = propertyInfoState.GetValue(DataContext, BindingFlags.Public, null, null, null);
            entityState.GetType().GetProperty(propertyName).SetValue(entityState, txt.Text, BindingFlags.Public, null, null, null);
        }

        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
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

        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {            
            txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
