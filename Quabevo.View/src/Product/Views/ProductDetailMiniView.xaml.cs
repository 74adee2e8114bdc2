/*
 * Code-behind for a WPF user control with product name, unit and specification-model inputs.
 * Whenever one field's text changes, the bindings of the other two push their current text back to
 * the source so that their validation runs again.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.Product.Views
{
    /// <summary>
    /// ProductDetailMiniView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductDetailMiniView : UserControl
    {
        public ProductDetailMiniView()
        {
            InitializeComponent();
        }

        private void txtProdName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // 触发数据源中的规格型号和单位重新验证一次
            this.txtUnit.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
            this.txtSpecificationModel.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// A unit edit refreshes the name and specification sources so that any rule involving the
        /// unit is checked again.
        /// </summary>
        private void txtUnit_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.txtProdName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtSpecificationModel.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// UpdateSource writes the bound text back even when it is unchanged, which is what forces
        /// the source-side validation to run again.
        /// </summary>
        private void txtSpecificationModel_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.txtProdName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtUnit.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
        }

    }

}
