/*
 * Dialog that shows a check message and adapts its title, icon and prompt texts to the severity
 * level.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System;

namespace Quabevo.Tool.DataRepair.Specific
{
    /// <summary>
    /// Interaction logic for MessageLogBox.xaml
    /// </summary>
    public partial class MessageLogBox : Window
    {
        public MessageLogBox()
        {
            InitializeComponent();
        }
        public MessageLogBox(Window parent,CheckLevel level,string message):this()
        {
            Owner = parent;
            Content.Text = message;
                      

            // A warning shows Cancel beside OK so the user can decide whether to go on with the
            // linking. An error hides Cancel because linking cannot proceed. Any other level
            // leaves the window's defaults unchanged.
            if(level == CheckLevel.Warning)
            {
                Title = "警告";
                Icon = new BitmapImage(new Uri("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/MessageIcon/advice_32.png"));
                LevelTitle.Text = "存在以下警告：";
                LevelTip.Text = "是否继续执行关联？";
                Cancel.Visibility = System.Windows.Visibility.Visible;
            }
            else if(level == CheckLevel.Error)
            {
                Title = "错误"; 
                Icon = new BitmapImage(new Uri("pack://application:,,,/Quabevo.Special.Theme;Component/Resources/Images/MessageIcon/error_32.png"));
                LevelTitle.Text = "存在以下错误：";
                LevelTip.Text = "无法进行关联。";
                Cancel.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void Ok(object sender,RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and returns true from ShowDialog; this only
            // works when the window was opened with ShowDialog.
            DialogResult = true;
        }
    }
}
