/*
 * Code-behind for a bill detail form that keeps the text boxes txtContryNo, txtTelNo and
 * txtMobileNo consistent with the bound entity. When either of the first two changes,
 * SetPropertyValue writes the new text straight onto the DataContext's CurrentInfo by reflection.
 * Every handler then pushes all three bindings to their source, so each box's binding updates
 * whenever any one of the three changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Infrastructure.Behaviors;
using Quabevo.Shell.Interface;
using Microsoft.Windows.Controls;
using System.Reflection;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using Quabevo.Special.Theme.Views;
using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using RadioButton = System.Windows.Controls.RadioButton;
using ImageButton = Quabevo.Core.WPF.Infrastructure.Controls.ImageButton;
using TreeView = System.Windows.Controls.TreeView;
using DataGridColumn = Microsoft.Windows.Controls.DataGridColumn;
using DataGridSelectionMode = System.Windows.Controls.DataGridSelectionMode;
using Image = System.Windows.Controls.Image;
using Keyboard = System.Windows.Input.Keyboard;
using Quabevo.Core.ViewModelComponent.ViewModels;

namespace Quabevo.View.InquireBill.Views
{
    /// <summary>
    /// InquireBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class InquireBillDetailView : System.Windows.Controls.UserControl
    {
        public InquireBillDetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the box's Text binding path and uses its second dot-separated part as the property
        /// name; for example, "CurrentInfo.TelNo" gives "TelNo". It then sets that property on the
        /// object returned by the DataContext's CurrentInfo property. This throws unless the box
        /// has a Text binding whose path has at least two parts and the target property accepts a
        /// string.
        /// </summary>
        private void SetPropertyValue(TextBox txt)
        {
            var bindPath = System.Windows.Data.BindingOperations.GetBinding(txt, TextBox.TextProperty).Path.Path;
            var expPropertyName = bindPath.Split('.')[1];

            var infoproper = this.DataContext.GetType().GetProperty("CurrentInfo");
            var entityValue = infoproper.GetValue(this.DataContext, System.Reflection.BindingFlags.Public, null, null, null);
            entityValue.GetType().GetProperty(expPropertyName).SetValue(entityValue, txt.Text, System.Reflection.BindingFlags.Public, null, null, null);
        }

        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SetPropertyValue(sender as TextBox);

            // Forces each of the three bindings to write its current text back, not only the
            // binding of the box that changed.
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.SetPropertyValue(sender as TextBox);

            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }

        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the other two handlers, this one does no reflection write first; it only
            // pushes the three bindings.
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
