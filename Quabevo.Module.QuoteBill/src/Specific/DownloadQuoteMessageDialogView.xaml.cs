/*
 * Modal dialog that shows an error message and can mail it as an error report. The static Show
 * builds the window, reads the quote request interval from the app settings file, turns sending on
 * by default, stores the message and blocks in ShowDialog. The window binds to itself, so IsSend
 * and RequestInterval raise PropertyChanged for the XAML to track. SendErrorReport mails the
 * report only while IsSend is set, then clears the log and closes the window in either case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Module.QuoteBill;
using Quabevo.Core.ViewModelComponent.ViewModels;
using System.ComponentModel;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.NH;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Module.Interface.QuoteBill.Repositories;

namespace Quabevo.Module.QuoteBill.Specific
{
    /// <summary>
    /// Interaction logic for DownloadQuoteMessageDialogView.xaml
    /// </summary>
    public partial class DownloadQuoteMessageDialogView : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Plain auto-property with no change notification; Show sets it before the window appears,
        /// and SendErrorReport puts it into the mail body.
        /// </summary>
        public string ErrorMsg { get; set; }

        private int _requestInterval;
        public int RequestInterval
        {
            get { return _requestInterval; }
            set
            {
                _requestInterval = value;
                OnPropertyChanged("RequestInterval");
            }
        }

        private bool _isSend;
        public bool IsSend
        {
            get { return _isSend; }
            set
            {
                _isSend = value;
                OnPropertyChanged("IsSend");
            }
        }

        public DownloadQuoteMessageDialogView()
        {
            InitializeComponent();
            // The window is its own binding source, which is why it implements
            // INotifyPropertyChanged itself.
            this.DataContext = this;
        }

        public static void Show(string errorMsg)
        {
            var f = new DownloadQuoteMessageDialogView();
            var setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
            f.IsSend = true;
            f.RequestInterval = setting.RequestQuoteInterval;
            f.ErrorMsg = errorMsg;
            // ShowDialog blocks the caller until the window closes, for example through
            // SendErrorReport.
            f.ShowDialog();
        }

        public void SendErrorReport()
        {
            if (IsSend)
            {
                var host = Core.Common.SOACaller.UrlHelper.MailHost;
                var mailHelper = new MailHelper(host, 25);
                mailHelper.SetAddressform("crash-reports@mailer.example", Core.Common.SOACaller.UrlHelper.MailPassword);


                string[] toAddr = { "crash-reports@mailer.example" };
                var version = SysHelper.GetRegistryCurrentUserOfQuabevoClientValue("Version");
                string title = string.Format("ErrorReport_" + version);
                string body = string.Format(
                @"ErrorReport {0} 
ComputerName:{1}  
IP:{2} 
CustomFeedBackInfo:{3} 

ClientVersion:{4} 
Errors:{5}",
                DateTime.Now, SysHelper.ComputerName, "null", null, version, ErrorMsg);
                mailHelper.SendMail(toAddr, title, body);
                // This runs only after SendMail returns, so if SendMail throws, the log is kept
                // and Close is never reached.
                LogHelper.Clear();
            }
            this.Close();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
