/*
 * Code-behind for a XAML view that only loads the layout declared in its markup.
 */
namespace Quabevo.View.Infrastructure.Views.DataBackupAndRecover
{
    /// <summary>
    /// UpLoadLocalDataView.xaml 的交互逻辑
    /// </summary>
    public partial class UpLoadLocalDataView
    {
        public UpLoadLocalDataView()
        {
            // Builds the controls declared in the XAML; named elements are set only after this
            // call.
            InitializeComponent();
        }

    }
}
