/*
 * Code-behind for the about window, which is its own binding source. Once the window has loaded,
 * it reads the version from registry info and announces it through INotifyPropertyChanged.
 * OpenPage opens a link with logon data added, and the OK button closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;

namespace Quabevo.Shell.Views.GenericViews
{
    /// <summary>
    /// AboutView.xaml 的交互逻辑
    /// </summary>
    public partial class AboutView : Window, INotifyPropertyChanged
    {
        public AboutView()
        {
            InitializeComponent();
            // VersionNumber is a plain auto-property, so it is set here and PropertyChanged is
            // then raised by hand so that bindings refresh.
            Loaded+= (param0, param1) =>
            {
                VersionNumber = Core.Common.Helpers.RegistryHelper.RegistryInfo.Version;
                OnPropertyChanged("VersionNumber");

            };
        }

        public string VersionNumber { get; set; } 

        public void OpenPage(string url,bool isVO)
        {
            Quabevo.Core.Common.SOACaller.HttpHelper.OpenUrl(Quabevo.Data.Service.LoginStoring.CreateUrlWithLogon(url));
        }

        private void OkBtnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)  
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
