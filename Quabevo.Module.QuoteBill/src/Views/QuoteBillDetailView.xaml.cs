/*
 * Code-behind for the quote-bill detail view that keeps three phone-related text boxes in step
 * with the bound record. The country and telephone handlers first write the box text straight into
 * the matching property of the DataContext's CurrentInfo through reflection. Then each handler
 * pushes all three boxes' bindings to their source.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Reflection;
using Microsoft.Windows.Controls;

namespace Quabevo.Module.QuoteBill.Views
{
    /// <summary>
    /// Interaction logic for QuoteBillDetailView.xaml
    /// </summary>
    public partial class QuoteBillDetailView : UserControl
    {
        public QuoteBillDetailView()
        {
            this.InitializeComponent();
        }
        #region 设置控件属性点

        //将值设置给后台带回前台不能保存。需要特殊处理
        private void SetPropertyValue(TextBox txt)
        {
            // The second dot-separated segment of the Text binding path names the property, so
            // "CurrentInfo.TelNo" yields "TelNo". A box with no binding, or a path with no dot,
            // throws here.
            Binding binding = BindingOperations.GetBinding(txt, TextBox.TextProperty);
            string path = binding.Path.Path;
            string name = path.Split('.')[1];
            PropertyInfo currentInfo = this.DataContext.GetType().GetProperty("CurrentInfo");
            object CurrentValue = currentInfo.GetValue(DataContext, BindingFlags.Public, null, null, null);
            // The target property must accept a string, because txt.Text is assigned as it is.
            CurrentValue.GetType().GetProperty(name).SetValue(CurrentValue, txt.Text, BindingFlags.Public, null, null, null);
        }
        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the other two handlers, this one does not call SetPropertyValue and relies on
            // the binding update alone.
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
        #endregion
    }
}
