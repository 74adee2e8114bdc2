/*
 * Code-behind for the contract detail form that keeps two groups of phone fields in step with the
 * bound record. Each group has a country code box, a telephone box and a mobile box. When a
 * country code or telephone box changes, its text is first written into the DataContext's
 * CurrentInfo by reflection. Then the bindings of all three boxes in that group push their text to
 * the source. The mobile handlers do only the push step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Quabevo.View.Contract.Views
{
    /// <summary>
    /// ContractDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class ContractDetailView : UserControl
    {
        public ContractDetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 把实体对象属性值更新到TextBox属性
        /// </summary>
        private void SetPropertyValue(TextBox txt)
        {
            var bindingSource = BindingOperations.GetBinding(txt, TextBox.TextProperty);
            string propertyPath = bindingSource.Path.Path;
            string targetProperty = propertyPath.Split('.')[1];

            // The DataContext is read as dynamic, so CurrentInfo is resolved at run time, and any
            // view model with such a member works without a shared type.
            var curInfo = ((dynamic)this.DataContext).CurrentInfo;
            curInfo.GetType().GetProperty(targetProperty).SetValue(curInfo, txt.Text, null);
        }

        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            //把界面显示的实体的属性更新
            SetPropertyValue(sender as TextBox);
            // Pushing all three boxes together sends each box's current text to the source in a
            // single step, not just the box the user edited.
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
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtContryNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);
            // The second group repeats the first group's pattern but works only on the boxes whose
            // names end in 1.
            this.txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtTelNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);
            this.txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtMobileNo1_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.txtContryNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
