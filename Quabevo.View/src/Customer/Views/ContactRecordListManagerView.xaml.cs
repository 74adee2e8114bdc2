/*
 * WPF user control code-behind whose constructor only builds the layout declared in its XAML.
 */
#pragma warning disable 168
using System.Windows.Controls;
namespace Quabevo.View.Customer.Views
{
    /// <summary>
    ///     联系记录管理视图类
    /// </summary>
    public partial class ContactRecordListManagerView : UserControl
    {
        #region CONSTRUCTORS

        public ContactRecordListManagerView()
        {
            // This creates the markup's elements, and the named fields stay null until it runs.
            InitializeComponent();
        }

        #endregion CONSTRUCTORS
    }
}
