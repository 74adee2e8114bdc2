/*
 * Code-behind for a product detail form whose name, unit and specification fields refresh each
 * other's bindings. Each TextChanged handler calls UpdateSource on the other two fields, so the
 * bound view model holds all three current values together.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.ViewModelComponent.Action.Infrastructure;
using Quabevo.Core.ViewModelComponent.Theme;
using Quabevo.Domain.Infrastructure.Errors;
using Quabevo.Module.Interface.Product;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Validation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.Infrastructure.Common;
using Quabevo.Module.Interface.Infrastructure;
using Quabevo.Domain.Infrastructure.BilNo;
using Quabevo.Module.Interface.Infrastructure.ViewModels;

namespace Quabevo.Module.Product.Views
{
    /// <summary>
    /// Interaction logic for ProductDetailView.xaml
    /// </summary>
    public partial class ProductDetailView : UserControl
    {
        public ProductDetailView()
        {
            // Creates the named controls txtProdName, txtUnit and txtSpecificationModel that the
            // handlers below reach directly.
            InitializeComponent();
        }

        private void txtProdName_TextChanged(object sender, TextChangedEventArgs e)
        {
            //分类添加和修改时要用到名称、规格、单位，所以添加、修改商品时要触发相关联的控件数据源绑定、使发生验证的地方使用这里修改后的值
            txtUnit.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
            txtSpecificationModel.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        /// <summary>
        /// The unit field is a ComboBox, which is why its binding is fetched through
        /// ComboBox.TextProperty rather than TextBox.TextProperty.
        /// </summary>
        private void txtUnit_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtProdName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtSpecificationModel.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
       
        /// <summary>
        /// Typing in the specification box re-pushes the name and unit values, so a rule that
        /// checks all three fields together sees the new specification alongside them.
        /// </summary>
        private void txtSpecificationModel_TextChanged(object sender, TextChangedEventArgs e)
        {
            txtProdName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtUnit.GetBindingExpression(ComboBox.TextProperty).UpdateSource();
        }
    }
}
