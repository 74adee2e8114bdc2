/*
 * Code-behind for the bill detail view that keeps three phone boxes (country code, telephone and
 * mobile) in step with the view model. When the country or telephone box changes, SetPropertyValue
 * reads that box's Text binding path and takes the segment after the first dot as a property name.
 * It then writes the box's text by reflection into that property of the DataContext's CurrentInfo.
 * After that, all three boxes push their values to their sources. The mobile box only pushes the
 * three bindings.
 */
namespace Quabevo.Module.InquireBill.Views
{
    using System.Reflection;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// InquireBillDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class InquireBillDetailView : UserControl
    {
        public InquireBillDetailView()
        {
            // InitializeComponent loads the XAML and wires up the named boxes and their
            // TextChanged handlers; those fields stay null until it runs.
            this.InitializeComponent();
        }

        #region 电话号码联动方法
        /// <summary>
        /// 找到当前Text的对应binding Path
        /// </summary>
        /// <param name="txt"></param>
        private void SetPropertyValue(TextBox txt)
        {
            // 取得当前更新控件的binding
            Binding binding = BindingOperations.GetBinding(txt, System.Windows.Controls.TextBox.TextProperty);
            // 取得path
            var tempPath = binding.Path.Path;
            // 解析出不带点字段
            var propName = tempPath.Split('.')[1];

            // 通过反射取得当前 viewmodel
            var propCurrentInfo = this.DataContext.GetType().GetProperty("CurrentInfo");
            // 取得当前 editinfo
            var currentInfo = propCurrentInfo.GetValue(this.DataContext, BindingFlags.Public, null, null, null);
            // 赋值
            currentInfo.GetType().GetProperty(propName).SetValue(currentInfo, txt.Text, BindingFlags.Public, null, null, null);
        }
        /// <summary>
        /// 电话国家修改触发三个Textbox TextChanged事件更新属性
        /// 解决富文本格式绑定联动问题
        /// </summary>
        private void txtContryNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The text is written straight into CurrentInfo before the bindings update; a path
            // such as "CurrentInfo.TelNo" sets CurrentInfo.TelNo. This needs a Text binding with
            // at least one dot in its path and a settable string property of that name.
            SetPropertyValue(sender as TextBox);

            // All three sources are pushed, not only the changed box, so every phone box's current
            // text reaches the bound object after any one of them changes.
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
        /// <summary>
        /// 电话修改触发三个Textbox TextChanged事件更新属性
        /// 解决富文本格式绑定联动问题
        /// </summary>
        private void txtTelNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            SetPropertyValue(sender as TextBox);

            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
        /// <summary>
        /// 手机修改触发三个Textbox TextChanged事件更新属性
        /// 解决富文本格式绑定联动问题
        /// </summary>
        private void txtMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the other two handlers, this one makes no reflective write, so the mobile
            // value reaches its source only through these UpdateSource calls.
            this.txtContryNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtTelNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtMobileNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
        #endregion
    }
}
